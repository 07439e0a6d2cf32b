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
        public string tag { set => tagValue = value; }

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
            if (type == typeof(RectTransform))
            {
                MakeRectTransform();
                return transformRef;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if ((object)GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            if (typeof(Canvas).IsAssignableFrom(type) || typeof(UI.Graphic).IsAssignableFrom(type)) MakeRectTransform();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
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

        // Depth first, this object first; only active objects.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            foreach (Component c in components) if (c is T t) return t;
            foreach (Transform child in transformRef.children)
            {
                T found = child.gameObjectRef.GetComponentInChildren<T>();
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
