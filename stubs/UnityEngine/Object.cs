// Stand-in for the Unity engine, which is not rebuilt here: the scene objects, their components
// and coroutines, with only the members that the game's scripts, the host and the tests call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Takes effect at the end of the frame, or after t seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            // Only GameObjects are queued; destroying a component does nothing in this stub, where
            // Unity removes it.
            if (obj is GameObject go)
            {
                Engine.destroyAt.Add((go, Engine.clock + t));
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject;
            // original must be a GameObject here; Unity also clones a component together with its
            // object, which this stub does not do, since source would be null.
            return Instantiate(original, source.transform.position, source.transform.rotation);
        }

        /// <summary>Copies the object, its components with their field values and its children, at the scene's root.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Copy(original as GameObject, null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Skip(1))
            {
                copy.components.Add(component.Clone(copy));
            }
            foreach (Transform child in source.transform)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject FindWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal bool enabledInScene;

        internal virtual Component Clone(GameObject owner)
        {
            // A shallow copy: fields pointing into the copied hierarchy still point at the
            // original objects, where Unity's Instantiate points them at the clones.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.enabledInScene = false;
            return copy;
        }

        /// <summary>Called when the object becomes active in the scene.</summary>
        internal virtual void OnEnabled()
        {
        }
    }

    /// <summary>World position is the parent's position plus the local position.</summary>
    public sealed class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // Parent rotation and scale are ignored here, unlike Unity, which applies both.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        internal Vector3 worldScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.worldScale, localScale);

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Component Clone(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone(owner);
            copy.awoken = copy.started = false;
            return copy;
        }

        internal override void OnEnabled()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.Send(this, "Awake");
            }
        }

        /// <summary>Runs the routine up to its first yield at once, then once a frame as it asks.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            Coroutine coroutine = StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Engine.anyInstance).Invoke(this, new[] { value }));
            coroutine.methodName = methodName;
            return coroutine;
        }

        /// <summary>Stops every coroutine of this behaviour that was started by this method name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine coroutine in Engine.coroutines.Where(c => c.owner == this && c.methodName == methodName))
            {
                coroutine.done = true;
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        int wakeFrame;
        float wakeTime;

        internal bool Due => Engine.frame >= wakeFrame && Engine.clock >= wakeTime;

        internal void Step()
        {
            if (!Engine.Try(() => done = !routine.MoveNext()))
            {
                done = true;
            }
            wakeFrame = Engine.frame + 1;
            // Any yield but WaitForSeconds resumes next frame, so a yielded nested coroutine or
            // IEnumerator is not waited for, unlike in Unity.
            wakeTime = routine.Current is WaitForSeconds wait ? Engine.clock + wait.seconds : 0;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
