// Stand-in for the Unity engine, which does not run here: a prefab is a text file listing the
// assembly-qualified names of its components, one a line.
using System;
using System.IO;

namespace UnityEngine
{
public static class Resources
{
    /// <summary>
    /// A new GameObject with the components that Resources/path.prefab beside the program lists,
    /// or null where there is no such file.
    /// </summary>
    public static T Load<T>(string path) where T : Object
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
        if (!File.Exists(file))
        {
            return null;
        }
        GameObject prefab = new GameObject();
        foreach (string line in File.ReadAllLines(file))
        {
            if (line.Trim() != string.Empty)
            {
                prefab.Attach((Component)Activator.CreateInstance(Type.GetType(line.Trim(), true)));
            }
        }
        return prefab as T;
    }
}
}
