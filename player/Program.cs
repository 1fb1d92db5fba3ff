using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

// The host's part: registers the two scenes, loads "MainMenu" and plays the typed commands.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register();
SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene: " + scene.name);
Application.quitting += () => Environment.Exit(0);
SceneManager.LoadScene("MainMenu");
Commands.Step();
for (string line; (line = Console.ReadLine()) != null;) Commands.Execute(line);
Application.Quit();
