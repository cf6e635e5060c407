// Stand-in for Standard Assets' first-person controller, which does not run here: it only turns
// the player.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
public class FirstPersonController : MonoBehaviour
{
    /// <summary>Turns the transform to the given yaw, keeping its other angles.</summary>
    public void SetYRotation(float y)
    {
        Vector3 angles = transform.eulerAngles;
        transform.eulerAngles = new Vector3(angles.x, y, angles.z);
    }
}
}
