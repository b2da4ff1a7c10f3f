/*
 * Backs the custom game menu. It validates each settings field, keeps the accepted values in the
 * static customSettings, and loads, lists, deletes and shares saved levels through
 * SaveLoadManager. Each OnEndEdit handler parses its field, checks a range and writes one value
 * into customSettings, resetting or capping the field on bad input. Start copies the stored
 * settings back into the fields on later visits and then runs every handler, so the fields and
 * customSettings agree. List rows report load and delete targets by name through SetLoadingTarget
 * and SetDeleteTarget.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CustomGameManager : MonoBehaviour
{
    public CustomInputField gridSize;
    public CustomInputField bacteriaBonusPower;
    public CustomInputField startingPower;
    public CustomInputField dosagesPerTurn;
    public CustomInputField researchPerLevel;
    public CustomInputField clumpiness;
    public CustomInputField resilientSpawnChance;
    public CustomInputField minPower;
    public CustomInputField turnsToWin;
    public InputField levelCode;

    /// <summary>
    /// Because it is static it persists across scene loads: the first Start keeps the scene's
    /// default field text, and later ones restore customSettings.
    /// </summary>
    static bool firstLoad = true;

    //Once loaded once, this becomes defaults for the next time the user navigates to the menu
    public static CustomGameSettings customSettings;

    [System.Serializable]
    public struct CustomGameSettings
    {
        /// <summary>
        /// levelName is the key used to find saved levels for loading and deleting.
        /// </summary>
        public string levelName;
        
        public int gridSizeValue;
        public int bacteriaBonusPowerValue;
        public int startingPowerValue;
        public int dosagesPerTurnValue;
        public int turnsToWinValue;
        public int researchPerLevelValue;
        public int minPowerValue;
        public float clumpinessValue;
        public float resilientSpawnChanceValue;

        /// <summary>
        /// The parameter order differs from the field order, with turnsToWin before
        /// researchPerLevel. The default level below therefore reads grid 10, bonus 30, starting
        /// power 100, dosages 2, turns 10, research 10, minimum power 3, clumpiness 0.3 and
        /// resilient chance 0.3.
        /// </summary>
        public CustomGameSettings(string levelName, int gridSizeValue, int bacteriaBonusPowerValue, int startingPowerValue, int dosagesPerTurnValue, int turnsToWinValue, int researchPerLevelValue, int minPowerValue, float clumpinessValue, float resilientSpawnChanceValue)
        {
            this.levelName = levelName;
            this.gridSizeValue = gridSizeValue;
            this.bacteriaBonusPowerValue = bacteriaBonusPowerValue;
            this.startingPowerValue = startingPowerValue;
            this.dosagesPerTurnValue = dosagesPerTurnValue;
            this.turnsToWinValue = turnsToWinValue;
            this.researchPerLevelValue = researchPerLevelValue;
            this.minPowerValue = minPowerValue;
            this.clumpinessValue = clumpinessValue;
            this.resilientSpawnChanceValue = resilientSpawnChanceValue;
        }
    }

    /// <summary>
    /// Running every handler on the current text stores the in-range values and makes each
    /// out-of-range field reset or cap itself.
    /// </summary>
    private void UpdateSettingsUI()
    {
        OnEndEditGridSize(gridSize.Text);
        OnEndEditBacteriaBonusPower(bacteriaBonusPower.Text);
        OnEndEditStartingPower(startingPower.Text);
        OnEndEditDosagesPerTurn(dosagesPerTurn.Text);
        OnEndEditResearchPerLevel(researchPerLevel.Text);
        OnEndEditBacteriaClumpiness(clumpiness.Text);
        OnEndEditResilientSpawnChance(resilientSpawnChance.Text);
        OnEndEditMinimumBacteriaPower(minPower.Text);
        OnEndEditTurnsToWin(turnsToWin.Text);
    }

    /// <summary>
    /// Only the fields change here; customSettings is set by the caller or by the handlers.
    /// </summary>
    private void UpdateTextFields(CustomGameSettings settings)
    {
        gridSize.Text = settings.gridSizeValue.ToString();
        bacteriaBonusPower.Text = settings.bacteriaBonusPowerValue.ToString();
        startingPower.Text = settings.startingPowerValue.ToString();
        dosagesPerTurn.Text = settings.dosagesPerTurnValue.ToString();
        researchPerLevel.Text = settings.researchPerLevelValue.ToString();
        clumpiness.Text = settings.clumpinessValue.ToString();
        resilientSpawnChance.Text = settings.resilientSpawnChanceValue.ToString();
        minPower.Text = settings.minPowerValue.ToString();
        turnsToWin.Text = settings.turnsToWinValue.ToString();
    }

    void Start()
    {
        if(firstLoad)
        {
            firstLoad = false;
        }
        else
        {
            UpdateTextFields(customSettings);
        }

        // The fields are filled before this call, so the handlers read the restored values.
        UpdateSettingsUI();
    }

    public Transform customGamesParent;
    List<CustomGameSettings> customGames;

    public void LoadLevels()
    {
        // A null result seeds one default level named Challenge and loads again; an empty list is
        // not seeded.
        customGames = SaveLoadManager.Instance.LoadCustomGames();

        if (customGames == null)
        {
            SaveLoadManager.Instance.SaveLevel(new CustomGameSettings("Challenge", 10, 30, 100, 2, 10, 10, 3, 0.3f, 0.3f));
        }

        customGames = SaveLoadManager.Instance.LoadCustomGames();

        // Child 0 is the row template. Existing rows are reused and activated, extra rows are
        // cloned from it, and so the parent needs at least one child.
        for (int i = 0; i < customGames.Count; i++)
        {
            if (i >= customGamesParent.childCount)
            {
                GameObject newGameObject = Instantiate(customGamesParent.GetChild(0).gameObject, customGamesParent);
                newGameObject.GetComponentInChildren<TextMeshProUGUI>().text = customGames[i].levelName;
            }
            else
            {
                customGamesParent.GetChild(i).gameObject.SetActive(true);
                customGamesParent.GetChild(i).GetComponentInChildren<TextMeshProUGUI>().text = customGames[i].levelName;
            }
        }

        // Leftover rows are hidden: with three levels and five rows, rows 3 and 4 are deactivated.
        for (int i = customGames.Count; i < customGamesParent.childCount; i++)
        {
            customGamesParent.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Both targets hold level names set by list rows, and they stay null until a row is hovered or
    /// selected.
    /// </summary>
    string loadTarget;
    string deleteTarget;

    public void SetLoadingTarget(string levelName)
    {
        loadTarget = levelName;
    }

    public void SetDeleteTarget(string levelName)
    {
        deleteTarget = levelName;
    }

    string loadString;

    /// <summary>
    /// Stores the code text for LoadStringLevel; nothing is parsed until that runs.
    /// </summary>
    public void SetStringLoad(string loadString)
    {
        this.loadString = loadString;
    }

    public void LoadStringLevel()
    {
        // An empty code string only logs a message and leaves the fields and settings unchanged.
        if(string.IsNullOrEmpty(loadString))
        {
            Debug.Log("ERROR: Null string!");
            return;
        }

        // The parsed level is shown in the fields and stored as it is; range checks run only when
        // a field's edit ends.
        CustomGameSettings level = SaveLoadManager.Instance.ParseCustomGame("ParsedLevel", loadString);

        UpdateTextFields(level);

        customSettings = level;
    }

    public void DisplayCode()
    {
        // Writes the code string that SaveLoadManager builds from the current settings into
        // levelCode.
        levelCode.text = SaveLoadManager.Instance.GetCustomGameString(customSettings);
    }

    public void DeleteLevel()
    {
        // deleteTarget is the last row hovered, and the list is rebuilt afterwards so the deleted
        // row disappears.
        SaveLoadManager.Instance.DeleteLevel(deleteTarget);
        LoadLevels();
    }

    public void LoadLevelData()
    {
        // LoadLevels must have run so that customGames is set. With no matching name, Find yields
        // a default struct with a null name and all values zero, and that is shown and stored.
        CustomGameSettings level = customGames.Find(obj => obj.levelName.Equals(loadTarget));
        UpdateTextFields(level);

        customSettings = level;
    }

    /// <summary>
    /// Grid size must be 1 to 20. An input of "25" makes the field read "20", while "0", "-3" or
    /// "abc" restore its initial text; only an in-range value reaches customSettings.
    /// </summary>
    public void OnEndEditGridSize(string value)
    {
        int intValue = -1;

        try
        {
            if (int.TryParse(value, out intValue))
            {
                if (intValue <= 0)
                {
                    gridSize.InvalidInput();
                }
                else if(intValue > 20)
                {
                    gridSize.InvalidInput("20");
                }
                else
                {
                    customSettings.gridSizeValue = intValue;
                }
            }
            else
            {
                gridSize.InvalidInput();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            gridSize.InvalidInput();
        }
    }

    /// <summary>
    /// Bonus power accepts 0 to 500, so zero is allowed here unlike grid size, and values above 500
    /// cap the field at "500".
    /// </summary>
    public void OnEndEditBacteriaBonusPower(string value)
    {
        int intValue = -1;

        try
        {
            if (int.TryParse(value, out intValue))
            {
                if (intValue < 0)
                {
                    bacteriaBonusPower.InvalidInput();
                }
                else if (intValue > 500)
                {
                    bacteriaBonusPower.InvalidInput("500");
                }
                else
                {
                    customSettings.bacteriaBonusPowerValue = intValue;
                }
            }
            else
            {
                bacteriaBonusPower.InvalidInput();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            bacteriaBonusPower.InvalidInput();
        }
    }
    
    /// <summary>
    /// Starting power accepts 0 to 200, with the same reset and cap behaviour.
    /// </summary>
    public void OnEndEditStartingPower(string value)
    {
        int intValue = -1;

        try
        {
            if (int.TryParse(value, out intValue))
            {
                if (intValue < 0)
                {
                    startingPower.InvalidInput();
                }
                else if (intValue > 200)
                {
                    startingPower.InvalidInput("200");
                }
                else
                {
                    customSettings.startingPowerValue = intValue;
                }
            }
            else
            {
                startingPower.InvalidInput();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            startingPower.InvalidInput();
        }
    }
    
    /// <summary>
    /// Dosages per turn accept 0 to 1000.
    /// </summary>
    public void OnEndEditDosagesPerTurn(string value)
    {
        int intValue = -1;

        try
        {
            if (int.TryParse(value, out intValue))
            {
                if (intValue < 0)
                {
                    dosagesPerTurn.InvalidInput();
                }
                else if (intValue > 1000)
                {
                    dosagesPerTurn.InvalidInput("1000");
                }
                else
                {
                    customSettings.dosagesPerTurnValue = intValue;
                }
            }
            else
            {
                dosagesPerTurn.InvalidInput();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            dosagesPerTurn.InvalidInput();
        }
    }

    /// <summary>
    /// Research per level needs at least 1 and caps the field at 1000.
    /// </summary>
    public void OnEndEditResearchPerLevel(string value)
    {
        int intValue = -1;

        try
        {
            if (int.TryParse(value, out intValue))
            {
                if (intValue <= 0)
                {
                    researchPerLevel.InvalidInput();
                }
                else if (intValue > 1000)
                {
                    researchPerLevel.InvalidInput("1000");
                }
                else
                {
                    customSettings.researchPerLevelValue = intValue;
                }
            }
            else
            {
                researchPerLevel.InvalidInput();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            researchPerLevel.InvalidInput();
        }
    }

    /// <summary>
    /// Clumpiness is a fraction in [0, 1). An input of 0.99 is stored, while 1 or -0.1 restore the
    /// initial text, since the float handlers have no capped value.
    /// </summary>
    public void OnEndEditBacteriaClumpiness(string value)
    {
        float floatValue = -1f;

        try
        {
            // float.TryParse follows the current culture, so the decimal separator it expects
            // depends on system settings.
            if (float.TryParse(value, out floatValue))
            {
                if (floatValue < 0 || floatValue >= 1)
                {
                    clumpiness.InvalidInput();
                }
                else
                {
                    customSettings.clumpinessValue = floatValue;
                }
            }
            else
            {
                clumpiness.InvalidInput();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            clumpiness.InvalidInput();
        }
    }

    /// <summary>
    /// Resilient spawn chance uses the same [0, 1) range and reset-only handling as clumpiness.
    /// </summary>
    public void OnEndEditResilientSpawnChance(string value)
    {
        float floatValue = -1f;

        try
        {
            if (float.TryParse(value, out floatValue))
            {
                if (floatValue < 0 || floatValue >= 1)
                {
                    resilientSpawnChance.InvalidInput();
                }
                else
                {
                    customSettings.resilientSpawnChanceValue = floatValue;
                }
            }
            else
            {
                resilientSpawnChance.InvalidInput();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            resilientSpawnChance.InvalidInput();
        }
    }

    /// <summary>
    /// Minimum bacteria power accepts 1 to 10 and caps the field at "10".
    /// </summary>
    public void OnEndEditMinimumBacteriaPower(string value)
    {
        int intValue = -1;

        try
        {
            if (int.TryParse(value, out intValue))
            {
                if (intValue <= 0)
                {
                    minPower.InvalidInput();
                }
                else if (intValue > 10)
                {
                    minPower.InvalidInput("10");
                }
                else
                {
                    customSettings.minPowerValue = intValue;
                }
            }
            else
            {
                minPower.InvalidInput();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            minPower.InvalidInput();
        }
    }

    /// <summary>
    /// Turns to win accepts 1 to 1000 and caps the field at "1000".
    /// </summary>
    public void OnEndEditTurnsToWin(string value)
    {
        int intValue = -1;

        try
        {
            if (int.TryParse(value, out intValue))
            {
                if (intValue <= 0)
                {
                    turnsToWin.InvalidInput();
                }
                else if (intValue > 1000)
                {
                    turnsToWin.InvalidInput("1000");
                }
                else
                {
                    customSettings.turnsToWinValue = intValue;
                }
            }
            else
            {
                turnsToWin.InvalidInput();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            turnsToWin.InvalidInput();
        }
    }
}
