namespace Survival
{
public class InventoryItem
{
    public Items.ItemType type;
    public bool plural;
    /// <summary>1 for an individual item, the stack's size for a plural one.</summary>
    public int Count = 1;
}
}
