/*
 * Stand-in for Unity's object model: Object, GameObject and the components that scripts derive
 * from. Only the members the game's scripts and the example call; the stand-in's player loop
 * (PlayerLoop.cs) keeps the scene's objects and sends their messages.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Gives Unity's object model a plain form. Each GameObject joins PlayerLoop.objects when it is
    /// made, finds search only objects active in the hierarchy, and Instantiate copies a hierarchy
    /// and repoints references within it.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool gone { get { return destroyed; } }

        // As in Unity, a destroyed object tests false and equals null.
        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.gone;
        }

        public static bool operator ==(Object a, Object b)
        {
            return a || b ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // Clones the object with its children and components; fields that point inside the
        // original are pointed at the copies.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject clone = original.Clone(null, copies);
            clone.name = original.name + "(Clone)";
            foreach (Component component in copies.Values.OfType<Component>())
            {
                component.Repoint(copies);
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            PlayerLoop.Wake();
            return clone;
        }

        // The object and its children are gone at the end of the frame.
        public static void Destroy(GameObject obj)
        {
            if (obj)
            {
                PlayerLoop.doomed.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : class
        {
            return GameObject.Active().SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            PlayerLoop.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // Scripts of an object that turns active wake now.
        public void SetActive(bool value)
        {
            bool waking = value && !active;
            active = value;
            if (waking)
            {
                PlayerLoop.Wake();
            }
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            return Active().FirstOrDefault(go => go.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Active().Where(go => go.tag == tag).ToArray();
        }

        internal static IEnumerable<GameObject> Active()
        {
            return PlayerLoop.objects.Where(go => go.activeInHierarchy).ToArray();
        }

        internal GameObject Clone(Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components)
            {
                Component clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(copy.transform, copies);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        internal override bool gone { get { return gameObject.destroyed; } }

        public Transform transform { get { return gameObject.transform; } }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            // MemberwiseClone copies every field, including unserialized private ones, and leaves
            // lists and arrays shared with the original. Unity copies only serialized fields and
            // gives the copy its own lists.
            return (Component)MemberwiseClone();
        }

        internal void Repoint(Dictionary<Object, Object> copies)
        {
            for (System.Type type = GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only fields that hold an Object directly are repointed; Unity also remaps
                    // references held in serialized lists and arrays.
                    if (field.GetValue(this) is Object value && copies.TryGetValue(value, out Object copy))
                    {
                        field.SetValue(this, copy);
                    }
                }
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();

        // Runs the routine up to its first yield now; the player loop resumes it.
        public void StartCoroutine(IEnumerator routine)
        {
            // Returns nothing, where Unity returns a Coroutine that StopCoroutine can take.
            PlayerLoop.Resume(this, routine);
        }

        // Calls the script's method of that name, if it has one; as in Unity, an exception is
        // logged and the loop goes on.
        internal void Send(string message, params object[] args)
        {
            System.Type type = GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                method = messages[(type, message)] = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                method?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        // Keeps the world position and rotation, as Unity does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }

        // Moves along the object's own axes.
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }
    }
}
