// Stand-in for the Unity engine, which does not run here: just what the game's scripts call.
namespace UnityEngine
{
public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;

    public Vector3 eulerAngles
    {
        get { return rotation.eulerAngles; }
        set { rotation = Quaternion.Euler(value); }
    }
}
}
