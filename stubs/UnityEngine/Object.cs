// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object.
//
// Unity's null: a destroyed object compares equal to null (==, !=).
// Destroy takes effect at the end of the frame (when called outside Engine.Frame: at the start of the next one);
// it takes the GameObject's children too (OnDisable, then removed).
// DontDestroyOnLoad marks the object's root GameObject: it and its children survive scene loads.
// Instantiate copies a GameObject (given as one of its components) with its components (each a MemberwiseClone) and
// children. The copy is a root object of the active scene at the given place, named "<name>(Clone)", and gets
// Awake/OnEnable/Start at the next frame like any new object.
// A "prefab" may be kept under an inactive holder object: the copy is made at the root, so it is active.
// FindObjectsOfType finds components on active GameObjects, enabled or not, in creation order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal string objName = string.Empty;
        internal bool destroyed = false;

        public string name => GetName();
        internal virtual string GetName() => objName;

        static bool IsDead(Object o) => (object)o == null || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null) return (object)b == null || b.destroyed;
            if ((object)b == null) return a.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        // Gone at the end of the frame; its components get no more messages meanwhile (a copy of
        // a system object that destroys itself in Start doesn't go on to update half set up).
        public static void Destroy(GameObject obj)
        {
            if (IsDead(obj)) return;
            Engine.toDestroy.Add(obj);
            var all = new List<GameObject>();
            obj.CollectHierarchy(all);
            foreach (GameObject g in all) foreach (Component gc in g.components) gc.dying = true;
        }

        public static void DontDestroyOnLoad(GameObject target) { target.transform.root.gameObject.dontDestroyOnLoad = true; }

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.components.OfType<T>().Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToArray();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
        {
            GameObject source = original.gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyHierarchy(source, map);
            copy.objName = source.objName + "(Clone)";
            foreach (Object o in map.Values.ToList())
                if (o is Component c && !(c is Transform)) RemapFields(c, map);

            copy.transform.localPositionValue = position;
            copy.transform.localRotationValue = Quaternion.Normalized(rotation);
            return (T)map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.objName, false);
            copy.tagValue = source.tagValue;
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                var cc = (Component)c.MemberwiseClone();
                cc.ResetForCopy(copy);
                copy.Attach(cc);
                if (cc is Transform ct) copy.transformRef = ct;
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transformRef.parentRef = copy.transformRef;
                copy.transformRef.children.Add(childCopy.transformRef);
            }
            return copy;
        }

        // Fields declared by the component's own classes (not the engine's bookkeeping in Component/Behaviour/MonoBehaviour)
        // that point into the copied hierarchy now point to the copies.
        static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
        }
    }
}
