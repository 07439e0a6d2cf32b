// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object.
//
// Unity's null: a destroyed object compares equal to null (==, !=) and converts to false.
// Destroy takes effect at the end of the frame (when called outside Engine.Frame: at the start of the next one);
// for a GameObject it takes its children too (OnDisable, then OnDestroy, then removed).
// DontDestroyOnLoad marks the object's root GameObject: it and its children survive scene loads.
// Instantiate copies a GameObject (given as itself or as one of its components) with its components and children.
// Each component is a MemberwiseClone whose fields that point into the copied hierarchy are remapped to the copies;
// array and List<T> fields are copied (remapped the same way) so the copy shares no list with the original; event and
// delegate fields are cleared, as Unity does not copy them. The copy is a root object of the active scene (unless a
// parent is given), named "<name>(Clone)", and gets Awake/OnEnable/Start at the next frame like any new object.
// A "prefab" may be kept under an inactive holder object: the copy is made at the root, so it is active.
// FindObjectsOfType finds components on active GameObjects, enabled or not, in creation order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId = 0;

        internal string objName = string.Empty;
        internal bool destroyed = false;
        internal int instanceId = ++nextInstanceId;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objName;
        internal virtual void SetName(string value) { objName = value; }

        static bool IsDead(Object o) => (object)o == null || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null) return (object)b == null || b.destroyed;
            if ((object)b == null) return a.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object exists) => !IsDead(exists);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => instanceId;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Gone at the end of the frame; its components get no more messages meanwhile (a copy of
        // a system object that destroys itself in Start doesn't go on to update half set up).
        public static void Destroy(Object obj)
        {
            if (IsDead(obj)) return;
            Engine.toDestroy.Add(obj);
            if (obj is Component c) c.dying = true;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                go.CollectHierarchy(all);
                foreach (GameObject g in all) foreach (Component gc in g.components) gc.dying = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsDead(go)) return;
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindAll(typeof(T), false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T), false).Cast<T>().ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => FindAll(typeof(T), includeInactive).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type type) => FindAll(type, false).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) => FindAll(type, false).ToArray();

        static List<Object> FindAll(Type type, bool includeInactive)
        {
            var found = new List<Object>();
            if (type.IsAssignableFrom(typeof(GameObject)))
                foreach (GameObject go in Engine.objects)
                    if (!go.destroyed && (includeInactive || go.activeInHierarchy)) found.Add(go);
            foreach (Component c in Engine.components)
                if (!c.destroyed && type.IsInstanceOfType(c) && (includeInactive || c.gameObject.activeInHierarchy)) found.Add(c);
            return found;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Copy(original, null, null, null, false);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Copy(original, position, rotation, null, true);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Copy(original, position, rotation, parent, true);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Copy(original, null, null, parent, false);
        public static Object Instantiate(Object original) => Copy(original, null, null, null, false);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Copy(original, position, rotation, null, true);

        static Object Copy(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldPlaced)
        {
            if (IsDead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if ((object)source == null)
            {
                // An asset (Sprite, Material, ...): a plain shallow copy.
                Object asset = (Object)original.MemberwiseClone();
                asset.instanceId = ++nextInstanceId;
                asset.objName = original.objName + "(Clone)";
                return asset;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyHierarchy(source, map);
            copy.objName = source.objName + "(Clone)";
            foreach (Object o in map.Values.ToList())
                if (o is Component c && !(c is Transform)) RemapFields(c, map);

            Transform t = copy.transform;
            if ((object)parent != null)
            {
                t.SetParent(parent, false);
                if (worldPlaced) { t.position = position.Value; t.rotation = rotation.Value; }
            }
            else
            {
                t.localPositionValue = worldPlaced ? position.Value : source.transform.position;
                t.localRotationValue = Quaternion.Normalized(worldPlaced ? rotation.Value : source.transform.rotation);
            }
            return map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.objName, false);
            copy.tagValue = source.tagValue;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                var cc = (Component)c.MemberwiseClone();
                cc.instanceId = ++nextInstanceId;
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

        // Fields declared by the component's own classes (not the engine's bookkeeping in Component/Behaviour/MonoBehaviour).
        static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value == null) continue;
                    if (value is Delegate) f.SetValue(c, null);
                    else if (value is Object o) { if (map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped); }
                    else if (value is Array array)
                    {
                        var arrayCopy = (Array)array.Clone();
                        for (int i = 0; i < arrayCopy.Length; i++)
                            if (arrayCopy.GetValue(i) is Object e && map.TryGetValue(e, out Object mappedElement)) arrayCopy.SetValue(mappedElement, i);
                        f.SetValue(c, arrayCopy);
                    }
                    else if (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var listCopy = (IList)Activator.CreateInstance(value.GetType(), value);
                        for (int i = 0; i < listCopy.Count; i++)
                            if (listCopy[i] is Object e && map.TryGetValue(e, out Object mappedElement)) listCopy[i] = mappedElement;
                        f.SetValue(c, listCopy);
                    }
                }
            }
        }
    }
}
