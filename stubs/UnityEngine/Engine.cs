// Stand-in for the Unity engine: the player loop (host side) and Time.
//
// The host gives the build's scenes and then calls Engine.Frame once a frame:
//     Engine.SetBuildScenes(("intro", BuildIntro), ("street", BuildStreet));   // index = order in the build
//     SceneManager.LoadScene(0);                                                 // applied at the start of the next Frame
//     while (!Application.quitRequested) Engine.Frame(0.02f);
// A frame, in Unity's order:
//  1. Destroy calls and a scene load asked for outside a frame are applied;
//  2. Awake then OnEnable (if enabled) of every component created since the last frame, on active objects;
//  3. Start of every awoken, active and enabled behaviour that has not started (an IEnumerator Start is a coroutine);
//  4. FixedUpdate once per whole 0.02 s step of scaled time (deltaTime * timeScale accumulated);
//  5. Update; 6. coroutines; 7. LateUpdate; 8. OnGUI (once);
//  9. end of frame: Destroy calls are applied, then a pending scene load, then Input's "down this frame" snapshot.
// Objects created during a frame's messages get their Awake and Start at the next frame. Only active objects and
// enabled behaviours get messages, and only after their Start. Each pass walks a snapshot of the components.
//
// All engine state is in static fields, so the tests' Engine.ResetStatics(gameAssembly, ...) resets the engine and
// the game between tests: every static field back to its default, then its initializer run again.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<GameObject> toDestroy = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(string name, Action build)> buildScenes = new List<(string name, Action build)>();
        static double fixedAccumulator = 0.0;
        static Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // The scenes in the build: a name and the code that builds that room (index = order).
        public static void SetBuildScenes(params (string name, Action build)[] scenes)
        {
            buildScenes = new List<(string name, Action build)>(scenes);
        }

        // Resets the statics of every (non-generic) type in this engine, then in the given assemblies in order (e.g.
        // the game's), so a test starts from fresh statics. (TypeInitializer.Invoke doesn't run an initializer again.)
        public static void ResetStatics(params Assembly[] assemblies)
        {
            var all = new List<Assembly> { typeof(Engine).Assembly };
            all.AddRange(assemblies);
            foreach (Assembly assembly in all)
            {
                foreach (Type type in assembly.GetTypes())
                {
                    if (type.ContainsGenericParameters) continue;
                    // A static field without an initializer (e.g. `public static M self;`) goes back to its default.
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                    ConstructorInfo initializer = type.TypeInitializer;
                    if (initializer == null) continue;
                    var rerun = new DynamicMethod("ResetStatics", null, Type.EmptyTypes, type.Module, true);
                    ILGenerator il = rerun.GetILGenerator();
                    il.Emit(OpCodes.Call, initializer);
                    il.Emit(OpCodes.Ret);
                    rerun.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
            }
        }

        public static void Frame(float deltaTime = 0.02f)
        {
            Time.BeginFrame(deltaTime);
            ApplyDestroys();
            SceneManager.ApplyPendingLoad(true);

            // Awake and OnEnable.
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !c.isNew) continue;
                c.isNew = false;
                if (c.awoken || c.dying || !c.gameObjectRef.activeInHierarchy) continue;
                c.awoken = true;
                c.Send("Awake");
                RefreshEnabled(c);
            }

            // Start.
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || c.dying || !c.awoken || c.started || !(c is MonoBehaviour mb) || !mb.isActiveAndEnabled) continue;
                c.started = true;
                if (c.Send("Start") is IEnumerator routine) mb.StartCoroutine(routine);
            }

            fixedAccumulator += Time.deltaTimeValue;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedUpdate = true;
                try { SendAll("FixedUpdate"); }
                finally { Time.inFixedUpdate = false; }
            }
            SendAll("Update");
            RunCoroutines();
            SendAll("LateUpdate");
            SendAll("OnGUI");

            ApplyDestroys();
            SceneManager.ApplyPendingLoad(false);
            Input.EndFrame();
        }

        static void SendAll(string message)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && c.started && !c.destroyed && !c.dying && mb.isActiveAndEnabled) c.Send(message);
        }

        internal static MethodInfo FindMessage(Type type, string message)
        {
            if (!messageCache.TryGetValue(type, out Dictionary<string, MethodInfo> methods))
                messageCache[type] = methods = new Dictionary<string, MethodInfo>();
            if (methods.TryGetValue(message, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            methods[message] = found;
            return found;
        }

        // Delivers OnEnable or OnDisable when the component's state changed since the last delivery.
        internal static void RefreshEnabled(Component c)
        {
            bool shouldBeEnabled = c.awoken && !c.dying && !c.destroyed && c.ActiveAndEnabled;
            if (shouldBeEnabled == c.enabledCalled) return;
            c.enabledCalled = shouldBeEnabled;
            c.Send(shouldBeEnabled ? "OnEnable" : "OnDisable");
        }

        internal static void ApplyDestroys()
        {
            while (toDestroy.Count > 0)
            {
                GameObject[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (GameObject go in batch) DestroyNow(go);
            }
            Purge();
        }

        // OnDisable, then the object is gone (and compares equal to null).
        internal static void DestroyNow(GameObject root)
        {
            if (root.destroyed) return;
            var all = new List<GameObject>();
            root.CollectHierarchy(all);
            foreach (GameObject go in all) foreach (Component c in go.components) c.dying = true;
            foreach (GameObject go in all) foreach (Component c in go.components.ToArray()) RefreshEnabled(c);
            Transform t = root.transformRef;
            t.parentRef?.children.Remove(t);
            t.parentRef = null;
            foreach (GameObject go in all)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
        }

        internal static void Purge()
        {
            objects.RemoveAll(go => go.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        internal static void StepCoroutine(Coroutine co)
        {
            if (!co.routine.MoveNext()) { co.done = true; return; }
            co.resumeFrame = Time.frameCount + 1;
            co.resumeTime = co.routine.Current is WaitForSeconds wait ? Time.timeValue + wait.seconds : 0.0;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObjectRef.activeInHierarchy) { co.done = true; continue; }
                if (Time.frameCount < co.resumeFrame || Time.timeValue + 1e-5 < co.resumeTime) continue;
                StepCoroutine(co);
            }
            coroutines.RemoveAll(co => co.done);
        }
    }

    public static class Time
    {
        internal static float deltaTimeValue = 0f;
        internal static double timeValue = 0.0;
        internal static double unscaledTimeValue = 0.0;
        internal static double levelLoadTime = 0.0;
        internal static bool inFixedUpdate = false;
        static float timeScaleValue = 1f;
        static int frameCountValue = 0;

        // The frame's delta times timeScale; inside FixedUpdate, fixedDeltaTime.
        public static float deltaTime => inFixedUpdate ? fixedDeltaTime : deltaTimeValue;
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float timeSinceLevelLoad => (float)(timeValue - levelLoadTime);
        internal static int frameCount => frameCountValue;
        public static float timeScale { get => timeScaleValue; set => timeScaleValue = Math.Max(0f, value); }

        internal static void BeginFrame(float deltaTime)
        {
            frameCountValue++;
            deltaTimeValue = deltaTime * timeScaleValue;
            timeValue += deltaTimeValue;
            unscaledTimeValue += deltaTime;
        }

        // A level loaded at the start of a frame counts that frame's delta, like one loaded at the end of the last.
        internal static void LevelLoaded(bool atFrameStart) { levelLoadTime = atFrameStart ? timeValue - deltaTimeValue : timeValue; }
    }
}
