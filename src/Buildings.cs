/*
 * Names the part kinds. Print casts list indices to it, so its order matters.
 */
namespace Survival
{
public class Buildings
{
    public enum BuildingType
    {
        Floor,
        Wall,
        Window,
        Door,
        Roof
    }
}
}
