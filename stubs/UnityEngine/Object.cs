// Stand-in for Unity's scene objects: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour, Collider and Camera. Engine.cs runs their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    // As in Unity, a destroyed object equals null.
    public static bool operator ==(Object a, Object b)
    {
        bool aNull = a is null || a.destroyed;
        bool bNull = b is null || b.destroyed;
        return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b)
    {
        return !(a == b);
    }

    public static implicit operator bool(Object o)
    {
        return o != null;
    }

    public static void Destroy(Object o)
    {
        Engine.Destroy(o);
    }

    public static void DontDestroyOnLoad(Object o)
    {
        // Marks the root of the object's hierarchy, so a child keeps its whole tree; Unity instead
        // warns that DontDestroyOnLoad only works for root objects. Any Object other than a
        // Component or GameObject fails the cast here, while Unity takes any Object.
        GameObject go = o is Component c ? c.gameObject : (GameObject)o;
        go.transform.root.gameObject.keep = true;
    }
}

public class GameObject : Object
{
    public bool activeSelf = true;
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();
    internal bool keep;

    public GameObject(string name)
    {
        this.name = name;
        Engine.objects.Add(this);
        transform = AddComponent<Transform>();
    }

    public bool activeInHierarchy
    {
        get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
    }

    public T AddComponent<T>() where T : Component
    {
        T component = (T)Activator.CreateInstance(typeof(T));
        component.gameObject = this;
        components.Add(component);
        Engine.Added(component);
        return component;
    }

    public T GetComponent<T>() where T : Component
    {
        return (T)GetComponent(typeof(T));
    }

    public Component GetComponent(Type type)
    {
        return components.Find(c => type.IsInstanceOfType(c));
    }

    public T[] GetComponents<T>() where T : Component
    {
        return components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();
    }

    public void SetActive(bool value)
    {
        bool wasActive = activeInHierarchy;
        activeSelf = value;
        if (!wasActive && activeInHierarchy)
        {
            Engine.Activated(this);
        }
    }

    public static GameObject Find(string name)
    {
        return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
    }

    public void SendMessage(string methodName, object value = null)
    {
        object[] args = value == null ? new object[0] : new object[] { value };
        bool received = false;
        foreach (Component c in components.ToArray())
        {
            received |= c is MonoBehaviour && Engine.Call(c, methodName, args);
        }
        if (!received)
        {
            Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform
    {
        get { return gameObject.transform; }
    }

    public T GetComponent<T>() where T : Component
    {
        return gameObject.GetComponent<T>();
    }
}

public class Transform : Component
{
    /// <summary>
    /// A plain stored field that ignores the parent, whereas Unity's position is in world space,
    /// derived through the parents.
    /// </summary>
    public Vector3 position;
    internal readonly List<Transform> children = new List<Transform>();
    private Transform parentTransform;

    public Transform parent
    {
        get { return parentTransform; }
        set
        {
            if (parentTransform is not null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = value;
            if (value is not null)
            {
                value.children.Add(this);
            }
        }
    }

    public Transform root
    {
        get { return parent is null ? this : parent.root; }
    }

    public int childCount
    {
        get { return children.Count; }
    }

    public Transform GetChild(int index)
    {
        return children[index];
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class Collider : Component
{
    public bool enabled = true;
}

public class Camera : Behaviour
{
    /// <summary>
    /// Picks the first enabled camera on an active object, with no tag check; Unity's main needs
    /// the MainCamera tag.
    /// </summary>
    public static Camera main
    {
        get
        {
            foreach (GameObject go in Engine.objects)
            {
                Camera camera = go.GetComponent<Camera>();
                if (camera && camera.enabled && go.activeInHierarchy)
                {
                    return camera;
                }
            }
            return null;
        }
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken;
    internal bool started;
    internal readonly List<Engine.Routine> routines = new List<Engine.Routine>();

    public void StartCoroutine(IEnumerator routine)
    {
        Engine.StartRoutine(this, routine, null);
    }

    public void StartCoroutine(string methodName)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        Engine.StartRoutine(this, (IEnumerator)method.Invoke(this, null), methodName);
    }

    public void StopCoroutine(string methodName)
    {
        routines.RemoveAll(r => r.name == methodName);
    }
}
