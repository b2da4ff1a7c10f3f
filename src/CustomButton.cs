/*
 * Animates a menu button through idle, hover and pressed states, and can require a one-second hold
 * before it fires. Start takes colors from ColorManager and finds child 0's Image as the fill bar,
 * plus a Text child and, optionally, a HoldToConfirm child. It also clones the fill into an
 * invisible hit area. The pointer handlers only set the hovered and pressed flags, and Update
 * eases scale, fill width and color toward the current state each frame while GameManager reports
 * focus.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.Events;

public class CustomButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    bool hovered = false;
    bool pressed = false;
    Image colorFill;
    Image img;
    Vector2 size;

    Transform raycastTarget;
    Color hoverColor;
    TextMeshProUGUI text;

    public bool holdToConfirm = false;
    float holdTimer;
    Image confirmImage;

    public string hoverColorString;

    public AK.Wwise.Event pressSound;

    Vector3 initialScale;

    public UnityEvent onEnter;
    public UnityEvent onExit;
    public UnityEvent onHold;

    void Start()
    {
        img = GetComponent<Image>();
        img.color = ColorManager.Instance.GetColor("ButtonBG");

        colorFill = transform.GetChild(0).GetComponent<Image>();

        if(string.IsNullOrEmpty(hoverColorString))
            hoverColor = ColorManager.Instance.GetColor("Button Hover");
        else
            hoverColor = ColorManager.Instance.GetColor(hoverColorString);

        // The transparent clone, sized to the button, serves as an extra raycast target; Update
        // keeps it at zero scale except while pressed.
        raycastTarget = Instantiate(colorFill.gameObject, transform).transform;
        raycastTarget.localPosition = Vector3.zero;
        raycastTarget.localScale = Vector3.one;
        raycastTarget.GetComponent<Image>().enabled = true;

        if(holdToConfirm)
            confirmImage = transform.Find("HoldToConfirm").GetComponent<Image>();

        size = GetComponent<RectTransform>().sizeDelta;
        initialScale = transform.localScale;

        raycastTarget.GetComponent<RectTransform>().sizeDelta = size;
        raycastTarget.GetComponent<Image>().color = Color.clear;

        text = transform.Find("Text").GetComponent<TextMeshProUGUI>();

        text.color = ColorManager.Instance.GetColor("ButtonText");

        // The button must carry a Mask component, which Start switches off.
        GetComponent<Mask>().enabled = false;
    }

    private void OnEnable()
    {
        // Both flags are cleared on enable, so the button comes back idle even if it was disabled
        // while hovered or pressed.
        hovered = false;
        pressed = false;
    }

    void Update()
    {
        if (!GameManager.Instance.inFocus)
            return;
        
        if(pressed)
        {
            // Each Lerp uses Time.deltaTime times a rate, so values ease toward their targets
            // rather than arriving after a fixed time.
            transform.localScale = Vector3.Lerp(transform.localScale, initialScale * 0.75f, Time.deltaTime * 45f);
            colorFill.rectTransform.sizeDelta = Vector2.Lerp(colorFill.rectTransform.sizeDelta, size, Time.deltaTime * 5f);
            colorFill.color = Color.Lerp(colorFill.color, hoverColor, Time.deltaTime * 5f);
            // Dividing by the current scale keeps the hit area at 1.25 times the original size. At
            // scale 0.75 it gets 1.25 / 0.75, about 1.67, which renders as 1.25.
            raycastTarget.localScale = new Vector3(initialScale.x / transform.localScale.x, initialScale.y / transform.localScale.y) * 1.25f;

            if (holdToConfirm)
            {
                // holdTimer counts seconds, so over one second of holding the fill image runs from
                // empty to full and its child makes one full clockwise turn.
                holdTimer += Time.deltaTime;
                confirmImage.fillAmount = holdTimer;
                confirmImage.transform.GetChild(0).localEulerAngles = new Vector3(0f, 0f, -holdTimer * 360f);

                // Past one second, onHold fires once, the button drops to idle, and the timer and
                // dial reset.
                if(holdTimer > 1f)
                {
                    holdTimer = 0f;
                    onHold.Invoke();
                    pressed = false;
                    hovered = false;
                    confirmImage.fillAmount = holdTimer;
                    confirmImage.transform.GetChild(0).localEulerAngles = Vector3.zero;
                }
            }
        }
        else if(hovered)
        {
            colorFill.rectTransform.sizeDelta = Vector2.Lerp(colorFill.rectTransform.sizeDelta, size, Time.deltaTime * 5f);
            transform.localScale = Vector3.Lerp(transform.localScale, initialScale * 1.25f, Time.deltaTime * 15f);
            colorFill.color = Color.Lerp(colorFill.color, hoverColor, Time.deltaTime * 5f);
            raycastTarget.localScale = Vector3.zero;
        }
        else
        {
            // In the idle state the fill collapses to zero width and fades out.
            colorFill.rectTransform.sizeDelta = Vector2.Lerp(colorFill.rectTransform.sizeDelta, new Vector2(0, size.y), Time.deltaTime * 15f);
            transform.localScale = Vector3.Lerp(transform.localScale, initialScale, Time.deltaTime * 15f);
            colorFill.color = Color.Lerp(colorFill.color, Color.clear, Time.deltaTime * 5f);
            raycastTarget.localScale = Vector3.zero;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Moving to the last sibling draws the button above its neighbours while it grows.
        transform.SetAsLastSibling();

        if(SoundEffectManager.instance != null)
            SoundEffectManager.instance.PlayButtonHover();
        
        onEnter.Invoke();
        hovered = true;
        // Entering with the left mouse button already down counts as a press.
        if (Input.GetMouseButton(0))
            pressed = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        onExit.Invoke();
        hovered = false;
        pressed = false;

        if (holdToConfirm)
        {
            holdTimer = 0f;
            confirmImage.fillAmount = holdTimer;
            confirmImage.transform.GetChild(0).localEulerAngles = Vector3.zero;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (pressSound != null && SoundEffectManager.instance)
            pressSound.Post(SoundEffectManager.instance.gameObject);

        onExit.Invoke();
        pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing before one second cancels the hold and resets the dial.
        pressed = false;

        if (holdToConfirm)
        {
            holdTimer = 0f;
            confirmImage.fillAmount = holdTimer;
            confirmImage.transform.GetChild(0).localEulerAngles = Vector3.zero;
        }
    }
}
