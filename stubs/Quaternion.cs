// Stand-in for the Unity engine, which does not run here: a rotation kept as the three Euler
// angles it was given.
namespace UnityEngine
{
public struct Quaternion
{
    public Vector3 eulerAngles;

    public static Quaternion Euler(Vector3 euler)
    {
        Quaternion rotation = new Quaternion();
        rotation.eulerAngles = euler;
        return rotation;
    }
}
}
