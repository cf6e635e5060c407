/*
 * Lists a building's placed parts by kind: five kinds as bare transforms, bonfires as transforms
 * carrying a Bonfire component, and gardens as their Garden components.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Survival
{
public class Building : MonoBehaviour
{
    public List<Transform> floors = new List<Transform>();
    public List<Transform> walls = new List<Transform>();
    public List<Transform> windows = new List<Transform>();
    public List<Transform> doors = new List<Transform>();
    public List<Transform> roofs = new List<Transform>();
    public List<Transform> bonfires = new List<Transform>();
    public List<Garden> gardens = new List<Garden>();
}
}
