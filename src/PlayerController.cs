/*
 * Holds the player's stats and inventory. The tests expect Health to be saved as a fraction of
 * maxHealth.
 */
using UnityEngine;

namespace Survival
{
public class PlayerController : MonoBehaviour
{
    public float Health;
    public float maxHealth = 100.0f;
    public float Satiety;
    public float Oxygen;
    public float Cooling;
    public Inventory inventory = new Inventory();
}
}
