/*
 * Fills the attached TextMeshPro label once at start from two nested Language lookups.
 */
using UnityEngine;
using TMPro;
public class CopyText : MonoBehaviour
{
    private void Start()
    {
        GetComponent<TextMeshProUGUI>().text = Language.Get("HIGHLIGHT", "UI", Language.Get("COPY_WIN", "UI"));
    }
}
