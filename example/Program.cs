/*
 * Parses a command of "save SLOT" or "load SLOT", builds a player, a level and a building on new
 * GameObjects, and hands them to SavedData. Save fills them with fixed values through LayOutGame
 * and stores them under the slot, with the current time as the save's label. Load gets the fresh,
 * empty objects, and Print then writes out what they hold, along with the label read back from
 * PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

namespace Survival
{
/// <summary>
/// The start: does the engine's part, laying out a scene and calling SavedData on it.
/// </summary>
public class Program
{
    public static void Main(string[] args)
    {
        int slot;
        // Length is checked first, so args[0] and args[1] are only read when both exist. TryParse
        // turns away "load x" but accepts any int, "-1" included.
        if (args.Length != 2 || (args[0] != "save" && args[0] != "load") || !int.TryParse(args[1], out slot))
        {
            Console.WriteLine("usage: save SLOT | load SLOT");
            return;
        }

        // All three objects are made before the branch. On load they arrive empty, so Print shows
        // only what Load put into them.
        PlayerController player = NewPlayer();
        Level level = new GameObject().AddComponent<Level>();
        Building building = new GameObject().AddComponent<Building>();
        if (args[0] == "save")
        {
            LayOutGame(player, level, building);
            // The label is the current time in the current culture's format. Print reads it back
            // from the key "SavingTime" plus the slot.
            SavedData.Save(slot, DateTime.Now.ToString(), player, level, building);
            Console.WriteLine("Saved slot " + slot);
        }
        else
        {
            SavedData.Load(slot, player, level, building);
            Print(slot, player, level, building);
        }
    }

    /// <summary>
    /// The player's object as a scene holds it: a FirstPersonController beside the PlayerController.
    /// </summary>
    public static PlayerController NewPlayer()
    {
        GameObject playerObject = new GameObject();
        // Added before PlayerController, so LayOutGame can reach this controller from the player
        // through GetComponent.
        playerObject.AddComponent<FirstPersonController>();
        return playerObject.AddComponent<PlayerController>();
    }

    /// <summary>
    /// An instance of the prefab at path, placed as the engine would place it.
    /// </summary>
    public static Transform Place(string path, Vector3 position, Vector3 angles)
    {
        // The Euler angles are in degrees. The transform is returned so callers can add it
        // straight to a Building list.
        return GameObject.Instantiate(Resources.Load<GameObject>(path), position, Quaternion.Euler(angles)).transform;
    }

    /// <summary>
    /// Fills an empty scene as a game in play would have it.
    /// </summary>
    public static void LayOutGame(PlayerController player, Level level, Building building)
    {
        player.transform.position = new Vector3(12.5f, 1.0f, -3.25f);
        // The yaw goes through the controller's SetYRotation, which keeps the x and z angles.
        player.GetComponent<FirstPersonController>().SetYRotation(90.0f);
        // With maxHealth at 100, this is stored as 0.5 of the maximum.
        player.Health = 50.0f;
        player.Satiety = 0.6f;
        player.Oxygen = 15.0f;
        player.Cooling = 0.25f;
        player.inventory.AddIndividualItem(Items.ItemType.Dagger);
        ((TorchInventoryItem)player.inventory.AddIndividualItem(Items.ItemType.Torch)).torchTimer = 42.5f;
        // This makes a separate stack of 3, so the inventory holds Dagger, the single torch (timer
        // 42.5) and a torch stack, in that order.
        player.inventory.SetPluralItemCount(Items.ItemType.Torch, 3);
        // 450 of the default dayLength of 600, which the save text gives as 0.75.
        level.dayTimer = 450.0f;

        building.floors.Add(Place("Buildings/Floor", new Vector3(1.0f, 0.0f, 2.0f), new Vector3(0.0f, 90.0f, 0.0f)));
        building.walls.Add(Place("Buildings/Wall", new Vector3(3.0f, 0.5f, 2.0f), new Vector3(0.0f, 180.0f, 0.0f)));
        Transform bonfire = Place("Buildings/Bonfire", new Vector3(-4.0f, 0.0f, 6.5f), new Vector3(0.0f, 30.0f, 0.0f));
        // This needs the Bonfire prefab to list a Bonfire component, since GetComponent returns
        // null where there is none.
        bonfire.GetComponent<Bonfire>().timer = 30.5f;
        bonfire.GetComponent<Bonfire>().lifeTime = 120.0f;
        building.bonfires.Add(bonfire);
        // The Garden is added to the placed copy rather than loaded with the prefab.
        Garden garden = Place("Buildings/Garden", new Vector3(8.0f, 0.0f, -1.5f), new Vector3(0.0f, 45.0f, 0.0f)).gameObject.AddComponent<Garden>();
        garden.Type = Garden.PlantType.Pumpkin;
        garden.timer = 60.25f;
        // Reset runs after Type is set, since it loads the plant by the name "Plants/" plus Type,
        // here Plants/Pumpkin.
        garden.Reset();
        building.gardens.Add(garden);
    }

    private static void Print(int slot, PlayerController player, Level level, Building building)
    {
        // Prints "never" when the slot was never saved.
        Console.WriteLine("Saved at: " + PlayerPrefs.GetString("SavingTime" + slot, "never"));
        Console.WriteLine("Player: position " + Show(player.transform.position) + ", yaw " + player.transform.eulerAngles.y
            + ", health " + player.Health + ", satiety " + player.Satiety + ", oxygen " + player.Oxygen + ", cooling " + player.Cooling);
        Console.WriteLine("Day timer: " + level.dayTimer + " of " + level.dayLength);
        foreach (InventoryItem item in player.inventory.inventory)
        {
            TorchInventoryItem torch = item as TorchInventoryItem;
            Console.WriteLine("Item: " + item.type + ", plural " + item.plural + ", count " + item.Count
                + (torch != null ? ", torch timer " + torch.torchTimer : string.Empty));
        }

        // The order matches BuildingType (Floor, Wall, Window, Door, Roof), so casting an index to
        // the enum labels each list. Reordering either one mislabels the output.
        List<Transform>[] placed = { building.floors, building.walls, building.windows, building.doors, building.roofs };
        for (int type = 0; type < placed.Length; type++)
        {
            foreach (Transform tform in placed[type])
            {
                Console.WriteLine((Buildings.BuildingType)type + ": " + Show(tform));
            }
        }
        // Bonfires and gardens are printed apart from the other parts because they also carry
        // timers and a plant type.
        foreach (Transform tform in building.bonfires)
        {
            Bonfire bonfire = tform.GetComponent<Bonfire>();
            Console.WriteLine("Bonfire: " + Show(tform) + ", timer " + bonfire.timer + ", lifeTime " + bonfire.lifeTime);
        }
        foreach (Garden garden in building.gardens)
        {
            Console.WriteLine("Garden " + garden.Type + ": " + Show(garden.transform) + ", timer " + garden.timer);
        }
    }

    private static string Show(Transform tform)
    {
        return "position " + Show(tform.position) + ", angles " + Show(tform.eulerAngles);
    }

    private static string Show(Vector3 vector)
    {
        return "(" + vector.x + ", " + vector.y + ", " + vector.z + ")";
    }
}
}
