// Stand-in for the Unity engine, which does not run here: just what the game's scripts call.
namespace UnityEngine
{
public class Renderer : Component
{
}
}
