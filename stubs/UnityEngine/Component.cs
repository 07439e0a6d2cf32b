// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour, coroutines and the component attributes.
//
// The message methods of a MonoBehaviour (Awake, OnEnable, OnDisable, Start, FixedUpdate, Update, LateUpdate, OnGUI)
// are found by name, public or private, parameterless, on the class or its base classes; an `IEnumerator Start()` runs
// as a coroutine. Exceptions thrown by a message are not caught.
// Coroutines: `yield return null` (or any other value) waits a frame, `new WaitForSeconds(s)` waits s seconds of
// scaled time. They run after Update; deactivating the GameObject or destroying the behaviour stops them (disabling
// does not).
using System;
using System.Collections;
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

        internal override string GetName() => gameObjectRef.objName;

        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();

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

        // The engine starts an `IEnumerator Start` this way.
        internal void StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(co);
            Engine.StepCoroutine(co);
        }

        internal void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines)
                if ((object)co.owner == this) co.done = true;
        }

    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    internal sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal double resumeTime;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    // There is no editor: nothing runs in edit mode.
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
