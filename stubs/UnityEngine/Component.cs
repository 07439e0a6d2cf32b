// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour, coroutines and the component attributes.
//
// The message methods of a MonoBehaviour (Awake, OnEnable, OnDisable, Start, FixedUpdate, Update, LateUpdate, OnGUI,
// OnDestroy) are found by name, public or private, parameterless, on the class or its base classes; an
// `IEnumerator Start()` runs as a coroutine. Exceptions thrown by a message are not caught.
// Coroutines: `yield return null` (or any other value) waits a frame, `new WaitForSeconds(s)` waits s seconds of
// scaled time, a nested IEnumerator runs inside, `yield return StartCoroutine(...)` waits for that one to end.
// They run after Update; deactivating the GameObject or destroying the behaviour stops them (disabling does not).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectRef;
        // Engine bookkeeping: created since the last Awake pass, Awake called, Start called, OnEnable delivered
        // (and not yet OnDisable), being destroyed.
        internal bool isNew = true;
        internal bool awoken = false;
        internal bool started = false;
        internal bool enabledCalled = false;
        internal bool dying = false;

        public GameObject gameObject => gameObjectRef;
        public Transform transform => gameObjectRef?.transformRef;
        public string tag { get => gameObjectRef.tag; set => gameObjectRef.tag = value; }
        public bool CompareTag(string tag) => gameObjectRef.CompareTag(tag);

        internal override string GetName() => (object)gameObjectRef != null ? gameObjectRef.objName : objName;
        internal override void SetName(string value) { if ((object)gameObjectRef != null) gameObjectRef.objName = value; else objName = value; }

        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
        public Component GetComponent(Type type) => gameObjectRef.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => gameObjectRef.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObjectRef.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectRef.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectRef.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObjectRef.GetComponentInParent<T>();

        // Whether the component should receive OnEnable: its object is active (and, for a Behaviour, it is enabled).
        internal virtual bool ActiveAndEnabled => gameObjectRef.activeInHierarchy;

        // Delivers an engine message; built-in components override it to react to OnEnable/OnDisable.
        internal virtual object Send(string message) => null;

        internal virtual void ResetForCopy(GameObject owner)
        {
            gameObjectRef = owner;
            destroyed = false;
            isNew = true;
            awoken = false;
            started = false;
            enabledCalled = false;
            dying = false;
        }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set { if (enabledValue == value) return; enabledValue = value; Engine.RefreshEnabled(this); }
        }

        public bool isActiveAndEnabled => enabledValue && gameObjectRef.activeInHierarchy;
        internal override bool ActiveAndEnabled => isActiveAndEnabled;
    }

    public class MonoBehaviour : Behaviour
    {
        internal override object Send(string message)
        {
            MethodInfo m = Engine.FindMessage(GetType(), message);
            return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!gameObjectRef.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            Engine.coroutines.Add(co);
            Engine.StepCoroutine(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in Engine.coroutines)
                if (co.owner == this && co.first == routine) co.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines)
                if ((object)co.owner == this) co.done = true;
        }

    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator first => stack.Count > 0 ? stack.ToArray()[stack.Count - 1] : null;
        internal int resumeFrame;
        internal double resumeTime;
        internal Coroutine waitFor;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
            : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }

    // There is no editor: nothing runs in edit mode.
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
