// Stand-in for the Unity engine, which does not run here: just what the game's scripts call.
namespace UnityEngine
{
public class Component : Object
{
    public GameObject gameObject;

    public Transform transform
    {
        get { return gameObject.transform; }
    }

    public T GetComponent<T>()
    {
        return gameObject.GetComponent<T>();
    }
}
}
