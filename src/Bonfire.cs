/*
 * Holds a bonfire's two timers, which the layout sets and Print shows.
 */
using UnityEngine;

namespace Survival
{
public class Bonfire : MonoBehaviour
{
    public float timer;
    public float lifeTime;
}
}
