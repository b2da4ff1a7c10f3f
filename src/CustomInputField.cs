/*
 * Wraps an InputField that flashes red on rejected input, fades back to white, and restores or
 * caps its text. Text reads or writes the field's text, running Start first if it has not yet run
 * so other scripts can use it early. Start records the text it finds as the value InvalidInput
 * restores.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class CustomInputField : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    Image img;

    public string Text
    {
        get
        {
            if (input == null)
                Start();

            return input.text;

        }

        set
        {
            if (input == null)
                Start();

            input.text = value;
        }
    }

    InputField input;
    string initialValue;
    bool hovered = false;

    // Start is called before the first frame update
    void Start()
    {
        img = GetComponent<Image>();

        input = GetComponent<InputField>();
        initialValue = input.text;
    }

    // Update is called once per frame
    void Update()
    {
        img.color = Color.Lerp(img.color, Color.white, Time.deltaTime);
    }

    /// <summary>
    /// An empty override restores the recorded initial text; any other string replaces the text, as
    /// "20" does for grid size.
    /// </summary>
    public void InvalidInput(string overrideValue = "")
    {
        img.color = Color.red;

        if (overrideValue == string.Empty)
            input.text = initialValue;
        else
            input.text = overrideValue;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        hovered = true;
        // Moving the parent to last sibling draws it above its neighbours.
        transform.parent.SetAsLastSibling();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        hovered = false;
    }
}
