/*
 * Reads Language.json from the streaming assets folder on the first call only. It then returns the
 * text for a category and key, with args filled into its format placeholders.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class Language
{
    //Category -> key -> text, read from Language.json beside the build
    static Dictionary<string, Dictionary<string, string>> texts;

    public static string Get(string key, string category, params object[] args)
    {
        if (texts == null)
            texts = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Language.json")));

        return string.Format(texts[category][key], args);
    }
}
