/*
 * Stores custom levels in CustomGames.txt under the persistent data folder, one level a line: its
 * name, a tab, then its code. The code is nine comma-separated numbers written and read with
 * invariant culture, so decimals always use a dot. Saving and deleting read the whole file, change
 * the list and rewrite all of it. Saving therefore replaces any level with the same name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using CustomGameSettings = CustomGameManager.CustomGameSettings;

public class SaveLoadManager
{
    static SaveLoadManager instance;

    public static SaveLoadManager Instance
    {
        get
        {
            if (instance == null)
                instance = new SaveLoadManager();

            return instance;
        }
    }

    //Each line of the file holds a level's name and its code, separated by a tab
    string FilePath => Path.Combine(Application.persistentDataPath, "CustomGames.txt");

    public List<CustomGameSettings> LoadCustomGames()
    {
        // With no file yet the result is null rather than an empty list; SaveLevel and DeleteLevel
        // turn that into an empty list.
        if (!File.Exists(FilePath))
            return null;

        List<CustomGameSettings> levels = new List<CustomGameSettings>();

        foreach (string line in File.ReadAllLines(FilePath))
        {
            // The name is what comes before the tab and the code what comes after. For example
            // "Big\t12,50,50,3,20,5,2,0.5,0.1" gives the name Big and a code starting with 12.
            string[] parts = line.Split('\t');
            levels.Add(ParseCustomGame(parts[0], parts[1]));
        }

        return levels;
    }

    public void SaveLevel(CustomGameSettings settings)
    {
        List<CustomGameSettings> levels = LoadCustomGames() ?? new List<CustomGameSettings>();
        levels.RemoveAll(level => level.levelName == settings.levelName);
        levels.Add(settings);
        WriteLevels(levels);
    }

    public void DeleteLevel(string levelName)
    {
        List<CustomGameSettings> levels = LoadCustomGames() ?? new List<CustomGameSettings>();
        levels.RemoveAll(level => level.levelName == levelName);
        WriteLevels(levels);
    }

    void WriteLevels(List<CustomGameSettings> levels)
    {
        // WriteAllLines does not create a missing folder, so it is made first. The file is then
        // replaced as a whole.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(FilePath, levels.ConvertAll(level => level.levelName + "\t" + GetCustomGameString(level)));
    }

    //The nine values in the order of CustomGameSettings' constructor
    public string GetCustomGameString(CustomGameSettings s)
    {
        // With the CustomGame scene's starting values this gives "8,50,50,3,20,5,2,0.5,0.1".
        return FormattableString.Invariant($"{s.gridSizeValue},{s.bacteriaBonusPowerValue},{s.startingPowerValue},{s.dosagesPerTurnValue},{s.turnsToWinValue},{s.researchPerLevelValue},{s.minPowerValue},{s.clumpinessValue},{s.resilientSpawnChanceValue}");
    }

    public CustomGameSettings ParseCustomGame(string levelName, string code)
    {
        string[] v = code.Split(',');

        // The first seven values are parsed as whole numbers and the last two as invariant floats.
        // A value that is not a number, or fewer than nine values, throws.
        return new CustomGameSettings(levelName, int.Parse(v[0]), int.Parse(v[1]), int.Parse(v[2]), int.Parse(v[3]), int.Parse(v[4]), int.Parse(v[5]), int.Parse(v[6]),
            float.Parse(v[7], CultureInfo.InvariantCulture), float.Parse(v[8], CultureInfo.InvariantCulture));
    }
}
