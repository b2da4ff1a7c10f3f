/*
 * Tests the custom-game menu, saved levels, level codes, custom buttons, credits and colours by
 * driving scenes with Example.Do command strings and then reading components found by slash path.
 * The constructor gives each test its own temporary persistentDataPath, and Dispose deletes it, so
 * levels saved in one test never show up in another. Console output goes into log so tests can
 * look for logged text, such as the Wwise stub's posted-event lines.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using CustomGameSettings = CustomGameManager.CustomGameSettings;

// One class, so that the tests, which share the scripts' static state, run one at a time.
public class GameTests : IDisposable
{
    /// <summary>
    /// The order here is the order of FieldTexts, so the nine-value expected arrays in the load
    /// tests must follow it.
    /// </summary>
    static readonly string[] Fields = { "GridSize", "BacteriaBonusPower", "StartingPower", "DosagesPerTurn", "TurnsToWin", "ResearchPerLevel", "MinPower", "Clumpiness", "ResilientSpawnChance" };
    /// <summary>
    /// Collects everything written to the console during one test.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // A random folder name per test keeps saved-level files apart.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Console.SetOut(log);
        // The flag is static, so a test that ends with the mouse held down would otherwise carry
        // it into the next test.
        Host.mouseDown = false;
    }

    public void Dispose()
    {
        // The folder may never have been created if nothing was saved, so the delete is guarded.
        if (Directory.Exists(Application.persistentDataPath))
            Directory.Delete(Application.persistentDataPath, true);
    }

    /// <summary>
    /// Paths such as Canvas/Settings/GridSize go to Example.Find unchanged.
    /// </summary>
    static T Get<T>(string path) => Example.Find(path).GetComponent<T>();
    static string Field(string name) => Get<InputField>("Canvas/Settings/" + name).text;
    static string[] FieldTexts() => Fields.Select(Field).ToArray();

    [Fact]
    public void EditingAFieldStoresAValidValueAndFlashesAnInvalidOne()
    {
        Example.Do("open CustomGame");
        Example.Do("type Canvas/Settings/GridSize 12");
        Example.Do("type Canvas/Settings/Clumpiness 0.25");
        Assert.Equal(12, CustomGameManager.customSettings.gridSizeValue);
        Assert.Equal(0.25f, CustomGameManager.customSettings.clumpinessValue);

        // MinPower rejects 0, so its image turns almost green-free, and it is back to full green
        // after 400 frames.
        Example.Do("type Canvas/Settings/MinPower 0");
        Assert.True(Get<Image>("Canvas/Settings/MinPower").color.g < 0.1f);
        Example.Do("frames 400");
        Assert.True(Get<Image>("Canvas/Settings/MinPower").color.g > 0.99f);
    }

    [Fact]
    public void FieldLimitsShowTheMaximumOrGoBackToTheSceneDefault()
    {
        Example.Do("open CustomGame");
        Example.Do("type Canvas/Settings/GridSize 25");
        Example.Do("type Canvas/Settings/MinPower 0");
        Example.Do("type Canvas/Settings/Clumpiness 1");
        Example.Do("type Canvas/Settings/TurnsToWin many");
        // Each expected text is what the field shows after the entry above it, e.g. typing 25 into
        // GridSize leaves 20.
        Assert.Equal(new[] { "20", "2", "0.5", "20" }, new[] { Field("GridSize"), Field("MinPower"), Field("Clumpiness"), Field("TurnsToWin") });
    }

    [Fact]
    public void SettingsCarryOverWhenTheMenuIsOpenedAgain()
    {
        Example.Do("open CustomGame");
        Example.Do("type Canvas/Settings/GridSize 15");
        // customSettings is static, so the typed value survives leaving the scene and is written
        // back into the field on return.
        Example.Do("open Credits");
        Example.Do("open CustomGame");
        Assert.Equal("15", Field("GridSize"));
        Assert.Equal(15, CustomGameManager.customSettings.gridSizeValue);
    }

    [Fact]
    public void SavedLevelsAreListedPickedAndLoadedIntoTheFields()
    {
        Example.Do("open CustomGame");
        // The list is opened once before saving and again after, so the second click must pick up
        // the newly saved level.
        Example.Do("click Canvas/Levels");
        SaveLoadManager.Instance.SaveLevel(new CustomGameSettings("Second", 5, 0, 0, 0, 1, 1, 1, 0f, 0f));
        Example.Do("click Canvas/Levels");
        Example.Do("frames 60");
        Assert.Equal("Challenge", Get<TextMeshProUGUI>("Canvas/LevelList/0/LevelName").text);
        Assert.Equal("Second", Get<TextMeshProUGUI>("Canvas/LevelList/1/LevelName").text);
        // Neighbouring rows get different background colours.
        Assert.NotEqual(Get<Image>("Canvas/LevelList/0").color, Get<Image>("Canvas/LevelList/1").color);
        // Load stays disabled until a row is clicked.
        Assert.False(Get<Button>("Canvas/Load").interactable);

        Example.Do("enter Canvas/LevelList/0");
        Example.Do("frames 30");
        // Hovering a row slides its trash button left, past -45 after 30 frames.
        Assert.True(Get<RectTransform>("Canvas/LevelList/0/TrashButton").anchoredPosition.x < -45f);
        Example.Do("click Canvas/LevelList/0");
        Assert.True(Get<Button>("Canvas/Load").interactable);
        Example.Do("click Canvas/Load");
        Assert.Equal(new[] { "10", "30", "100", "2", "10", "10", "3", "0.3", "0.3" }, FieldTexts());
    }

    [Fact]
    public void ASavedLevelIsReplacedByNameAndSurvivesARestart()
    {
        SaveLoadManager.Instance.SaveLevel(new CustomGameSettings("Mine", 5, 1, 2, 3, 4, 5, 6, 0.1f, 0.2f));
        SaveLoadManager.Instance.SaveLevel(new CustomGameSettings("Mine", 6, 1, 2, 3, 4, 5, 6, 0.1f, 0.2f));
        // A new SaveLoadManager reads the files back as after a restart; saving twice under one
        // name leaves a single entry holding the later values.
        CustomGameSettings level = Assert.Single(new SaveLoadManager().LoadCustomGames());
        Assert.Equal(new CustomGameSettings("Mine", 6, 1, 2, 3, 4, 5, 6, 0.1f, 0.2f), level);
    }

    [Fact]
    public void TheTrashButtonDeletesTheHoveredLevel()
    {
        Example.Do("open CustomGame");
        Example.Do("click Canvas/Levels");
        Example.Do("enter Canvas/LevelList/0");
        Example.Do("click Canvas/LevelList/0/TrashButton");
        // In a fresh data folder, deleting row 0 hides the row and leaves no saved level at all.
        Assert.False(Example.Find("Canvas/LevelList/0").gameObject.activeSelf);
        Assert.Empty(SaveLoadManager.Instance.LoadCustomGames());
    }

    [Fact]
    public void ALevelCodeShownCanBeLoadedBackAndAnEmptyOneIsRefused()
    {
        Example.Do("open CustomGame");
        Example.Do("type Canvas/Settings/GridSize 12");
        string[] shown = FieldTexts();
        Example.Do("click Canvas/ShowCode");
        string code = Get<InputField>("Canvas/LevelCode").text;
        // The code lists the values separated by commas, grid size first.
        Assert.StartsWith("12,", code);

        Example.Do("type Canvas/Settings/GridSize 7");
        Example.Do("type Canvas/Settings/Clumpiness 0.9");
        // Changing fields first proves that loading the code restores all nine of them.
        Example.Do("type Canvas/LevelCode " + code);
        Example.Do("click Canvas/LoadCode");
        Assert.Equal(shown, FieldTexts());

        // The trailing space leaves the code field empty, which LoadCode refuses with a logged
        // error.
        Example.Do("type Canvas/LevelCode ");
        Example.Do("click Canvas/LoadCode");
        Assert.Contains("ERROR: Null string!", log.ToString());
    }

    [Fact]
    public void TheCopyHintNamesTheCopyKeys()
    {
        Example.Do("open CustomGame");
        Assert.Equal("Highlight the code and press Ctrl+C to copy", Get<TextMeshProUGUI>("Canvas/LevelCode/CopyHint").text);
    }

    [Fact]
    public void ACustomButtonGrowsOnHoverShrinksOnPressAndRestsOutOfFocus()
    {
        Example.Do("open CustomGame");
        // The button's background and label colours come from ColorManager.
        Assert.Equal(ColorManager.Instance.GetColor("ButtonBG"), Get<Image>("Canvas/ShowCode").color);
        Assert.Equal(ColorManager.Instance.GetColor("ButtonText"), Get<TextMeshProUGUI>("Canvas/ShowCode/Text").color);

        Example.Do("enter Canvas/ShowCode");
        Example.Do("frames 60");
        // Hovering scales the button to 1.25 and widens its fill past 190.
        Assert.Equal(1.25f, Example.Find("Canvas/ShowCode").localScale.x, 2);
        Assert.True(Get<RectTransform>("Canvas/ShowCode/Fill").sizeDelta.x > 190f);
        Example.Do("down Canvas/ShowCode");
        Example.Do("frames 60");
        Assert.Equal(0.75f, Example.Find("Canvas/ShowCode").localScale.x, 2);
        Assert.Contains("Wwise: Play_ButtonHover", log.ToString());
        Assert.Contains("Wwise: Play_ButtonPress", log.ToString());

        // With focus lost, releasing the mouse leaves the button at its pressed 0.75 scale.
        Example.Do("focus off");
        Example.Do("up Canvas/ShowCode");
        Example.Do("frames 60");
        Assert.Equal(0.75f, Example.Find("Canvas/ShowCode").localScale.x, 2);
    }

    [Fact]
    public void TheCreditsScrollAndReturnToTheMainMenu()
    {
        Example.Do("open Credits");
        Example.Do("frames 3");
        Assert.Equal(-110f, Get<RectTransform>("Canvas/Credits/Content/Header/Star1").anchoredPosition.x);
        Assert.Equal(110f, Get<RectTransform>("Canvas/Credits/Content/Header/Star2").anchoredPosition.x);
        Assert.Equal(-770f, Get<RectTransform>("Canvas/Credits/Content/Logo").anchoredPosition.y);

        // After 603 frames the content has scrolled up past 500 but the scene is still Credits,
        // and it changes to MainMenu by frame 703.
        Example.Do("frames 600");
        Assert.Equal("Credits", Host.scene);
        Assert.True(Get<RectTransform>("Canvas/Credits/Content").anchoredPosition.y > 500f);
        Example.Do("frames 100");
        Assert.Equal("MainMenu", Host.scene);
    }

    [Fact]
    public void HoldingTheBackButtonForASecondReturnsToTheMainMenu()
    {
        Example.Do("open Credits");
        Example.Do("down Canvas/Back");
        // The hold time lies between 50 and 65 frames: 50 is not enough, 65 is.
        Example.Do("frames 50");
        Assert.Equal("Credits", Host.scene);
        Example.Do("frames 15");
        Assert.Equal("MainMenu", Host.scene);
    }

    [Fact]
    public void AnUnknownColourIsMagentaAndLogged()
    {
        Assert.Equal(new Color(0.15f, 0.2f, 0.3f), ColorManager.Instance.GetColor("ButtonBG"));
        // An unknown name yields magenta and a logged error instead of throwing.
        Assert.Equal(Color.magenta, ColorManager.Instance.GetColor("Nope"));
        Assert.Contains("Error accessing color: Nope", log.ToString());
    }
}
