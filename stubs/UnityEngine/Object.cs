// Stand-in for Unity's engine: objects, components and transforms, with Unity's null rules.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags { None, HideAndDontSave }

    public class ExecuteInEditMode : Attribute { }

    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        static bool alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static implicit operator bool(Object o) { return alive(o); }
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!alive(a) && !alive(b)); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.clone(original, null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return Engine.awaken(copy);
        }

        /// <summary>
        /// worldPositionStays is ignored here, and the copy keeps whatever pose Engine.clone gives
        /// it under parent; Unity uses the flag to decide whether the world pose is kept.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
        {
            return Engine.awaken(Engine.clone(original, parent));
        }

        public static void Destroy(Object obj, float t = 0f) { Engine.doomed.Add((obj, Time.time + t)); }

        public static void DestroyImmediate(Object obj) { Engine.kill(obj); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        public readonly Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = (Transform)attach(new Transform());
            Engine.Objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal Component attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = (T)attach(new T());
            if (activeInHierarchy)
            {
                c.awake();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        // This object's components and those of all its children.
        internal IEnumerable<Component> everyComponent()
        {
            foreach (Component c in components.ToArray())
            {
                yield return c;
            }
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (Component c in child.gameObject.everyComponent())
                {
                    yield return c;
                }
            }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            foreach (Component c in everyComponent())
            {
                if (was && !activeInHierarchy)
                {
                    c.disable();
                }
                else if (!was && activeInHierarchy)
                {
                    c.awake();
                }
            }
        }

        public static GameObject Find(string name)
        {
            // Matches on the plain name only, so a path such as "Parent/Child" finds nothing here,
            // whereas Unity's Find also accepts hierarchy paths.
            return Engine.Objects.Find(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken;

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        internal void awake()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.send(this, "Awake");
            }
        }

        internal virtual void disable() { }
    }

    public class Behaviour : Component
    {
        internal bool on = true;
        internal bool started;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (!value && gameObject.activeInHierarchy)
                {
                    disable();
                }
                // Setting enabled to true sends no OnEnable here, unlike Unity, which calls
                // OnEnable when a behaviour on an active object is re-enabled.
                on = value;
            }
        }

        internal bool isActiveAndEnabled { get { return on && !destroyed && gameObject.activeInHierarchy; } }

        internal override void disable()
        {
            if (on && awoken)
            {
                Engine.send(this, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<(System.Collections.IEnumerator routine, int frame, float until)> routines = new List<(System.Collections.IEnumerator, int, float)>();

        // Runs the routine to its first yield, as Unity does; the engine resumes it on later frames.
        public void StartCoroutine(System.Collections.IEnumerator routine)
        {
            resume(routine);
        }

        internal void resume(System.Collections.IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                routines.Add((routine, Engine.frame, wait == null ? 0f : Time.time + wait.seconds));
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Read-only in this stub, while Unity's parent can also be assigned; here reparenting goes
        /// only through SetParent or attach.
        /// </summary>
        public Transform parent { get { return parentTransform; } }

        Vector3 toParent(Vector3 p)
        {
            return localPosition + localRotation * new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
        }

        Vector3 toWorld(Vector3 p) { return parentTransform == null ? toParent(p) : parentTransform.toWorld(toParent(p)); }

        Vector3 fromWorld(Vector3 p)
        {
            Vector3 q = localRotation.inverse * ((parentTransform == null ? p : parentTransform.fromWorld(p)) - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.toWorld(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.fromWorld(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : parentTransform.rotation.inverse * value; }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }

        // Keeps the world position and rotation, as Unity's SetParent(parent) does.
        public void SetParent(Transform newParent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            attach(newParent);
            position = p;
            rotation = r;
        }

        internal void attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }
    }
}
