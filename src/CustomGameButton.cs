/*
 * Drives one row of the saved custom level list. Hovering slides in the row's trash button and
 * makes its name the manager's delete target. Releasing a press selects the row: it sets the
 * manager's load target, enables the load button and deselects every sibling. While selected, the
 * row ignores pointer events and Update leaves its look frozen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
public class CustomGameButton : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    bool hovered = false;
    bool pressed = false;
    public bool selected = false;

    [SerializeField]
    Button loadLevelButton;

    RectTransform deleteButton;

    Image backing;

    Color initialColor;

    TextMeshProUGUI levelName;

    public CustomGameManager manager;

    void Start()
    {
        backing = GetComponent<Image>();
        levelName = transform.Find("LevelName").GetComponent<TextMeshProUGUI>();
        deleteButton = transform.Find("TrashButton").GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        // Even sibling indices get the first alternating color and odd ones the second, and this
        // is rechecked each time the row is enabled.
        initialColor = transform.GetSiblingIndex() % 2 == 0 ? ColorManager.Instance.GetColor("AlternatingLeaderboard1") : ColorManager.Instance.GetColor("AlternatingLeaderboard2");
    }

    void Update()
    {
        if (selected)
            return;

        if (pressed)
        {
            backing.color = Color.white;
        }
        else if (hovered)
        {
            backing.color = Color.Lerp(backing.color, ColorManager.Instance.GetColor("Button Hover"), Time.deltaTime * 10f);
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one * 1.1f, Time.deltaTime * 30f);
            // The inverse scale keeps the level name at its normal size while the row grows to
            // 1.1.
            levelName.transform.localScale = new Vector3(1f / transform.localScale.x, 1f / transform.localScale.y);
            // The trash button eases to x -50 on hover and back to x 110 otherwise.
            deleteButton.anchoredPosition = Vector2.Lerp(deleteButton.anchoredPosition, new Vector2(-50f, 0f), Time.deltaTime * 20f);
        }
        else
        {
            backing.color = Color.Lerp(backing.color, initialColor, Time.deltaTime * 5f);
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * 10f);
            levelName.transform.localScale = new Vector3(1f / transform.localScale.x, 1f / transform.localScale.y);
            deleteButton.anchoredPosition = Vector2.Lerp(deleteButton.anchoredPosition, new Vector2(110f, 0f), Time.deltaTime * 5f);
        }

        // The name fades back to black, which undoes the white set on selection once the row is
        // deselected.
        levelName.color = Color.Lerp(levelName.color, Color.black, Time.deltaTime * 10f);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (selected)
            return;

        hovered = true;
        // The delete target follows the last row hovered, not the selected one.
        manager.SetDeleteTarget(levelName.text);
        deleteButton.GetComponent<Button>().interactable = true;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (selected)
            return;

        hovered = false;
        pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (selected)
            return;

        hovered = false;
        pressed = false;

        // These colors stay in place because Update returns early while the row is selected.
        backing.color = ColorManager.Instance.GetColor("MainMenuBG");
        levelName.color = Color.white;
        loadLevelButton.interactable = true;
        loadLevelButton.GetComponent<CustomButton>().enabled = true;

        manager.SetLoadingTarget(levelName.text);
        selected = true;

        // Every sibling under the same parent must carry a CustomGameButton, or GetComponent
        // returns null here.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            if (transform.GetSiblingIndex() != i)
                transform.parent.GetChild(i).GetComponent<CustomGameButton>().selected = false;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (selected)
            return;

        hovered = false;
        pressed = false;
        deleteButton.GetComponent<Button>().interactable = false;
    }
}
