// Stand-in for the Unity engine (not Unity's code): objects, components, transforms and scripts,
// only the members that src/, src/JUnityTools, the LeanTween replacement and examples/Host call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        private static bool Dead(Object o) => o is null || o.destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Engine.Doomed.Add(obj);

        /// <summary>
        /// Unity keeps only root objects and warns when given a child; this stub climbs to the root
        /// and keeps the whole tree.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = target is GameObject g ? g.transform : ((Component)target).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.kept = true;
        }

        /// <summary>Copies the object with its children and components, fields and all; references to
        /// the original's own parts point to the copy's. The copy comes alive at once.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            CopyTree(original, copies);
            foreach (object copy in copies.Values)
            {
                for (System.Type type = copy.GetType(); type != null; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(copy);
                        if (value is System.Array || value is IList && value.GetType().IsGenericType)
                        {
                            IList newList = value is System.Array array ? (IList)array.Clone() : (IList)System.Activator.CreateInstance(value.GetType(), value);
                            for (int i = 0; i < newList.Count; i++)
                                if (newList[i] != null && copies.TryGetValue(newList[i], out object mapped)) newList[i] = mapped;
                            field.SetValue(copy, newList);
                        }
                        else if (value != null && copies.TryGetValue(value, out object mapped))
                        {
                            field.SetValue(copy, mapped);
                        }
                    }
                }
            }
            var root = (GameObject)copies[original];
            root.name += "(Clone)";
            foreach (GameObject g in copies.Values.OfType<GameObject>()) { g.prefab = false; Engine.Objects.Add(g); }
            Engine.Awaken(root);
            return root;
        }

        private static void CopyTree(GameObject g, Dictionary<object, object> copies)
        {
            // MemberwiseClone copies every field, private and unserialized ones included, whereas
            // Unity's Instantiate copies only serialized fields.
            copies[g] = g.MemberwiseClone();
            foreach (Component c in g.components) copies[c] = c.MemberwiseClone();
            foreach (Transform child in g.transform.children) CopyTree(child.gameObject, copies);
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool kept, prefab;

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Objects.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = System.Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            Engine.Awaken(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Calls the method by name after time seconds of scaled time, even when inactive.</summary>
        public void Invoke(string methodName, float time) => Engine.Invokes.Add((this, methodName, Time.time + time));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unity refuses to start a coroutine on an inactive object; this stub makes no such
            // check.
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.Coroutines.Add(coroutine);
            coroutine.Next();
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeTime;
        internal int frame;

        internal void Next()
        {
            frame = Time.frameCount;
            // Anything yielded other than a WaitForSeconds waits no time here, while Unity waits
            // for a yielded nested coroutine or enumerator to finish.
            if (!routine.MoveNext()) Engine.Coroutines.Remove(this);
            else resumeTime = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Local values are relative to the parent; position and rotation are in the world.</summary>
    public class Transform : Component
    {
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;

        public Vector3 position
        {
            // The world position ignores the parents' localScale, unlike Unity, where a parent's
            // scale also stretches its children's offsets.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
            Engine.Send(gameObject, "OnTransformParentChanged");
        }
    }
}
