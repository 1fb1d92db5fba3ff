// Stand-in for the Unity engine: saved preferences, the application, screen, quality, sound, camera
// and physics. Rendering, audio output and real physics are not part of it: these keep or print
// their values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // Kept as key=value lines in PlayerPrefs.txt in the current folder: read at start, written by
    // Save and on quit.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static readonly Dictionary<string, string> values = File.Exists(file)
            ? File.ReadAllLines(file).Where(line => line.Contains('=')).ToDictionary(line => line.Split('=')[0], line => line.Substring(line.IndexOf('=') + 1))
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value)); }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            PlayerPrefs.Save();
            quitting?.Invoke();
        }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static bool fullScreen = true;
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }
    }

    public class AudioLowPassFilter : Component
    {
        public float cutoffFrequency = 5000f;
    }

    public class Camera : Component
    {
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = position }; }
    }

    // Covers a rectangle of the screen, in pixels from the bottom left.
    public class Collider : Component
    {
        public Vector2 min, max;
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // Hits the first active collider under the ray's screen point.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            foreach (var go in GameObject.all)
            {
                var c = go.activeInHierarchy ? go.GetComponent<Collider>() : null;
                if (c == null || ray.origin.x < c.min.x || ray.origin.x > c.max.x || ray.origin.y < c.min.y || ray.origin.y > c.max.y) continue;
                hitInfo.collider = c;
                return true;
            }
            return false;
        }
    }
}
