// Stand-in for the game engine (UnityEngine), not the engine itself: the frame loop, coroutines and
// sphere contacts that the scripts rely on (../shared/engine.md). Engine is the stand-in's own
// entry, for the host (the example) and the tests: RunFrame runs one frame, Clear empties the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int frame;

        public static void RunFrame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime * Time.timeScale;
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Contacts();
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.gameObject.activeInHierarchy)
                    Send(b, "Update");
            }
            foreach (Routine r in routines.ToList())
            {
                if (r.stopped || r.frame == frame)
                    continue;
                r.wait -= Time.deltaTime;
                if (r.wait <= 1e-4f)
                    Step(r);
            }
            foreach (GameObject g in doomed.ToList())
                Leave(g);
            doomed.Clear();
        }

        public static void Clear()
        {
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            touching.Clear();
            Time.timeScale = 1f;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        // Calls a message by name, private ones too, as the engine does; a missing one is skipped.
        internal static object Send(MonoBehaviour b, string name, params object[] args)
        {
            (Type, string) key = (b.GetType(), name);
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
                messages[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(b, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(ReferenceEquals(parent, null) ? source.name + "(Clone)" : source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            if (!ReferenceEquals(parent, null))
            {
                copy.transform.parent = parent;
                copy.transform.localPosition = source.transform.localPosition;
            }
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component k = c.Copy();
                k.gameObject = copy;
                if (k is MonoBehaviour)
                    ((MonoBehaviour)k).started = false;
                for (Type t = k.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(k) is Array array)
                            f.SetValue(k, array.Clone());
                    }
                }
                copy.components.Add(k);
            }
            foreach (Transform child in source.transform.children.ToList())
                Copy(child.gameObject, copy.transform);
            return copy;
        }

        static void Leave(GameObject g)
        {
            if (g.destroyed)
                return;
            g.transform.parent?.children.Remove(g.transform);
            foreach (Transform t in g.transform.Descendants())
            {
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
            StopRoutines(r => r.owner.gameObject.destroyed);
        }

        // Coroutines: run at once up to the first yield, then resumed in later frames.
        internal static Coroutine Run(MonoBehaviour owner, IEnumerator body)
        {
            // On an inactive object this stub silently returns null, unlike Unity, which logs an
            // error that the coroutine could not be started.
            if (!owner.gameObject.activeInHierarchy)
                return null;
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            r.frame = frame;
            if (!r.body.MoveNext())
            {
                r.stopped = true;
                routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.wait = wait == null ? 0 : wait.seconds;
        }

        internal static void StopRoutines(Func<Routine, bool> which)
        {
            foreach (Routine r in routines.Where(which).ToList())
            {
                r.stopped = true;
                routines.Remove(r);
            }
        }

        internal sealed class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal float wait;
            internal int frame;
            internal bool stopped;
        }

        // Sphere contacts between colliders of active objects where at least one has a Rigidbody.
        static void Contacts()
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            bool[] bodies = colliders.Select(c => c.GetComponent<Rigidbody>() != null).ToArray();
            Vector3[] centres = colliders.Select(c => c.transform.position).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    if ((bodies[i] || bodies[j]) && Vector3.Distance(centres[i], centres[j]) <= colliders[i].radius + colliders[j].radius)
                        now.Add((colliders[i], colliders[j]));
                }
            }
            HashSet<(Collider, Collider)> before = touching;
            touching = now;
            foreach ((Collider, Collider) pair in now)
                Message(pair, before.Contains(pair) ? "Stay" : "Enter");
            foreach ((Collider, Collider) pair in before)
            {
                if (!now.Contains(pair) && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
                    Message(pair, "Exit");
            }
        }

        /// <summary>
        /// Solid contacts never get OnCollisionStay in this stub, unlike Unity, which sends it
        /// every physics step while the colliders keep touching.
        /// </summary>
        static void Message((Collider, Collider) pair, string kind)
        {
            Collider a = pair.Item1, b = pair.Item2;
            if (a.isTrigger || b.isTrigger)
            {
                SendAll(a, "OnTrigger" + kind, b);
                SendAll(b, "OnTrigger" + kind, a);
            }
            else if (kind != "Stay")
            {
                SendAll(a, "OnCollision" + kind, new Collision(b.gameObject));
                SendAll(b, "OnCollision" + kind, new Collision(a.gameObject));
            }
        }

        static void SendAll(Collider to, string message, object argument)
        {
            foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                Send(b, message, argument);
        }
    }

    public sealed class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Every collider is a sphere of its radius around its transform's position.
    public class Collider : Component
    {
        public float radius;
        public bool isTrigger;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collision
    {
        internal Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; private set; }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
        }

        // True when a collider's sphere crosses the ray within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 along = direction * (1f / direction.magnitude);
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Vector3 toCentre = c.transform.position - origin;
                float closest = Vector3.Dot(toCentre, along);
                float miss = Vector3.Dot(toCentre, toCentre) - closest * closest;
                if (miss > c.radius * c.radius)
                    continue;
                float half = (float)Math.Sqrt(c.radius * c.radius - miss);
                // A sphere containing the ray's origin counts as a hit here, unlike Unity, whose
                // Physics.Raycast does not detect a collider the ray starts inside.
                if (closest + half >= 0 && closest - half <= maxDistance)
                    return true;
            }
            return false;
        }
    }
}
