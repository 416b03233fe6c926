// Stand-in for Unity (UnityEngine): objects, components and the MonoBehaviour life cycle with its
// coroutines, run by the frame loop in Host.cs. Only what the game's scripts and its host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static readonly List<Object> doomed = new List<Object>();

        /// <summary>
        /// Each object here keeps a name of its own, so a component's name is not its game
        /// object's. In Unity, a component's name is always its game object's.
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Destroys a game object with its children, or a component, at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            doomed.Add(obj);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = original.Copy(null);
            copy.transform.position = position;
            copy.Wake();
            return copy;
        }

        /// <summary>
        /// The components of type T on the active objects of the loaded scene.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return SceneManagement.SceneManager.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }

        internal static void EndOfFrame()
        {
            foreach (var obj in doomed.ToList())
            {
                if (obj is GameObject gameObject)
                    gameObject.DestroyNow();
                else
                    ((Component)obj).DestroyNow();
            }
            doomed.Clear();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// A new object goes into the loaded scene, or into the scene being built.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            SceneManagement.SceneManager.objects.Add(this);
        }

        public static GameObject Find(string name)
        {
            return SceneManagement.SceneManager.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is ever called here, unlike Unity, which calls them when an
            // object is shown or hidden.
            activeSelf = value;
            if (value)
                Wake();
            else
                foreach (var behaviour in Tree().SelectMany(o => o.components).OfType<MonoBehaviour>())
                    behaviour.StopCoroutines();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Attach(new T());
            Wake();
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The object itself first, whether shown or not, then its shown children depth first.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponent<T>() ?? transform.children.Where(c => c.gameObject.activeSelf)
                .Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Awakes the scripts that have not woken yet on the active objects of this tree, unless a
        /// scene is being built or the object is kept out of the scene.
        /// </summary>
        internal void Wake()
        {
            if (SceneManagement.SceneManager.loading || !SceneManagement.SceneManager.objects.Contains(this))
                return;
            foreach (var gameObject in Tree().Where(o => o.activeInHierarchy).ToList())
            {
                foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
                {
                    behaviour.awoken = true;
                    behaviour.Call("Awake");
                }
            }
        }

        /// <summary>
        /// Copies the object, its children and their components with their public field values.
        /// </summary>
        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            // Public fields are copied as they stand, so a reference into the original's tree
            // still points there. Unity instead points it at the copy's matching object, and it
            // also copies serialized private fields.
            foreach (var component in components.Skip(1))
            {
                var clone = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
                foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(clone, field.GetValue(component));
            }
            foreach (var child in transform.children.ToList())
                child.gameObject.Copy(copy.transform);
            return copy;
        }

        internal void DestroyNow()
        {
            foreach (var gameObject in Tree().ToList())
            {
                foreach (var component in gameObject.components.ToList())
                    component.DestroyNow();
                SceneManagement.SceneManager.objects.Remove(gameObject);
            }
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal void DestroyNow()
        {
            if (gameObject.components.Remove(this) && this is MonoBehaviour behaviour)
            {
                behaviour.StopCoroutines();
                if (behaviour.awoken)
                    behaviour.Call("OnDestroy");
            }
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Setting the parent keeps the local position, so the world position moves.
                // Unity's parent setter keeps the world position instead.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Position here ignores rotation and scale, unlike Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform Find(string name)
        {
            // Only a direct child's name is matched, unlike Unity, which also takes a path of
            // names joined by slashes.
            return children.FirstOrDefault(c => c.gameObject.name == name);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        private readonly List<Coroutine> routines = new List<Coroutine>();

        internal bool live => awoken && enabled && gameObject.activeInHierarchy;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Run(new Coroutine(routine, null));
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Call(methodName));
        }

        public void StopAllCoroutines()
        {
            routines.RemoveAll(c => c.invoke == null);
        }

        public void Invoke(string methodName, float time)
        {
            Run(new Coroutine(Later(methodName, time), methodName));
        }

        public bool IsInvoking(string methodName)
        {
            return routines.Any(c => c.invoke == methodName);
        }

        public void CancelInvoke(string methodName)
        {
            routines.RemoveAll(c => c.invoke == methodName);
        }

        private IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Call(methodName);
        }

        /// <summary>
        /// Runs the first step at once; later steps run in the frame loop once their wait is over.
        /// </summary>
        private Coroutine Run(Coroutine coroutine)
        {
            routines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private void Step(Coroutine coroutine)
        {
            try
            {
                if (coroutine.routine.MoveNext())
                {
                    coroutine.Wait(coroutine.routine.Current);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            coroutine.done = true;
            routines.Remove(coroutine);
        }

        internal void StepCoroutines()
        {
            foreach (var coroutine in routines.ToList())
            {
                if (routines.Contains(coroutine) && coroutine.ready)
                    Step(coroutine);
            }
        }

        internal void StopCoroutines()
        {
            routines.Clear();
        }

        /// <summary>
        /// Calls a script's method by name, as Unity calls Awake, Start, Update and the like; an
        /// exception is printed and the frame goes on.
        /// </summary>
        internal object Call(string methodName, params object[] args)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, args.Select(a => a.GetType()).ToArray(), null);
            try
            {
                return method?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
                return null;
            }
        }
    }

    public class Coroutine
    {
        internal readonly IEnumerator routine;
        internal readonly string invoke;
        internal bool done;
        private object wait;
        private int frame;
        private float since;

        internal Coroutine(IEnumerator routine, string invoke)
        {
            this.routine = routine;
            this.invoke = invoke;
        }

        internal void Wait(object instruction)
        {
            wait = instruction;
            frame = Time.frameCount;
            since = Time.time;
        }

        internal bool ready => wait switch
        {
            WaitForSeconds seconds => Time.time >= since + seconds.seconds,
            Coroutine other => other.done,
            AsyncOperation operation => operation.isDone,
            _ => Time.frameCount > frame
        };
    }

    /// <summary>
    /// Waits in game time, which stands still while Time.timeScale is 0.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
