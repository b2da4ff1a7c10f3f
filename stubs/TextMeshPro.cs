// Stand-in for TextMesh Pro's UI text (TMPro.TextMeshProUGUI).
namespace TMPro
{
    /// <summary>
    /// A plain field here; in TextMesh Pro, setting text redraws it.
    /// </summary>
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
