// Stands in for the player loop that Unity runs: the host (the example) registers the scene builders,
// feeds the input and calls Frame once a frame. Prints each scene as it is loaded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static List<GameObject> objects = new List<GameObject>(); // the live objects of the scene
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static string buttonDown; // for the next frame
        public static List<Touch> touches = new List<Touch>(); // for the next frame
        public static bool quit;
        internal static string sceneToLoad;
        internal static double time;
        static int frame;
        internal static List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static List<(MonoBehaviour owner, IEnumerator routine, int frame, double at)> coroutines =
            new List<(MonoBehaviour, IEnumerator, int, double)>();

        // A prefab: an object kept out of the scene until it is instantiated.
        public static GameObject Prefab(string name)
        {
            GameObject g = new GameObject(name);
            objects.Remove(g);
            return g;
        }

        public static void Frame()
        {
            frame++;
            time += Time.timeScale / 60.0;
            Time.time = (float)time;
            Time.deltaTime = Time.timeScale / 60f;
            Awake();
            Start();
            foreach (MonoBehaviour b in Behaviours()) if (b.started && b.gameObject.activeInHierarchy) b.Call("Update");
            var due = coroutines.FindAll(c => c.frame < frame && Due(c.at));
            coroutines.RemoveAll(due.Contains);
            foreach (var c in due) if (c.owner) Resume(c.owner, c.routine);
            foreach (var d in destroys.FindAll(d => Due(d.at))) Destroyed(d.obj);
            destroys.RemoveAll(d => Due(d.at));
            buttonDown = null;
            touches.Clear();
            if (sceneToLoad != null) Load();
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds that much game time.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            coroutines.Add((owner, routine, frame, time + (wait == null ? 0 : wait.seconds)));
        }

        static bool Due(double at) { return time + 1e-6 >= at; }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Destroyed(Object obj)
        {
            obj.destroyed = true;
            if (!(obj is GameObject g)) return;
            objects.Remove(g);
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform child in g.transform.children) Destroyed(child.gameObject);
        }

        static void Load()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject g in objects.ToList()) Destroyed(g);
            destroys.Clear();
            Console.WriteLine("scene " + name);
            scenes[name]();
            Awake();
            int index = scenes.Keys.ToList().IndexOf(name);
            foreach (MonoBehaviour b in Behaviours()) b.Call("OnLevelWasLoaded", index);
            // Unity starts them before any input or collision can reach the new scene.
            Awake();
            Start();
        }

        static void Awake()
        {
            foreach (MonoBehaviour b in Behaviours()) if (!b.awoken) { b.awoken = true; b.Call("Awake"); }
        }

        static void Start()
        {
            foreach (MonoBehaviour b in Behaviours()) if (b.awoken && !b.started) { b.started = true; b.Call("Start"); }
        }
    }
}
