/*
 * Holds the day clock, where dayTimer runs within dayLength, 600 by default.
 */
using UnityEngine;

namespace Survival
{
public class Level : MonoBehaviour
{
    public float dayTimer;
    public float dayLength = 600.0f;
}
}
