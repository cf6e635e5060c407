// Stand-in for the Unity engine, which does not run here: just what the game's scripts call.
namespace UnityEngine
{
public class Object
{
    /// <summary>
    /// A new GameObject with a copy of each of the original's components, field values included,
    /// bound to the new object.
    /// </summary>
    public static T Instantiate<T>(T original) where T : Object
    {
        GameObject source = original as GameObject;
        GameObject copy = new GameObject();
        copy.components.Clear();
        foreach (Component component in source.components)
        {
            copy.Attach((Component)component.MemberwiseClone());
        }
        return copy as T;
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        T copy = Instantiate(original);
        Transform transform = (copy as GameObject).transform;
        transform.position = position;
        transform.rotation = rotation;
        return copy;
    }
}
}
