// Stand-in for the Unity engine, which does not run here: just what the game's scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
public class GameObject : Object
{
    /// <summary>The object's components, its Transform first.</summary>
    internal List<Component> components = new List<Component>();

    public GameObject()
    {
        AddComponent<Transform>();
    }

    public Transform transform
    {
        get { return (Transform)components[0]; }
    }

    /// <summary>The first component of type T, or null where there is none.</summary>
    public T GetComponent<T>()
    {
        foreach (Component component in components)
        {
            if (component is T found)
            {
                return found;
            }
        }
        return default(T);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        Attach(component);
        return component;
    }

    internal void Attach(Component component)
    {
        component.gameObject = this;
        components.Add(component);
    }
}
}
