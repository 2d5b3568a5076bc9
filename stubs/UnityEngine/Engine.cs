// Stand-in for the game engine (UnityEngine): the frame loop. It calls the scripts' messages and
// resumes their coroutines. Engine.RunFrame is the one entry the start and the tests use; the
// engine itself has no such call, it runs the frames on its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// Runs one frame of the given length in seconds: Start for new behaviours, Update, the
        /// coroutines that are due, the end-of-frame waits, then the destruction asked for. What
        /// was destroyed between two frames is gone before the frame starts. An exception in a
        /// script is logged and the frame goes on.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            DestroyPending();
            Time.Advance(deltaTime);
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b && b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b && b.started && b.isActiveAndEnabled)
                {
                    Call(b, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (IsRunning(c) && c.lastStepFrame != Time.frameCount && c.IsDue())
                {
                    Step(c);
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (IsRunning(c) && c.waitFor is WaitForEndOfFrame)
                {
                    Step(c);
                }
            }
            DestroyPending();
            coroutines.RemoveAll(c => c.done);
        }

        static void DestroyPending()
        {
            foreach (Object obj in pendingDestroy.ToArray())
            {
                DestroyObject(obj);
            }
            pendingDestroy.Clear();
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        static void DestroyObject(Object obj)
        {
            if (obj.isDestroyed)
            {
                return;
            }
            if (obj is Component component)
            {
                DestroyComponent(component);
            }
            else
            {
                obj.DestroyNow();
            }
        }

        internal static void DestroyComponent(Component component)
        {
            if (component.isDestroyed)
            {
                return;
            }
            if (component is MonoBehaviour b)
            {
                if (b.awoken && b.isActiveAndEnabled)
                {
                    Call(b, "OnDisable");
                }
                if (b.awoken)
                {
                    Call(b, "OnDestroy");
                }
                StopCoroutines(b, c => true);
                behaviours.Remove(b);
            }
            component.gameObject.components.Remove(component);
            component.isDestroyed = true;
        }

        internal static void OnComponentAdded(Component component)
        {
            if (component is MonoBehaviour b)
            {
                behaviours.Add(b);
                if (b.gameObject.activeInHierarchy)
                {
                    Wake(b);
                }
            }
        }

        /// <summary>
        /// A copy starts its own life: its behaviours wake as new ones, with no coroutines.
        /// </summary>
        internal static void OnCloned(GameObject root)
        {
            var copies = root.GetComponentsInChildren<MonoBehaviour>(true);
            foreach (MonoBehaviour b in copies)
            {
                b.awoken = false;
                b.started = false;
                behaviours.Add(b);
            }
            foreach (MonoBehaviour b in copies)
            {
                if (b && !b.awoken && b.gameObject.activeInHierarchy)
                {
                    Wake(b);
                }
            }
        }

        static void Wake(MonoBehaviour b)
        {
            b.awoken = true;
            Call(b, "Awake");
            if (b && b.isActiveAndEnabled)
            {
                Call(b, "OnEnable");
            }
        }

        internal static void OnActiveChanged(GameObject root, bool active)
        {
            foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (!b || b.gameObject.activeInHierarchy != active)
                {
                    continue;
                }
                if (active)
                {
                    if (!b.awoken)
                    {
                        Wake(b);
                    }
                    else if (b.enabled)
                    {
                        Call(b, "OnEnable");
                    }
                }
                else if (b.awoken)
                {
                    if (b.enabled)
                    {
                        Call(b, "OnDisable");
                    }
                    StopCoroutines(b, c => true);
                }
            }
        }

        internal static void OnEnabledChanged(MonoBehaviour b, bool enabled)
        {
            if (b.awoken)
            {
                Call(b, enabled ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// Points the fields of a copied component that refer to objects of the copied tree at their
        /// copies, and gives it new, empty events.
        /// </summary>
        internal static void RemapReferences(Component copy, Dictionary<Object, Object> map)
        {
            // Only fields that hold an Object or an Object[] are pointed at the copies; Unity also
            // remaps references held in serialized lists and in nested serializable classes.
            for (Type type = copy.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(copy);
                    if (value is Object obj && map.TryGetValue(obj, out Object mapped))
                    {
                        field.SetValue(copy, mapped);
                    }
                    else if (value is Object[] array)
                    {
                        var copied = (Object[])array.Clone();
                        for (int i = 0; i < copied.Length; i++)
                        {
                            if (!ReferenceEquals(copied[i], null) && map.TryGetValue(copied[i], out Object mappedItem))
                            {
                                copied[i] = mappedItem;
                            }
                        }
                        field.SetValue(copy, copied);
                    }
                    else if (value is Events.UnityEventBase)
                    {
                        field.SetValue(copy, Activator.CreateInstance(value.GetType()));
                    }
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started: the routine is null");
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, owner) && match(c))
                {
                    c.done = true;
                }
            }
        }

        static bool IsRunning(Coroutine c)
        {
            if (!c.done && !(c.owner && c.owner.gameObject.activeInHierarchy))
            {
                c.done = true;
            }
            return !c.done;
        }

        /// <summary>
        /// Runs the coroutine up to its next wait. A yielded IEnumerator runs nested, right away;
        /// a coroutine that ends resumes at once those that wait for it.
        /// </summary>
        static void Step(Coroutine c)
        {
            c.lastStepFrame = Time.frameCount;
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;
                    break;
                }
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    break;
                }
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                if (yielded is Coroutine other && other.done)
                {
                    continue;
                }
                c.Wait(yielded);
                return;
            }
            foreach (Coroutine waiting in coroutines.ToArray())
            {
                if (waiting.waitFor == c && IsRunning(waiting))
                {
                    Step(waiting);
                }
            }
        }

        /// <summary>
        /// Any message whose method returns an IEnumerator is started here as a coroutine, so an
        /// Update written that way runs as one; Unity starts Start as a coroutine but not Update.
        /// </summary>
        static void Call(MonoBehaviour b, string message)
        {
            MethodInfo method = FindMethod(b.GetType(), message, 0);
            if (method != null && Invoke(b, method, null) is IEnumerator routine)
            {
                StartCoroutine(b, routine);
            }
        }

        /// <summary>
        /// The first instance method of that name and parameter count, looked up from the most
        /// derived class down, whatever its access.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + parameterCount;
            if (methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        internal static object Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float resumeAt;
        internal int lastStepFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            this.owner = owner;
            this.root = root;
            stack.Push(root);
        }

        internal void Wait(object yielded)
        {
            waitFor = yielded;
            if (yielded is WaitForSeconds wait)
            {
                resumeAt = Time.time + wait.seconds;
            }
        }

        internal bool IsDue()
        {
            switch (waitFor)
            {
                case WaitForSeconds _:
                    return Time.time >= resumeAt;
                case WaitForEndOfFrame _:
                    return false;
                case Coroutine other:
                    return other.done;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Yielded from a coroutine, it holds the coroutine while keepWaiting is true.
    /// </summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds * timeScale;
            time += deltaTime;
            // Here realtimeSinceStartup grows only by the seconds passed to RunFrame, unlike
            // Unity, where it follows the real clock.
            realtimeSinceStartup += seconds;
        }
    }
}
