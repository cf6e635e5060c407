/*
 * Adds a timer to an item. Inventory creates one only for individual torches, so a stack carries
 * none.
 */
namespace Survival
{
public class TorchInventoryItem : InventoryItem
{
    public float torchTimer;
}
}
