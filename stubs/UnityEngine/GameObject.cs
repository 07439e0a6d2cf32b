// Stand-in for the Unity engine: GameObject.
//
// A new GameObject has a plain Transform. UI objects carry a RectTransform as their transform: adding the first
// RectTransform, Canvas or UI Graphic (Image, Text) to a GameObject turns its Transform into a RectTransform (same
// parent, children, sibling place, local position, rotation and scale). So build UI objects as
// `new GameObject("Cursor", typeof(Image))` or `go.AddComponent<Image>()` and read `go.transform` (or
// `image.rectTransform`) AFTER that; a Transform reference taken before is left behind as a destroyed object.
//
// Components added to a GameObject get Awake/OnEnable at the next Engine.Frame (on an active object), then Start;
// see Engine.cs for the player loop. [RequireComponent] adds the required components first, if missing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal bool activeSelfValue = true;
        internal bool dontDestroyOnLoad = false;
        internal string tagValue = "Untagged";

        public int layer { get; set; } = 0;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            objName = name;
            transformRef = new Transform();
            Attach(transformRef);
            Engine.objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        // A bare object without components, for Instantiate.
        internal GameObject(string name, bool withTransform)
        {
            objName = name;
            Engine.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObjectRef = this;
            components.Add(c);
            Engine.components.Add(c);
        }

        public Transform transform => transformRef;
        public GameObject gameObject => this;
        public string tag { get => tagValue; set => tagValue = value; }
        public bool CompareTag(string tag) => tagValue == tag;

        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfValue) return false;
                Transform p = transformRef.parentRef;
                return (object)p == null || p.gameObjectRef.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was != activeInHierarchy) HierarchyActiveChanged();
        }

        // Awake (components that were skipped because their object was inactive), OnEnable/OnDisable, and stopping
        // coroutines, for this object and its children after activeInHierarchy changed.
        internal void HierarchyActiveChanged()
        {
            var all = new List<GameObject>();
            CollectHierarchy(all);
            foreach (GameObject go in all)
            {
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (active && !c.awoken && !c.isNew && !c.dying && go.activeInHierarchy) { c.awoken = true; c.Send("Awake"); }
                    Engine.RefreshEnabled(c);
                    if (!go.activeInHierarchy && c is MonoBehaviour mb) mb.StopAllCoroutines();
                }
            }
        }

        internal void CollectHierarchy(List<GameObject> into)
        {
            into.Add(this);
            foreach (Transform child in transformRef.children) child.gameObjectRef.CollectHierarchy(into);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type + " is not a concrete component type.");
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform)) MakeRectTransform();
                return transformRef;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (needed != null && !needed.IsAbstract && (object)GetComponent(needed) == null) AddComponent(needed);
            if (typeof(Canvas).IsAssignableFrom(type) || typeof(UI.Graphic).IsAssignableFrom(type)) MakeRectTransform();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is Canvas canvas) canvas.Layout();
            return c;
        }

        internal void MakeRectTransform()
        {
            if (transformRef is RectTransform) return;
            Transform old = transformRef;
            var rt = new RectTransform();
            rt.gameObjectRef = this;
            rt.localPositionValue = old.localPositionValue;
            rt.localRotationValue = old.localRotationValue;
            rt.localScaleValue = old.localScaleValue;
            rt.parentRef = old.parentRef;
            if ((object)old.parentRef != null) old.parentRef.children[old.parentRef.children.IndexOf(old)] = rt;
            rt.children = old.children;
            foreach (Transform child in rt.children) child.parentRef = rt;
            rt.isNew = old.isNew;
            rt.awoken = old.awoken;
            components[components.IndexOf(old)] = rt;
            Engine.components[Engine.components.IndexOf(old)] = rt;
            old.children = new List<Transform>();
            old.parentRef = null;
            old.destroyed = true;
            transformRef = rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // Depth first, this object first; only active objects unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            foreach (Component c in components) if (c is T t) return t;
            foreach (Transform child in transformRef.children)
            {
                T found = child.gameObjectRef.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var all = new List<GameObject>();
            CollectHierarchy(all);
            var found = new List<T>();
            foreach (GameObject go in all)
                if (includeInactive || go.activeInHierarchy) found.AddRange(go.components.OfType<T>());
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformRef; (object)t != null; t = t.parentRef)
            {
                T found = t.gameObjectRef.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        // The first active object with that name.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && go.objName == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(go => !go.destroyed && go.tagValue == tag && go.activeInHierarchy).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    }
}
