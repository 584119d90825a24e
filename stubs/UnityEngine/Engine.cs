// Stands in for the rest of the Unity engine (UnityEngine.dll) that the game's scripts call: values, time,
// input, physics, audio, saved preferences and the application. No physics, rendering or audio is done:
// forces are kept so that the host can show them, and a sound played is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Screen
    {
        public static int width = 1024, height = 768;
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1f;
    }

    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        public static int touchCount { get { return PlayerLoop.touches.Count; } }
        public static Touch GetTouch(int index) { return PlayerLoop.touches[index]; }
        public static bool GetButtonDown(string buttonName) { return PlayerLoop.buttonDown == buttonName; }

        public static float GetAxis(string axisName)
        {
            float value;
            PlayerLoop.axes.TryGetValue(axisName, out value);
            return value;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 force; // not Unity's: the force added so far, kept so that the host can show it

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void AddForce(float x, float y, float z)
        {
            if (!isKinematic) force = force + new Vector3(x, y, z);
        }
    }

    public class Collider : Component { }

    public class Collision
    {
        public ContactPoint[] contacts;
    }

    public struct ContactPoint
    {
        public Collider thisCollider, otherCollider;
        public Vector3 point;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound " + clip.name); }
        public void Stop() { }
    }

    public class Font : Object { }
    public class GUIStyle { }
    public class GUISkin : Object { }
    public class Sprite : Object { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Kept in a plain file in the working folder, so that a later run finds what an earlier one saved.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> saved;

        // Read once, then every change is written through to the file.
        static Dictionary<string, string> Saved()
        {
            if (saved == null) saved = File.Exists(file)
                ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
            return saved;
        }

        public static string GetString(string key)
        {
            string value;
            return Saved().TryGetValue(key, out value) ? value : "";
        }

        public static int GetInt(string key)
        {
            int value;
            int.TryParse(GetString(key), out value);
            return value;
        }

        public static void SetString(string key, string value)
        {
            Saved()[key] = value;
            File.WriteAllLines(file, saved.Select(p => p.Key + "\t" + p.Value));
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { PlayerLoop.sceneToLoad = name; }

        public static void Quit()
        {
            foreach (GameObject g in PlayerLoop.objects.ToList()) g.SendMessage("OnApplicationQuit");
            PlayerLoop.quit = true;
        }
    }
}
