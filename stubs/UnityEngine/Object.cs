// Stand-in for Unity's UnityEngine.Object: a named engine object that compares equal to null once destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            return Alive(a) ? Alive(b) && ReferenceEquals(a, b) : !Alive(b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return Alive(exists);
        }

        public override bool Equals(object other)
        {
            // Equals compares references only here, so a destroyed object does not equal null,
            // unlike Unity, whose Equals agrees with ==.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // The short type name is used here, where Unity prints the full one, as in "Cube
            // (UnityEngine.GameObject)".
            return name + " (" + GetType().Name + ")";
        }

        private static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            return Instantiate(original, null, false);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original, null, false);
            Transform transform = TransformOf(copy);
            transform.position = position;
            transform.rotation = rotation;
            return copy;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent, false);
        }

        /// <summary>
        /// Clones the game object (of a component: its game object) with its children and components. Serialized
        /// fields (public or [SerializeField]) are copied; references into the cloned tree point at the clone's
        /// counterparts. The clone is awoken when it is active.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            // Only game objects and components can be cloned here; any other engine object fails
            // this cast, while Unity's Instantiate also copies assets such as a Mesh.
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopySerializedFields(pair.Key, pair.Value, map);
                }
            }
            copy.transform.SetParent(parent, worldPositionStays);
            if (copy.activeInHierarchy)
            {
                Host.Activate(copy);
            }
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                    clone.gameObject = copy;
                    copy.components.Add(clone);
                    map[component] = clone;
                }
            }
            foreach (Transform child in source.transform)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static void CopySerializedFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
                    if (serialized && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(field.FieldType))
                    {
                        field.SetValue(target, CopyValue(field.GetValue(source), map));
                    }
                }
            }
        }

        /// <summary>The kinds of field Unity saves: values, strings, enums, engine objects, [Serializable] classes,
        /// and arrays or lists of these (not dictionaries or delegates).</summary>
        private static bool Serializable(Type type)
        {
            if (type.IsArray)
            {
                return Serializable(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                return type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(type.GetGenericArguments()[0]);
            }
            // Every struct passes here, and so do nested arrays or lists, while Unity skips
            // structs without [Serializable] and does not save nested arrays or lists.
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object engineObject = value as Object;
            if (!ReferenceEquals(engineObject, null))
            {
                Object counterpart;
                return map.TryGetValue(engineObject, out counterpart) ? counterpart : value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array arrayCopy = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return arrayCopy;
            }
            if (value is IList)
            {
                IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    listCopy.Add(CopyValue(item, map));
                }
                return listCopy;
            }
            // An instance of a [Serializable] class is shared with the clone here, while Unity
            // gives the clone its own copy.
            return value;
        }

        private static Transform TransformOf(Object o)
        {
            return o is Component ? ((Component)o).transform : ((GameObject)o).transform;
        }

        /// <summary>Removes a game object (with its children) from the scene, or a component from its object.</summary>
        public static void Destroy(Object target)
        {
            // Removal is immediate here, unlike Unity, which destroys at the end of the current
            // frame; a Transform is silently ignored here, where Unity logs an error.
            if (!Alive(target))
            {
                return;
            }
            GameObject gameObject = target as GameObject;
            if (gameObject != null)
            {
                if (gameObject.activeInHierarchy)
                {
                    Host.Deactivate(gameObject);
                }
                gameObject.transform.Detach();
                Host.MarkDestroyed(gameObject);
            }
            else if (target is Component && !(target is Transform))
            {
                Component component = (Component)target;
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.enableCalled)
                {
                    behaviour.enableCalled = false;
                    Host.Send(behaviour, "OnDisable");
                }
                if (behaviour != null && behaviour.awoken)
                {
                    Host.Send(behaviour, "OnDestroy");
                }
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }
    }
}
