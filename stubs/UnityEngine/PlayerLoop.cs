// Stand-in for the Unity engine's player loop (stand-in only, not a Unity API): the host registers and
// loads scenes and runs frames of 1/60 s of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// Every frame advances time by exactly 1/60 s, whatever real time it takes, unlike Unity,
        /// where frame length follows real time.
        /// </summary>
        private const double FrameTime = 1.0 / 60.0;
        private const double FixedTime = 0.02;
        private const double Epsilon = 1e-6;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static int deferAwake;
        internal static int pendingLoad = -1;
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static double fixedTime;
        private static int frameCount;

        // Game time in seconds.
        public static double time { get; private set; }

        public static void AddScene(int index, Action build)
        {
            scenes[index] = build;
        }

        // Destroys every scene object, then builds the scene; Awake calls wait until the build returns.
        public static void LoadScene(int index)
        {
            foreach (GameObject gameObject in objects) {
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            pendingAwake.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            deferAwake++;
            scenes[index]();
            deferAwake--;
            FlushAwake();
        }

        // One frame: Start of new scripts, FixedUpdate as fixed steps fall due, Update, due Invokes,
        // coroutines, then the end of the frame (WaitForEndOfFrame, destroys, level load).
        public static void Frame()
        {
            frameCount++;
            time += FrameTime;
            foreach (MonoBehaviour behaviour in behaviours.ToArray()) {
                if (Runs(behaviour) && !behaviour.started) {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            while (fixedTime + FixedTime <= time + Epsilon) {
                fixedTime += FixedTime;
                SendToStarted("FixedUpdate");
            }
            SendToStarted("Update");
            foreach (Invocation invocation in invokes.ToArray()) {
                if (invocation.cancelled || invocation.due > time + Epsilon || invocation.owner.destroyed) {
                    continue;
                }
                if (invocation.repeatRate < 0f) {
                    invocation.cancelled = true;
                } else {
                    invocation.due += invocation.repeatRate;
                }
                MethodInfo method = FindMethod(invocation.owner.GetType(), invocation.methodName);
                if (method == null) {
                    Console.Error.WriteLine("Trying to Invoke method: " + invocation.methodName + " couldn't be called.");
                } else {
                    Call(invocation.owner, method);
                }
            }
            ResumeCoroutines(false);
            ResumeCoroutines(true);
            for (int i = 0; i < pendingDestroy.Count; i++) {
                DestroyNow(pendingDestroy[i]);
            }
            pendingDestroy.Clear();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(i => i.cancelled || i.owner.destroyed);
            if (pendingLoad >= 0) {
                int index = pendingLoad;
                pendingLoad = -1;
                LoadScene(index);
            }
        }

        internal static void Added(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            if (deferAwake > 0) {
                pendingAwake.Add(behaviour);
            } else {
                Awake(behaviour);
            }
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (deferAwake == 0 && !behaviour.awoken && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy) {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        internal static void FlushAwake()
        {
            if (deferAwake > 0) {
                return;
            }
            for (int i = 0; i < pendingAwake.Count; i++) {
                Awake(pendingAwake[i]);
            }
            pendingAwake.Clear();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName)
        {
            MethodInfo method = FindMethod(owner.GetType(), methodName);
            if (method == null || !owner.gameObject.activeInHierarchy) {
                Console.Error.WriteLine("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!(Call(owner, method) is IEnumerator routine)) {
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner, methodName = methodName, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine coroutine in coroutines) {
                if (coroutine.owner == owner && (methodName == null || coroutine.methodName == methodName)) {
                    coroutine.done = true;
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay, float repeatRate)
        {
            invokes.Add(new Invocation { owner = owner, methodName = methodName, due = time + delay, repeatRate = repeatRate });
        }

        // A parameterless instance method of the script, of any visibility.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) {
                return found;
            }
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType) {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            methods[(type, name)] = found;
            return found;
        }

        internal static object Call(MonoBehaviour target, MethodInfo method)
        {
            // DoNotWrapExceptions lets an exception from game code leave Frame and stop the host,
            // whereas Unity logs it and goes on with the frame.
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), message);
            if (method != null) {
                Call(behaviour, method);
            }
        }

        private static void SendToStarted(string message)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray()) {
                if (Runs(behaviour) && behaviour.started) {
                    Send(behaviour, message);
                }
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray()) {
                if (coroutine.done || coroutine.owner.destroyed || (coroutine.waitingFor is WaitForEndOfFrame) != endOfFrame) {
                    continue;
                }
                // A yielded IEnumerator, like null or any other value not handled here, only waits
                // for the next frame in this stub; Unity runs it as a nested coroutine and waits
                // for it to finish.
                bool ready = coroutine.waitingFor is WaitForSeconds ? time + Epsilon >= coroutine.resumeTime
                    : coroutine.waitingFor is Coroutine inner ? inner.done
                    : endOfFrame || frameCount > coroutine.yieldFrame;
                if (ready) {
                    Step(coroutine);
                }
            }
        }

        // Runs the routine up to its next yield.
        private static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext()) {
                coroutine.done = true;
                return;
            }
            coroutine.waitingFor = coroutine.routine.Current;
            coroutine.yieldFrame = frameCount;
            if (coroutine.waitingFor is WaitForSeconds wait) {
                coroutine.resumeTime = time + wait.seconds;
            }
        }

        /// <summary>
        /// No OnDisable or OnDestroy is sent to the destroyed scripts, here or in LoadScene, unlike
        /// Unity.
        /// </summary>
        private static void DestroyNow(Object target)
        {
            if (target.destroyed) {
                return;
            }
            GameObject gameObject = target as GameObject;
            if (gameObject == null) {
                Component component = (Component)target;
                component.gameObject.components.Remove(component);
                Retire(component);
                return;
            }
            foreach (Transform child in gameObject.transform.Children()) {
                DestroyNow(child.gameObject);
            }
            gameObject.components.ForEach(Retire);
            gameObject.transform.Attach(null);
            gameObject.destroyed = true;
        }

        private static void Retire(Component component)
        {
            component.destroyed = true;
            if (component is MonoBehaviour behaviour) {
                StopCoroutines(behaviour, null);
            }
        }

        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal double due;
            internal float repeatRate;
            internal bool cancelled;
        }
    }
}
