// Stands in for the Unity engine's objects (UnityEngine.dll): only what the game's scripts and the
// example call, each doing the plain thing Unity does. Unity itself is not here and is not rebuilt.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in Unity.
        public static implicit operator bool(Object o) { return !(o == null); }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Unlike Unity, which copies the child hierarchy and deep-copies serialized fields, this
        /// stub copies no children. It clones each component shallowly, so reference fields stay
        /// shared with the original.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject from = (GameObject)original, copy = new GameObject(from.name + "(Clone)");
            copy.tag = from.tag;
            copy.transform.position = position;
            copy.transform.localScale = from.transform.localScale;
            foreach (Component c in from.components.Skip(1)) copy.Add(c.Copy());
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            PlayerLoop.destroys.Add((obj, PlayerLoop.time + t));
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        /// <summary>
        /// Only the flag is set here. Unity would also call OnEnable or OnDisable on the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Add(c);
            return c;
        }

        internal void Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public static GameObject Find(string name)
        {
            return PlayerLoop.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return PlayerLoop.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }

        // Calls the method of that name, private ones too, on every behaviour of this object.
        public void SendMessage(string methodName, object value = null)
        {
            // A message with no receiver passes silently here, while Unity's SendMessage logs an
            // error by default.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        /// <summary>
        /// Components on inactive children are included here, whereas Unity's
        /// GetComponentsInChildren&lt;T&gt;() leaves them out unless asked.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.components.OfType<T>()
                .Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
        }

        internal Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) { PlayerLoop.Resume(this, routine); }

        internal void Call(string methodName, object value = null)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void Translate(float x, float y, float z) { position = position + new Vector3(x, y, z); }

        public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
    }
}
