// Stand-in for the Unity engine, which is not rebuilt here: the frame loop that the host program
// drives in its place. It sends the messages that the scripts rely on, in the engine's order, and
// records what the devices and the renderer were asked to do in events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags anyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        const float fixedStep = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject target, float time)> destroyAt = new List<(GameObject, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
        static KeyCode? pressed;
        static float fixedTime;
        internal static float clock;
        internal static int frame;

        /// <summary>Sounds, triggers, vibrations, ad requests and errors since the host last cleared it.</summary>
        public static readonly List<string> events = new List<string>();

        /// <summary>What GUI.Label drew in the last frame.</summary>
        public static readonly List<string> labels = new List<string>();

        /// <summary>Forgets the scene and every setting of the engine, before a scene is built anew.</summary>
        public static void Reset()
        {
            objects.Clear();
            destroyAt.Clear();
            coroutines.Clear();
            touching.Clear();
            events.Clear();
            labels.Clear();
            pressed = null;
            fixedTime = clock = frame = 0;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Application.targetFrameRate = -1;
        }

        /// <summary>Awake on every active object of the scene just built, before any Start.</summary>
        public static void Load()
        {
            EnablePass();
        }

        public static IEnumerable<GameObject> Live => objects.Where(o => o.activeInHierarchy).ToList();

        public static void PressKey(KeyCode key)
        {
            pressed = key;
        }

        public static void Frame()
        {
            frame++;
            // Unlike Unity, which measures real elapsed time, each frame here lasts exactly
            // 1/targetFrameRate seconds, or 1/30 when no rate is set.
            Time.unscaledDeltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            clock += Time.deltaTime;
            Input.keyDown = pressed;
            pressed = null;

            EnablePass();
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                // Unity calls Start only once a behaviour is first enabled, but here a disabled
                // behaviour on an active object is marked started and never gets Start.
                behaviour.started = behaviour.gameObject.activeInHierarchy;
                Send(behaviour, "Start");
            }

            float deltaTime = Time.deltaTime;
            Time.deltaTime = fixedStep;
            for (fixedTime += deltaTime; fixedTime >= fixedStep; fixedTime -= fixedStep)
            {
                Broadcast("FixedUpdate");
                CheckTriggers();
            }
            Time.deltaTime = deltaTime;

            Broadcast("Update");
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.owner.gameObject.destroyed)
                {
                    coroutine.done = true;
                }
                else if (!coroutine.done && coroutine.Due && coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);

            labels.Clear();
            Broadcast("OnGUI");

            Input.keyDown = null;
            EnablePass();
            foreach (var due in destroyAt.Where(d => d.time <= clock).ToList())
            {
                destroyAt.Remove(due);
                DestroyNow(due.target);
            }
        }

        /// <summary>Sends a message to every active behaviour of the object that has a method of that name.</summary>
        public static void Send(GameObject target, string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, message, args);
            }
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Send(behaviour, message, args);
            }
        }

        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, anyInstance);
            if (method == null || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            Try(() =>
            {
                if (method.Invoke(behaviour, args) is IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            });
        }

        /// <summary>An error in a script is recorded and the frame goes on, as in the engine.</summary>
        internal static bool Try(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                Exception cause = e is TargetInvocationException ? e.InnerException : e;
                events.Add("error: " + cause.GetType().Name + ": " + cause.Message);
                return false;
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Live.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void EnablePass()
        {
            foreach (GameObject o in objects.ToList())
            {
                bool active = o.activeInHierarchy;
                foreach (Component component in o.components.ToList())
                {
                    if (active && !component.enabledInScene)
                    {
                        component.OnEnabled();
                    }
                    component.enabledInScene = active;
                }
            }
        }

        /// <summary>OnTriggerEnter to both objects when two colliders, boxes of their scale, start to overlap.</summary>
        static void CheckTriggers()
        {
            List<GameObject> bodies = Live.Where(o => o.GetComponent<Collider>() != null).ToList();
            for (int i = 0; i < bodies.Count; i++)
            {
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    GameObject a = bodies[i], b = bodies[j];
                    Vector3 distance = a.transform.position - b.transform.position;
                    Vector3 size = (a.transform.worldScale + b.transform.worldScale) / 2;
                    // Unlike Unity's collider shapes in 3D, overlap here compares only x and y
                    // against boxes the size of world scale, and only OnTriggerEnter is ever sent,
                    // never OnTriggerStay or OnTriggerExit.
                    bool overlap = Math.Abs(distance.x) < size.x && Math.Abs(distance.y) < size.y;
                    if (overlap && touching.Add((a, b)))
                    {
                        Send(a, "OnTriggerEnter", b.GetComponent<Collider>());
                        Send(b, "OnTriggerEnter", a.GetComponent<Collider>());
                    }
                    else if (!overlap)
                    {
                        touching.Remove((a, b));
                    }
                }
            }
        }

        static void DestroyNow(GameObject target)
        {
            target.transform.parent = null;
            objects.Remove(target);
            target.destroyed = true;
            // Unity sends OnDisable and OnDestroy to a destroyed object's scripts; here the object
            // and its children are only dropped from the scene and flagged.
            foreach (Transform child in target.transform)
            {
                DestroyNow(child.gameObject);
            }
        }
    }
}
