/*
 * Names item kinds. The tests' save text writes a Torch as type 1.
 */
namespace Survival
{
public class Items
{
    public enum ItemType
    {
        Dagger,
        Torch
    }
}
}
