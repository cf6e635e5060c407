/*
 * Each test lays out a game on the first set of objects and saves it to a slot through SavedData.
 * It then either reads the raw save text from PlayerPrefs or loads the slot into the second set
 * and compares the two. Every slot lives in the same PlayerPrefs.json, so a test that writes a
 * slot sets it up fully itself before reading it. The culture is fixed first because the expected
 * texts use '.' as the decimal point.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Survival.Tests
{
/// <summary>
/// The three jobs through SavedData, on scenes laid out as the start lays them out. One class,
/// since PlayerPrefs is one file.
/// </summary>
public class SavedDataTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so all six objects start fresh every time. The
    /// loaded set starts empty, as in Main's load branch.
    /// </summary>
    private readonly PlayerController player = Program.NewPlayer();
    private readonly Level level = new GameObject().AddComponent<Level>();
    private readonly Building building = new GameObject().AddComponent<Building>();
    private readonly PlayerController loadedPlayer = Program.NewPlayer();
    private readonly Level loadedLevel = new GameObject().AddComponent<Level>();
    private readonly Building loadedBuilding = new GameObject().AddComponent<Building>();

    public SavedDataTests()
    {
        // Save and Load write and parse with the current culture; the texts below use a '.'.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    [Fact]
    public void LoadPutsBackEverythingSaveWrote()
    {
        LayOutFullGame();
        SavedData.Save(0, "noon, day 3", player, level, building);
        // Raised before Load so that a loaded Health of 100, not 50, shows that Health is stored
        // relative to maxHealth.
        loadedPlayer.maxHealth = 200.0f;
        SavedData.Load(0, loadedPlayer, loadedLevel, loadedBuilding);

        Assert.Equal(new Vector3(12.5f, 1.0f, -3.25f), loadedPlayer.transform.position);
        // Saved at 50 of 100, so half of the new maxHealth.
        Assert.Equal(new[] { 90.0f, 100.0f, 0.6f, 15.0f, 0.25f, 450.0f }, new[] { loadedPlayer.transform.eulerAngles.y,
            loadedPlayer.Health, loadedPlayer.Satiety, loadedPlayer.Oxygen, loadedPlayer.Cooling, loadedLevel.dayTimer });
        // The expected order is the order in which LayOutGame added the items.
        Assert.Equal(new[] { "Dagger False 1", "Torch False 1 42.5", "Torch True 3" }, Held(loadedPlayer));
        // Places compares position and angles pair by pair in list order, so the counts and the
        // order must match as well.
        Assert.Equal(Places(building.floors), Places(loadedBuilding.floors));
        Assert.Equal(Places(building.walls), Places(loadedBuilding.walls));
        Assert.Equal(Places(building.windows), Places(loadedBuilding.windows));
        Assert.Equal(Places(building.doors), Places(loadedBuilding.doors));
        Assert.Equal(Places(building.roofs), Places(loadedBuilding.roofs));
        Assert.Equal(Places(building.bonfires), Places(loadedBuilding.bonfires));
        Assert.Equal(Places(building.gardens), Places(loadedBuilding.gardens));
        // The loaded bonfire must carry a Bonfire component holding both saved timers.
        Bonfire bonfire = loadedBuilding.bonfires[0].GetComponent<Bonfire>();
        Assert.Equal((30.5f, 120.0f), (bonfire.timer, bonfire.lifeTime));
        Assert.Equal((Garden.PlantType.Pumpkin, 60.25f), (loadedBuilding.gardens[0].Type, loadedBuilding.gardens[0].timer));
    }

    [Fact]
    public void SaveWritesEachFieldInItsFormAndSkipsBrokenBonfiresAndGardens()
    {
        LayOutFullGame();
        // A bonfire with no Bonfire component and a null garden. The Bonfires and Garden texts
        // below each hold a single entry, so Save must leave out these two.
        building.bonfires.Add(new GameObject().transform);
        building.gardens.Add(null);
        SavedData.Save(1, "noon, day 3", player, level, building);

        string save = PlayerPrefs.GetString("Save1", string.Empty);
        // 50 of maxHealth 100, written with four decimals.
        Assert.Contains("<Health>0.5000</Health>", save);
        // dayTimer 450 of dayLength 600.
        Assert.Contains("<Daytime>0.7500</Daytime>", save);
        // Type 1 is Torch. The single torch puts its timer in a value attribute, and the count is
        // the element's text.
        Assert.Contains("<Item type=\"1\" plural=\"false\" value=\"42.5\">1</Item><Item type=\"1\" plural=\"true\">3</Item>", save);
        // Type 0 is Floor: the position, then the angles, joined by colons with four decimals
        // each, and the entry ended by ';'.
        Assert.Contains("<Building type=\"0\">1.0000:0.0000:2.0000:0.0000:90.0000:0.0000;</Building>", save);
        // After the six place numbers, a bonfire adds its timer and lifeTime with two decimals.
        Assert.Contains("<Bonfires>-4.0000:0.0000:6.5000:0.0000:30.0000:0.0000:30.50:120.00;</Bonfires>", save);
        // Type 1 is Pumpkin, followed by the garden's timer.
        Assert.Contains("<Garden type=\"1\">8.0000:0.0000:-1.5000:0.0000:45.0000:0.0000:60.25;</Garden>", save);
        Assert.Equal("noon, day 3", PlayerPrefs.GetString("SavingTime1", string.Empty));
    }

    [Theory]
    [InlineData(7)]
    [InlineData(2)]
    public void OutOfRangeOrEmptySlotStartsANewGame(int slot)
    {
        // Slot 7 holds a game that Load must not read; slot 2 is empty.
        LayOutFullGame();
        SavedData.Save(7, "noon, day 3", player, level, building);
        // Slot 2 holds an empty text.
        PlayerPrefs.SetString("Save2", string.Empty);
        string prefsFile = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        // A snapshot of the file, so the last assert can show that Load writes nothing when it
        // starts a new game.
        string prefs = File.ReadAllText(prefsFile);
        // Set away from zero, so the expected 0 shows that Load resets Cooling.
        loadedPlayer.Cooling = 0.5f;
        SavedData.Load(slot, loadedPlayer, loadedLevel, loadedBuilding);

        // The values expected for a new game. The inventory is reset to a lone dagger.
        Assert.Equal(new[] { 100.0f, 1.0f, 20.0f, 0.0f, 300.0f }, new[] { loadedPlayer.Health, loadedPlayer.Satiety,
            loadedPlayer.Oxygen, loadedPlayer.Cooling, loadedLevel.dayTimer });
        Assert.Equal(new[] { "Dagger False 1" }, Held(loadedPlayer));
        Assert.Empty(loadedBuilding.floors);
        Assert.Equal(prefs, File.ReadAllText(prefsFile));
    }

    [Fact]
    public void SaveWithoutCoolingLoadsCoolingZero()
    {
        LayOutFullGame();
        SavedData.Save(0, "noon, day 3", player, level, building);
        string save = PlayerPrefs.GetString("Save0", string.Empty);
        // Removes only the Cooling element from the saved text.
        PlayerPrefs.SetString("Save0", save.Replace("<Cooling>0.2500</Cooling>", string.Empty));
        loadedPlayer.Cooling = 0.5f;
        SavedData.Load(0, loadedPlayer, loadedLevel, loadedBuilding);

        // Satiety still comes back as 0.6, so the rest of the record is still read.
        Assert.Equal((0.0f, 0.6f), (loadedPlayer.Cooling, loadedPlayer.Satiety));
    }

    [Fact]
    public void LoadSetsTheCountOfAStackAlreadyHeld()
    {
        LayOutFullGame();
        SavedData.Save(0, "noon, day 3", player, level, building);
        // The loaded player already holds a stack of 5 torches.
        loadedPlayer.inventory.SetPluralItemCount(Items.ItemType.Torch, 5);
        SavedData.Load(0, loadedPlayer, loadedLevel, loadedBuilding);

        // The existing stack stays first and takes the count 3 instead of a second stack being
        // added. The dagger and the single torch follow it.
        Assert.Equal(new[] { "Torch True 3", "Dagger False 1", "Torch False 1 42.5" }, Held(loadedPlayer));
    }

    /// <summary>
    /// The start's game in play, with a window, a door and a roof too, so that each kind of thing
    /// Save writes is there.
    /// </summary>
    private void LayOutFullGame()
    {
        // Window, door and roof are added on top of the start's layout.
        Program.LayOutGame(player, level, building);
        building.windows.Add(Program.Place("Buildings/Window", new Vector3(3.0f, 1.5f, 2.0f), new Vector3(0.0f, 180.0f, 0.0f)));
        building.doors.Add(Program.Place("Buildings/Door", new Vector3(5.0f, 0.0f, 2.0f), new Vector3(0.0f, 270.0f, 0.0f)));
        building.roofs.Add(Program.Place("Buildings/Roof", new Vector3(2.0f, 3.0f, 2.0f), new Vector3(10.0f, 0.0f, 0.0f)));
    }

    /// <summary>
    /// Formats each item as "type plural count", with the timer added for a torch. A bool prints as
    /// True or False.
    /// </summary>
    private static List<string> Held(PlayerController player)
    {
        return player.inventory.inventory.ConvertAll(item => item.type + " " + item.plural + " " + item.Count
            + (item is TorchInventoryItem torch ? " " + torch.torchTimer : string.Empty));
    }

    /// <summary>
    /// Takes Components, so both the Transform lists and the Garden list fit through IEnumerable's
    /// covariance. Each part becomes a pair of its position and its angles.
    /// </summary>
    private static List<(Vector3, Vector3)> Places(IEnumerable<Component> placed)
    {
        return placed.Select(part => (part.transform.position, part.transform.eulerAngles)).ToList();
    }
}
}
