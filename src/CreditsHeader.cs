/*
 * Places two star markers beside a credits heading. After waiting three frames it reads the text's
 * preferred width and sets each star 75 units beyond either edge, keeping each star's own y.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreditsHeader : MonoBehaviour
{
    RectTransform star1;
    RectTransform star2;

    IEnumerator Start()
    {
        yield return null;
        yield return null;
        yield return null;

        star1 = transform.Find("Star1").GetComponent<RectTransform>();
        star2 = transform.Find("Star2").GetComponent<RectTransform>();

        Text t = GetComponent<Text>();

        // With the text at x 0 and a width of 200, Star1 lands at -175 and Star2 at 175.
        star1.anchoredPosition = new Vector2(t.rectTransform.anchoredPosition.x - t.preferredWidth / 2f - 75f, star1.anchoredPosition.y);
        star2.anchoredPosition = new Vector2(t.rectTransform.anchoredPosition.x + t.preferredWidth / 2f + 75f, star2.anchoredPosition.y);
    }
}
