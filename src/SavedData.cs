/*
 * Saves and restores one game slot: the player's stats, inventory, placed building pieces,
 * bonfires and pumpkin gardens. Save builds an XML document and stores its text in PlayerPrefs
 * under "Save" plus the slot number, and stores the caller's time string under "SavingTime" plus
 * the same number. Each structure becomes a record of colon-separated numbers ending in a
 * semicolon, packed into the text of one element. Load reads the same key, finds the nodes by
 * XPath, restores the stats and creates prefabs from Resources for every record, adding their
 * transforms to the Building lists. An out-of-range slot or an empty slot falls back to
 * LoadDefault.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using System.Xml;
using System.Collections.Generic;
using System;
using Survival;

namespace Survival
{
/// <summary>
/// MonoBehaviour that pairs a name with a set of renderers. Its public name field hides the name
/// inherited from UnityEngine.Object, so code that reaches it through this type reads this field
/// and not the object's name.
/// </summary>
public class TempBuildingItem : MonoBehaviour
{
    public string name;
    public Renderer[] renderers;
}

/// <summary>
/// Holds only static members, so the empty constructor carries no state and callers use the static
/// methods directly.
/// </summary>
public class SavedData
{

    /// <summary>
    /// Static flag shared by the whole program. In this file only LoadDefault writes it, resetting
    /// it to false, and neither Save nor Load reads it.
    /// </summary>
    public static bool mapUsed = false;

    public SavedData()
    {
    }

    /// <summary>
    /// The root Save element gets its children in the order Player, Daytime, Inventory, Buildings,
    /// Bonfires, Gardens. Load finds them by path, not by position. Any earlier data in the slot is
    /// overwritten. saveNum is not range-checked here, but Load accepts only 0 to 2.
    /// </summary>
    public static void Save(int saveNum, string timeStr, PlayerController player, Level _level, Building _building)
    {
        XmlDocument doc = new XmlDocument();
        XmlElement Save = doc.CreateElement("Save");
        doc.AppendChild(Save);

        XmlElement Player = doc.CreateElement("Player");
        Save.AppendChild(Player);

        XmlElement Position = doc.CreateElement("Position");
        Player.AppendChild(Position);
        // Position becomes "x;y;z" with four decimals, for example (1.5, 0, -2) gives
        // "1.5000;0.0000;-2.0000". Load splits it on ';'.
        Position.InnerText = player.transform.position.x.ToString("F4") 
            + ";" + player.transform.position.y.ToString("F4") 
            + ";" + player.transform.position.z.ToString("F4");

        XmlElement Rotation = doc.CreateElement("Rotation");
        Player.AppendChild(Rotation);
        // Only the yaw is kept. Load restores it with SetYRotation, so pitch and roll are not
        // saved.
        Rotation.InnerText = player.transform.rotation.eulerAngles.y.ToString("F4");

        XmlElement Health = doc.CreateElement("Health");
        Player.AppendChild(Health);
        // Health is stored as a fraction of maxHealth, for example 75 of 100 gives "0.7500". Load
        // multiplies it by the maxHealth in effect at load time.
        Health.InnerText = (player.Health / player.maxHealth).ToString("F4");

        XmlElement Satiety = doc.CreateElement("Satiety");
        Player.AppendChild(Satiety);
        Satiety.InnerText = (player.Satiety).ToString("F4");

        XmlElement Oxygen = doc.CreateElement("Oxygen");
        Player.AppendChild(Oxygen);
        Oxygen.InnerText = (player.Oxygen).ToString("F4");

        XmlElement Cooling = doc.CreateElement("Cooling");
        Player.AppendChild(Cooling);
        Cooling.InnerText = (player.Cooling).ToString("F4");

        XmlElement Daytime = doc.CreateElement("Daytime");
        Save.AppendChild(Daytime);
        // Stored as a fraction of the day, for example dayTimer 300 with dayLength 600 gives
        // "0.5000", so Load can rescale it to any dayLength.
        Daytime.InnerText = (_level.dayTimer / _level.dayLength).ToString("F4");

        XmlElement Inventory = doc.CreateElement("Inventory");
        Save.AppendChild(Inventory);

        foreach(Survival.InventoryItem invItem in player.inventory.inventory)
        {
            XmlElement invElement = doc.CreateElement("Item");
            Inventory.AppendChild(invElement);
            // The item type is stored as its enum integer. The plural flag is written as the
            // lowercase text that Load compares against "true".
            invElement.SetAttribute("type", ((int)invItem.type).ToString());
            invElement.SetAttribute("plural", invItem.plural ? "true" : "false");
            // Only a single (non-plural) torch carries its timer, in a "value" attribute written
            // with default formatting rather than F4. Load reads this attribute back for such
            // items.
            if (invItem.type == Items.ItemType.Torch && invItem.plural == false)
            {
                TorchInventoryItem torchItem = invItem as TorchInventoryItem;
                if (torchItem != null)
                {
                    invElement.SetAttribute("value", torchItem.torchTimer.ToString());
                }
            }
            // The count is written for every item, but Load uses it only for plural items.
            invElement.InnerText = invItem.Count.ToString();
        }

        // Add buildings data
        XmlElement BuildingsElement = doc.CreateElement("Buildings");
        Save.AppendChild(BuildingsElement);

        // A Building element is written only for a non-empty list. On load, a type with no element
        // simply adds nothing to that list.
        if (_building.floors.Count > 0)
        {
            AddBuildingsData(Buildings.BuildingType.Floor, _building.floors, doc, BuildingsElement);
        }

        if (_building.walls.Count > 0)
        {
            AddBuildingsData(Buildings.BuildingType.Wall, _building.walls, doc, BuildingsElement);
        }

        if (_building.windows.Count > 0)
        {
            AddBuildingsData(Buildings.BuildingType.Window, _building.windows, doc, BuildingsElement);
        }

        if (_building.doors.Count > 0)
        {
            AddBuildingsData(Buildings.BuildingType.Door, _building.doors, doc, BuildingsElement);
        }

        if (_building.roofs.Count > 0)
        {
            AddBuildingsData(Buildings.BuildingType.Roof, _building.roofs, doc, BuildingsElement);
        }

        // Add bonfires data
        XmlElement Bonfires = doc.CreateElement("Bonfires");
        Save.AppendChild(Bonfires);
        string bonfiresData = string.Empty;
        // Each bonfire is one record "x:y:z:rx:ry:rz:timer:lifeTime;", with the transform at four
        // decimals and both timers at two decimals.
        foreach(Transform tform in _building.bonfires)
        {
            Bonfire bonfire = tform.gameObject.GetComponent<Bonfire>();
            // A transform in the list without a Bonfire component is left out entirely, so Load
            // never creates it again.
            if (bonfire == null)
            {
                // This bonfire doesn't work. Do not add it to the save.
                continue;
            }
            bonfiresData += tform.position.x.ToString("F4")
                + ":" + tform.position.y.ToString("F4")
                + ":" + tform.position.z.ToString("F4")
                + ":" + tform.rotation.eulerAngles.x.ToString("F4")
                + ":" + tform.rotation.eulerAngles.y.ToString("F4")
                + ":" + tform.rotation.eulerAngles.z.ToString("F4")
                + ":" + bonfire.timer.ToString("F2")
                + ":" + bonfire.lifeTime.ToString("F2") + ";";
        }
        Bonfires.InnerText = bonfiresData;

        // Add gardens data
        XmlElement Gardens = doc.CreateElement("Gardens");
        Save.AppendChild(Gardens);

        // The pumpkin Garden element is always written, even with no gardens, so Load may meet it
        // with empty text and then creates nothing.
        XmlElement PumpkinGarden = doc.CreateElement("Garden");
        PumpkinGarden.SetAttribute("type", ((int)Garden.PlantType.Pumpkin).ToString());
        Gardens.AppendChild(PumpkinGarden);

        string gardensData = string.Empty;
        foreach(Garden garden in _building.gardens)
        {
            if (garden == null)
            {
                // This garden doesn't work. Do not add it to the save.
                continue;
            }

            // Only Pumpkin maps to an element. Any other plant type leaves this null and the
            // garden is skipped.
            XmlElement gardenSaveElement = null;
            switch(garden.Type)
            {
                case Garden.PlantType.Pumpkin:
                    gardenSaveElement = PumpkinGarden;
                break;
            }

            if (gardenSaveElement == null)
            {
                // Couldn't find a garden for the specified plant type
                continue;
            }

            // The record is the garden's position and Euler rotation at four decimals, then its
            // timer at two decimals, seven fields in all.
            gardensData += garden.transform.position.x.ToString("F4")
                + ":" + garden.transform.position.y.ToString("F4")
                + ":" + garden.transform.position.z.ToString("F4")
                + ":" + garden.transform.rotation.eulerAngles.x.ToString("F4")
                + ":" + garden.transform.rotation.eulerAngles.y.ToString("F4")
                + ":" + garden.transform.rotation.eulerAngles.z.ToString("F4")
                + ":" + garden.timer.ToString("F2")+ ";";
        }
        PumpkinGarden.InnerText = gardensData;

        // Save final data
        PlayerPrefs.SetString("Save" + saveNum, doc.OuterXml);
        // The time string goes under its own key so it can be read without parsing the XML.
        PlayerPrefs.SetString("SavingTime" + saveNum, timeStr);
    }

    /// <summary>
    /// Writes one Building element tagged with the type integer. Its text holds one
    /// "x:y:z:rx:ry:rz;" record per transform. For example, a floor at (2,0,4) with no rotation
    /// gives "2.0000:0.0000:4.0000:0.0000:0.0000:0.0000;".
    /// </summary>
    private static void AddBuildingsData(Buildings.BuildingType type, List<Transform> tforms, XmlDocument doc, XmlElement element)
    {
        XmlElement Building = doc.CreateElement("Building");
        element.AppendChild(Building);
        Building.SetAttribute("type", ((int)type).ToString());

        string data = string.Empty;

        foreach(Transform tform in tforms)
        {
            data += tform.position.x.ToString("F4")
                + ":" + tform.position.y.ToString("F4")
                + ":" + tform.position.z.ToString("F4")
                + ":" + tform.rotation.eulerAngles.x.ToString("F4")
                + ":" + tform.rotation.eulerAngles.y.ToString("F4")
                + ":" + tform.rotation.eulerAngles.z.ToString("F4")
                + ";";
        }
        Building.InnerText = data;
    } 

    /// <summary>
    /// Slots 0 to 2 are accepted. Load adds restored objects to the existing Building lists and
    /// inventory without clearing them, so it expects them to start empty.
    /// </summary>
    public static void Load(int saveNum, PlayerController player, Level _level, Building _building)
    {
        if (saveNum < 0 || saveNum > 2)
        {
            // It's an invalid slot.
            LoadDefault(player, _level);
            return;
        }

        string loadedSaveData = PlayerPrefs.GetString("Save" + saveNum, string.Empty);

        if (loadedSaveData != string.Empty)
        {
            char[] separator = new char[] {';'};
            XmlDocument doc = new XmlDocument();
            // With a null resolver, LoadXml fetches no external DTDs or entities while parsing.
            doc.XmlResolver = null;
            doc.LoadXml(loadedSaveData);

            // Position, Rotation, Health, Satiety, Oxygen and Daytime are read without null
            // checks. Cooling is the only optional node, and when it is absent Cooling becomes 0
            // below.
            string playerPosStr = doc.SelectSingleNode("Save/Player/Position").InnerText;
            string playerRotY = doc.SelectSingleNode("Save/Player/Rotation").InnerText;
            string playerHealth = doc.SelectSingleNode("Save/Player/Health").InnerText;
            string playerSatiety = doc.SelectSingleNode("Save/Player/Satiety").InnerText;
            string playerOxygen = doc.SelectSingleNode("Save/Player/Oxygen").InnerText;
            string playerCooling = string.Empty;
            if (doc.SelectSingleNode("Save/Player/Cooling") != null)
            {
                playerCooling = doc.SelectSingleNode("Save/Player/Cooling").InnerText;
            }

            // Read player position
            string[] playerPos = playerPosStr.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            player.transform.position = new Vector3(
                float.Parse(playerPos[0]),
                float.Parse(playerPos[1]),
                float.Parse(playerPos[2]));

            FirstPersonController controller = player.GetComponent<FirstPersonController>();
            // Yaw is passed to the FirstPersonController's SetYRotation instead of being written
            // to the player's transform.
            controller.SetYRotation(float.Parse(playerRotY));

            // Health is scaled back from its saved fraction, for example 0.75 with maxHealth 120
            // gives 90.
            player.Health = float.Parse(playerHealth) * player.maxHealth;
            player.Satiety = float.Parse(playerSatiety);
            player.Oxygen = float.Parse(playerOxygen);
            if (playerCooling != string.Empty)
            {
                player.Cooling = float.Parse(playerCooling);
            }
            else
            {
                player.Cooling = 0.0f;
            }

            // Read Daytime
            string dayTime = doc.SelectSingleNode("Save/Daytime").InnerText;
            _level.dayTimer = _level.dayLength * float.Parse(dayTime);

            // Read the items in the player inventory
            XmlNodeList playerItems = doc.SelectNodes("Save/Inventory/Item");
            foreach(XmlNode itemNode in playerItems)
            {
                string itemType = itemNode.Attributes["type"].InnerText;
                string plural = itemNode.Attributes["plural"].InnerText;
                // Quantity is also contained in this value
                string itemValue = itemNode.InnerText;

                // Each non-plural element adds one individual item, so three saved daggers come
                // back as three separate adds. A plural element sets its whole count in one call.
                if (plural != "true")
                {
                    Survival.InventoryItem item = player.inventory.AddIndividualItem((Items.ItemType)int.Parse(itemType));
                    if (item.type == Items.ItemType.Torch)
                    {
                        TorchInventoryItem torchItem = item as TorchInventoryItem;
                        if (torchItem != null)
                        {
                            // Reads the torch timer that Save writes for single torches. The
                            // attribute must be present whenever the added item is a
                            // TorchInventoryItem.
                            torchItem.torchTimer = float.Parse(itemNode.Attributes["value"].InnerText);
                        }
                    }
                }
                else
                {
                    player.inventory.SetPluralItemCount((Items.ItemType)int.Parse(itemType), int.Parse(itemValue));
                }
            }

            // Read Buildings data
            char[] separatorBuildings = new char[] {';'};
            char[] separatorBuilding = new char[] {':'};
            XmlNodeList bdNodeList = doc.SelectNodes("Save/Buildings/Building");
            foreach(XmlNode bdNode in bdNodeList)
            {
                Buildings.BuildingType bdType = (Buildings.BuildingType)int.Parse(bdNode.Attributes["type"].InnerText);
                string bdData = bdNode.InnerText;
            
                // These defaults apply when the saved type matches no case, so an unknown type is
                // rebuilt as floors.
                List<Transform> tforms = _building.floors;
                string buildingPath = "Buildings/Floor";
                switch(bdType)
                {
                    case Buildings.BuildingType.Floor:
                        tforms = _building.floors;
                        buildingPath = "Buildings/Floor";
                        break;
                    case Buildings.BuildingType.Wall:
                        tforms = _building.walls;
                        buildingPath = "Buildings/Wall";
                        break;
                    case Buildings.BuildingType.Window:
                        tforms = _building.windows;
                        buildingPath = "Buildings/Window";
                        break;
                    case Buildings.BuildingType.Door:
                        tforms = _building.doors;
                        buildingPath = "Buildings/Door";
                        break;
                    case Buildings.BuildingType.Roof:
                        tforms = _building.roofs;
                        buildingPath = "Buildings/Roof";
                        break;
                }

                string[] bdElements = bdData.Split(separatorBuildings, StringSplitOptions.RemoveEmptyEntries);
                // Because empty entries are dropped, empty text gives zero records and no prefab
                // is created.
                if(bdElements.Length > 0 && bdElements[0] != string.Empty)
                {
                    foreach(string bdElement in bdElements)
                    {
                        string[] bdTransformData = bdElement.Split(separatorBuilding, StringSplitOptions.RemoveEmptyEntries);

                        Vector3 bdPos = new Vector3(
                            float.Parse(bdTransformData[0]),
                            float.Parse(bdTransformData[1]),
                            float.Parse(bdTransformData[2]));

                        Vector3 bdRot = new Vector3(
                            float.Parse(bdTransformData[3]),
                            float.Parse(bdTransformData[4]),
                            float.Parse(bdTransformData[5]));
                        
                        // Add the object
                        GameObject newObject = GameObject.Instantiate(Resources.Load<GameObject>(buildingPath));
                        newObject.transform.position = bdPos;
                        newObject.transform.eulerAngles = bdRot;
                        tforms.Add(newObject.transform);
                    }
                }
            }

            // Read Bonfires data
            XmlNode bonfiresNode = doc.SelectSingleNode("Save/Bonfires");
            string bonfiresData = bonfiresNode.InnerText;

            // Bonfire text reuses the same ';' record and ':' field separators as the buildings.
            string[] bonfiresElements = bonfiresData.Split(separatorBuildings, StringSplitOptions.RemoveEmptyEntries);
            if(bonfiresElements.Length > 0 && bonfiresElements[0] != string.Empty)
            {
                string buildingPath = "Buildings/Bonfire";

                foreach(string bonfireElement in bonfiresElements)
                {
                    string[] bonfireTransformData = bonfireElement.Split(separatorBuilding, StringSplitOptions.RemoveEmptyEntries);

                    Vector3 bonfirePos = new Vector3(
                        float.Parse(bonfireTransformData[0]),
                        float.Parse(bonfireTransformData[1]),
                        float.Parse(bonfireTransformData[2]));

                    Vector3 bonfireRot = new Vector3(
                        float.Parse(bonfireTransformData[3]),
                        float.Parse(bonfireTransformData[4]),
                        float.Parse(bonfireTransformData[5]));

                    float bonfireTimer = float.Parse(bonfireTransformData[6]);
                    float bonfireLifeTime = float.Parse(bonfireTransformData[7]);
                    
                    // Add the object
                    GameObject newTempBonfire = GameObject.Instantiate(Resources.Load<GameObject>(buildingPath));
                    newTempBonfire.transform.position = bonfirePos;
                    newTempBonfire.transform.eulerAngles = bonfireRot;

                    Bonfire newBonfire = newTempBonfire.GetComponent<Bonfire>();
                    newBonfire.lifeTime = bonfireLifeTime;
                    newBonfire.timer = bonfireTimer;
                    // Add the bonfire object for the current building (bonfire)
                    _building.bonfires.Add(newTempBonfire.transform);
                }
            }

            // Read Gardens data
            XmlNodeList gardenTypeList = doc.SelectNodes("Save/Gardens/Garden");
            foreach(XmlNode gardenType in gardenTypeList)
            {
                // The plant type comes from the attribute. Save writes only Pumpkin, but any
                // stored integer is cast as it is.
                Garden.PlantType plantType = (Garden.PlantType)int.Parse(gardenType.Attributes["type"].InnerText);
                string gardensData = gardenType.InnerText;
                string[] gardensElements = gardensData.Split(separatorBuildings, StringSplitOptions.RemoveEmptyEntries);
                if(gardensElements.Length > 0 && gardensElements[0] != string.Empty)
                {
                    foreach(string gardenElement in gardensElements)
                    {
                        string[] gardenTransformData = gardenElement.Split(separatorBuilding, StringSplitOptions.RemoveEmptyEntries);

                        Vector3 gardenPos = new Vector3(
                            float.Parse(gardenTransformData[0]),
                            float.Parse(gardenTransformData[1]),
                            float.Parse(gardenTransformData[2]));

                        Vector3 gardenRot = new Vector3(
                            float.Parse(gardenTransformData[3]),
                            float.Parse(gardenTransformData[4]),
                            float.Parse(gardenTransformData[5]));

                        float gardenTimer = float.Parse(gardenTransformData[6]);

                        // Add the object
                        GameObject gardenObject = GameObject.Instantiate(Resources.Load<GameObject>("Buildings/Garden"), gardenPos, Quaternion.Euler(gardenRot));
                        Garden garden = gardenObject.AddComponent<Garden>();
                        _building.gardens.Add(garden);
                        garden.Type = plantType;
                        garden.timer = gardenTimer;
                        // Reset is called last, after Type and timer hold the loaded values.
                        garden.Reset();
                    }
                }
            }
        }
        else
        {
            // An unused or empty slot starts from default values.
            LoadDefault(player, _level);
        }
    }

    /// <summary>
    /// Sets starting stats, adds a dagger, clears mapUsed and sets the clock to mid-day. The dagger
    /// is added on top of whatever the inventory already holds.
    /// </summary>
    public static void LoadDefault(PlayerController player, Level _level)
    {
        // Set default data
        player.Health = player.maxHealth;
        player.Satiety = 1.0f;
        player.Cooling = 0.0f;
        player.Oxygen = 20.0f;

        // Add a dagger to the player inventory
        player.inventory.AddIndividualItem(Survival.Items.ItemType.Dagger);

        // Define that no map is available
        mapUsed = false;

        // Define daytime for the player
        _level.dayTimer = _level.dayLength * 0.5f;
    }
}
}
