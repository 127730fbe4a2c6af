// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and the attributes the scripts use. Unity is a host program that is not rebuilt here; this is a
// plain stand-in that lets the scripts run (see Engine.cs for the frame loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// This stub destroys at once, children and components included, while Unity only marks the
        /// object and removes it after the current frame's Update loop, so here the object already
        /// compares equal to null right after the call.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                go.DestroyNow();
            }
            else if (component != null)
            {
                component.gameObject.RemoveComponent(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.keptOnLoad = true;
            }
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool activeSelfValue = true;
        internal bool keptOnLoad;
        internal bool placeholder;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Unlike Unity, no OnEnable or OnDisable is sent here: activating only runs Awake on
            // the not yet woken components of this object and of its children that are now active.
            activeSelfValue = value;
            if (value && activeInHierarchy)
            {
                foreach (GameObject go in Engine.LiveObjects())
                {
                    if (go.activeInHierarchy && go.transform.IsChildOf(transform))
                    {
                        go.AwakeComponents();
                    }
                }
            }
        }

        // Returns the active object of that name. Scene files are not written, so a name the scene does
        // not hold at all gets a blank placeholder object.
        public static GameObject Find(string name)
        {
            // Unity returns null for a name that no object has, and also accepts a slash-separated
            // path; this stub matches whole names only.
            bool exists = false;
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.name == name)
                {
                    if (go.activeInHierarchy)
                    {
                        return go;
                    }
                    exists = true;
                }
            }
            if (exists)
            {
                return null;
            }
            GameObject made = new GameObject(name);
            made.placeholder = true;
            return made;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) == null)
                {
                    AddComponent(required.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.Attach(this);
            components.Add(component);
            if (activeInHierarchy)
            {
                component.AwakeOnce();
            }
            return component;
        }

        // On a placeholder, a component asked for is added on first ask.
        public T GetComponent<T>() where T : Component
        {
            T found = (T)GetComponent(typeof(T));
            if (found == null && placeholder && !destroyed)
            {
                found = AddComponent<T>();
            }
            return found;
        }

        // Plain lookup, placeholder or not (a base type finds a derived component).
        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component) && !component.destroyed)
                {
                    return component;
                }
            }
            return null;
        }

        internal List<Component> Components()
        {
            return new List<Component>(components);
        }

        // Sends a message to this object's behaviours, as Unity's GameObject.SendMessage does.
        public void SendMessage(string methodName)
        {
            // Unity by default logs an error when no behaviour on the object has the method; this
            // stub skips such an object silently.
            foreach (Component component in Components())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && !behaviour.destroyed)
                {
                    Engine.Invoke(behaviour, methodName, new object[0]);
                }
            }
        }

        internal void AwakeComponents()
        {
            foreach (Component component in Components())
            {
                if (!component.destroyed && activeInHierarchy)
                {
                    component.AwakeOnce();
                }
            }
        }

        internal void RemoveComponent(Component component)
        {
            if (component.destroyed)
            {
                return;
            }
            component.destroyed = true;
            components.Remove(component);
            if (component.awoken)
            {
                Engine.Invoke(component as MonoBehaviour, "OnDestroy", new object[0]);
            }
        }

        internal void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            foreach (GameObject child in Engine.LiveObjects())
            {
                if (child.transform.parent == transform)
                {
                    child.DestroyNow();
                }
            }
            foreach (Component component in Components())
            {
                RemoveComponent(component);
            }
            destroyed = true;
            Engine.objects.Remove(this);
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject { get; private set; }

        internal void Attach(GameObject owner)
        {
            gameObject = owner;
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal void AwakeOnce()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.Invoke(this as MonoBehaviour, "Awake", new object[0]);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Engine.FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null));
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Transform parent;

        public Transform root
        {
            get { return parent == null ? this : parent.root; }
        }

        public bool IsChildOf(Transform other)
        {
            return this == other || (parent != null && parent.IsChildOf(other));
        }

        public void Rotate(Vector3 eulerAngles)
        {
            localRotation = localRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
        }

        // The stand-in's transforms carry no scale or rotation into world space: only the position
        // is taken off.
        public Vector3 InverseTransformPoint(float x, float y, float z)
        {
            return new Vector3(x - localPosition.x, y - localPosition.y, z - localPosition.z);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RPC : Attribute
    {
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
        internal double waitUntil;
        internal int lastFrame;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
