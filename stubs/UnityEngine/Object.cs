// Stand-in for the game engine (UnityEngine), not the engine itself: the object model that the
// scripts use (objects, components, behaviours, transforms), with only the members that src/, the
// example and the tests call. ../shared/engine.md lists the behaviour it keeps.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string ownName;

        public virtual string name
        {
            get { return ownName; }
            set { ownName = value; }
        }

        // A destroyed object that has left the scene compares equal to null and tests false.
        internal virtual bool gone
        {
            get { return false; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.gone;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Unity's Equals counts a destroyed object as equal to null; this stub compares references
        /// only.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The cast makes a component argument throw here, while Unity clones any Object and
            // returns the copy's matching component.
            GameObject copy = Engine.Copy((GameObject)original, null);
            copy.transform.position = position;
            copy.transform.eulerAngles = rotation.eulerAngles;
            return copy;
        }

        // The object stays in place until the end of the current frame.
        public static void Destroy(Object obj)
        {
            // Unity's Destroy also takes a component and removes only it; here a component fails
            // the cast.
            Engine.doomed.Add((GameObject)obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool destroyed;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }

        internal override bool gone
        {
            get { return destroyed; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return active && !destroyed && (ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy);
            }
        }

        // Deactivating an object stops the coroutines of its behaviours and of those below it.
        public void SetActive(bool value)
        {
            active = value;
            if (!value)
                Engine.StopRoutines(r => !r.owner.gameObject.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws a
            // UnityException.
            return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        internal override bool gone
        {
            get { return gameObject.destroyed; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.Run(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.Run(this, (IEnumerator)Engine.Send(this, methodName));
        }

        // Stops that running routine; a fresh enumerator matches none.
        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopRoutines(r => r.body == routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    // Positions add up along the parents (world = parent's world + local); a parent's rotation and
    // scale are not applied. Rotation is kept as one set of euler angles.
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localEulerAngles { get; set; }

        public Vector3 position
        {
            get { return ReferenceEquals(parentTransform, null) ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = ReferenceEquals(parentTransform, null) ? value : value - parentTransform.position; }
        }

        public Vector3 eulerAngles
        {
            get { return localEulerAngles; }
            set { localEulerAngles = value; }
        }

        public Quaternion rotation
        {
            get { return new Quaternion(localEulerAngles); }
        }

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
                position = world;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform FindChild(string name)
        {
            // Only direct children are searched, by exact name; Unity's lookup also accepts a
            // slash-separated path.
            return children.Find(c => c.name == name);
        }

        public T[] GetComponentsInChildren<T>()
        {
            // Components on inactive descendants are included, while Unity's version without
            // arguments skips them.
            return Descendants().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }

        internal IEnumerable<Transform> Descendants()
        {
            yield return this;
            foreach (Transform child in children.ToList())
                foreach (Transform below in child.Descendants())
                    yield return below;
        }

        // Turns v by the euler angles: about z, then x, then y.
        public Vector3 TransformDirection(Vector3 v)
        {
            return Vector3.Turn(Vector3.Turn(Vector3.Turn(v, new Vector3(0, 0, 1), localEulerAngles.z),
                new Vector3(1, 0, 0), localEulerAngles.x), Vector3.up, localEulerAngles.y);
        }

        // Moves the position around point; the object's own angles stay.
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            position = point + Vector3.Turn(position - point, axis, angle);
        }
    }
}
