using System.Collections.Generic;

namespace Survival
{
public class Inventory
{
    public List<InventoryItem> inventory = new List<InventoryItem>();

    /// <summary>
    /// Adds one item of its own, not stacked, and returns it; a torch gets its own fuel timer.
    /// </summary>
    public InventoryItem AddIndividualItem(Items.ItemType type)
    {
        InventoryItem item = type == Items.ItemType.Torch ? new TorchInventoryItem() : new InventoryItem();
        item.type = type;
        inventory.Add(item);
        return item;
    }

    /// <summary>
    /// Sets the count of the stacked item of that type, adding the stack where there is none.
    /// </summary>
    public void SetPluralItemCount(Items.ItemType type, int count)
    {
        InventoryItem stack = inventory.Find(item => item.plural && item.type == type);
        if (stack == null)
        {
            stack = new InventoryItem();
            stack.type = type;
            stack.plural = true;
            inventory.Add(stack);
        }
        stack.Count = count;
    }
}
}
