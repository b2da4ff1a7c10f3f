/*
 * Provides one scene-wide palette that maps names to colors set in the Inspector. Instance returns
 * the live copy, or spawns one from a Resources prefab if none exists. GetColor builds its
 * name-to-color map on first use and then answers every lookup from that map.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorManager : MonoBehaviour
{
    [System.Serializable]
    public struct ColorInfo
    {
        public string name;
        public Color color;
    }

    static ColorManager instance;

    public ColorInfo[] colorInfo;

    Dictionary<string, Color> colorMap;

    /// <summary>
    /// The first enabled copy becomes the shared instance, and any later copy destroys its whole
    /// GameObject.
    /// </summary>
    private void OnEnable()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(this.gameObject);
    }

    public static ColorManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = Instantiate(Resources.Load<GameObject>("ColorManager"));
                instance = go.GetComponent<ColorManager>();
            }

            return instance;
        }
    }

    public Color GetColor(string colorID)
    {
        // The map is built once from colorInfo, and two entries with the same name make Add throw.
        if (colorMap == null)
        {
            colorMap = new Dictionary<string, Color>();

            for (int i = 0; i < colorInfo.Length; i++)
            {
                colorMap.Add(colorInfo[i].name, colorInfo[i].color);
            }
        }

        try
        {
            return colorMap[colorID];
        }
        catch(System.Exception e)
        {
            // An unknown ID logs two errors and returns magenta instead of throwing.
            Debug.LogError("Error accessing color: " + colorID);
            Debug.LogError(e.Message);
            return Color.magenta;
        }
    }
}
