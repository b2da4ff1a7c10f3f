/*
 * Scrolls a credits roll and then returns to the main menu. FormatCredits stacks entries downward
 * from startY. One second after Start, Update moves the container up at speed units per second
 * until the last entry's world y reaches zero, and two seconds later LoadingScreen loads the main
 * menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreditsManager : MonoBehaviour
{
    [System.Serializable]
    public struct CreditObject
    {
        public enum CreditType
        {
            Header,
            Entry,
            Space,
            Image
        }

        public float spacing;
        public CreditType type;
        public RectTransform RectTransform;
    }

    public List<CreditObject> Credits;
    float currentY;
    public float speed = 100f;
    public float startY = -320f;

    bool start = false;
    RectTransform lastObject;

    public RectTransform rectTransform;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        start = true;
        // Credits must hold at least one entry, because its last RectTransform marks the end of
        // the roll.
        lastObject = Credits[Credits.Count - 1].RectTransform;
    }

    void Update()
    {
        if (!start)
            return;

        rectTransform.anchoredPosition = new Vector2(0, rectTransform.anchoredPosition.y + Time.deltaTime * speed);

        // World position is checked here, not the anchored one, and start is cleared first so
        // EndCredits is started only once.
        if(lastObject.position.y >= 0f)
        {
            start = false;
            StartCoroutine(EndCredits());
        }
    }

    public void FormatCredits()
    {
        if (Credits == null || Credits.Count == 0)
            return;

        currentY = startY;

        // Negative spacing is ignored, and Space entries move the cursor without being placed.
        // With startY -320 and spacings 0, 50 and 30, the entries sit at -320, -370 and -400.
        for (int i = 0; i < Credits.Count; i++)
        {
            if(Credits[i].spacing >= 0f)
                currentY -= Credits[i].spacing;

            if (Credits[i].type == CreditObject.CreditType.Space)
                continue;

            if (Credits[i].RectTransform)
                Credits[i].RectTransform.anchoredPosition = new Vector2(0, currentY);
        }
    }

    IEnumerator EndCredits()
    {
        yield return new WaitForSeconds(2f);
        ReturnToMainMenu();
    }

    public void ReturnToMainMenu()
    {
        LoadingScreen.Instance.LoadMainMenu();
    }
}
