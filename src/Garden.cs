using UnityEngine;

namespace Survival
{
public class Garden : MonoBehaviour
{
    public enum PlantType
    {
        Pumpkin = 1
    }

    public PlantType Type;
    public float timer;

    /// <summary>
    /// Puts the plant of its Type on the garden: an instance of Plants/Type from Resources at the
    /// garden's position and rotation.
    /// </summary>
    public void Reset()
    {
        GameObject.Instantiate(Resources.Load<GameObject>("Plants/" + Type), transform.position, transform.rotation);
    }
}
}
