/*
 * Reads one text command at a time and acts on the running game as a player would. Execute splits
 * the line and performs a press, key, mouse, click or set, then advances the game one frame
 * through Step. Step adds a second frame when a scene was loaded during the first. Commands that
 * fail, only read state, quit or are unknown return without that closing Step, and wait runs its
 * own frames instead. The loads counter, raised on every sceneLoaded event, is the only state
 * shared between the static constructor and Step.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player's typed commands. Each input is followed by one frame of 1/60 s.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Fixed frame length used by every Step; wait turns its seconds into a count of these frames.
    /// </summary>
    public const float Frame = 1f / 60f;
    static int loads;

    static Commands()
    {
        // Counts every scene load. Step only compares the value before and after a frame, so the
        // absolute count has no meaning.
        SceneManager.sceneLoaded += (scene, mode) => loads++;
    }

    // One frame, and one more after a scene load, so that the new scene has started when it is seen.
    public static void Step()
    {
        int before = loads;
        PlayerLoop.RunFrame(Frame);
        if (loads != before) PlayerLoop.RunFrame(Frame);
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Words past the third are ignored. A missing word becomes the empty string, which fails
        // both number parses below.
        string command = words.Length > 0 ? words[0] : "", a = words.Length > 1 ? words[1] : "", b = words.Length > 2 ? words[2] : "";
        // Invariant culture, so "0.5" parses with a dot whatever the machine's culture.
        bool hasX = float.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out float x);
        bool hasY = float.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out float y);
        // A case whose when guard fails falls to default, so "key space" or "mouse 10" is reported
        // as an unknown command.
        switch (command)
        {
            case "":
                return;
            case "press":
                if (!Press(a)) return;
                break;
            case "key" when a == "escape":
                // RunFrame clears this flag at the end of the Step below, so scripts see the press
                // for exactly one frame.
                Keyboard.current.escapeKey.wasPressedThisFrame = true;
                break;
            case "mouse" when hasX && hasY:
                Mouse.current.position.value = new Vector2(x, y);
                break;
            case "click" when a == "left" || a == "right":
                (a == "left" ? Mouse.current.leftButton : Mouse.current.rightButton).wasPressedThisFrame = true;
                break;
            case "set":
                if (!Set(a, b)) return;
                break;
            case "wait" when hasX:
                // Rounded to whole frames: wait 0.5 gives 0.5 / (1/60) = 30 Steps, wait 0.01 gives
                // 0.6, rounded to 1, and zero or negative seconds give none. A Step that sees a
                // scene load runs two frames, so more game time can pass than was asked for.
                for (int i = (int)Math.Round(x / Frame); i > 0; i--) Step();
                return;
            case "show":
                Show();
                return;
            case "quit":
                Application.Quit();
                return;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        // Reached only after a successful action, so its effect is seen by scripts in this frame.
        Step();
    }

    // As the event system clicks: only an active, interactable button.
    static bool Press(string name)
    {
        // GameObject.Find returns only objects active in hierarchy, so a button on a hidden panel
        // counts as missing; the name may also be the end of a path such as "Panel/Button".
        var button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null || !button.interactable)
        {
            Console.WriteLine("no such active button: " + name);
            return false;
        }
        button.onClick.Invoke();
        return true;
    }

    static bool Set(string name, string value)
    {
        var go = GameObject.Find(name);
        // Slider is tried first, then Toggle, then Dropdown. A Toggle accepts only on or off and a
        // Dropdown only an integer index; anything else reports failure and skips the frame.
        if (go?.GetComponent<Slider>() is Slider slider && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number)) slider.value = number;
        else if (go?.GetComponent<Toggle>() is Toggle toggle && (value == "on" || value == "off")) toggle.isOn = value == "on";
        else if (go?.GetComponent<Dropdown>() is Dropdown dropdown && int.TryParse(value, out int index)) dropdown.value = index;
        else
        {
            Console.WriteLine($"cannot set {name} to {value}");
            return false;
        }
        return true;
    }

    // The screen: the settings in force, then each object active in hierarchy with what it shows.
    static void Show()
    {
        Console.WriteLine($"scene: {SceneManager.GetActiveScene().name}  timeScale: {Time.timeScale}  volume: {AudioListener.volume}  quality: {QualitySettings.GetQualityLevel()}  fullscreen: {Screen.fullScreen}");
        foreach (var go in SceneManager.GetActiveScene().GetRootGameObjects()) Show(go.transform, "");
    }

    static void Show(Transform transform, string parentPath)
    {
        var go = transform.gameObject;
        // An inactive object is skipped together with its whole subtree.
        if (!go.activeSelf) return;
        // The path joins names with "/", the same form Press and Set accept as a name.
        string path = parentPath + go.name, seen = "";
        if (go.GetComponent<Text>() is Text text) seen += " \"" + text.text.Replace("\n", "\\n") + "\"";
        if (go.GetComponent<Button>() is Button button) seen += button.interactable ? " [button]" : " [button, disabled]";
        if (go.GetComponent<Image>() is Image image && image.sprite != null) seen += " sprite: " + image.sprite.name;
        if (go.GetComponent<Slider>() is Slider slider) seen += " slider: " + slider.value;
        if (go.GetComponent<Toggle>() is Toggle toggle) seen += " toggle: " + (toggle.isOn ? "on" : "off");
        // The options count is checked first because dropdown.value is used as an index into
        // options.
        if (go.GetComponent<Dropdown>() is Dropdown dropdown && dropdown.options.Count > 0) seen += $" dropdown: {dropdown.value} {dropdown.options[dropdown.value].text}";
        // Cameras and the phone print their pose so that movement between frames can be followed.
        if (go.GetComponent<Camera>() != null || go.GetComponent<PhoneController>() != null) seen += $" position: {transform.position} rotation: {transform.rotation}";
        if (go.GetComponent<AudioLowPassFilter>() is AudioLowPassFilter filter) seen += " cutoff: " + Mathf.RoundToInt(filter.cutoffFrequency);
        Console.WriteLine(path + seen);
        for (int i = 0; i < transform.childCount; i++) Show(transform.GetChild(i), path + "/");
    }
}
