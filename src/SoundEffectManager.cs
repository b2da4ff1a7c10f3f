/*
 * Keeps one SoundEffectManager, destroying any later copy's object in OnEnable, and posts its
 * hover Wwise event on its own object when asked.
 */
using UnityEngine;

public class SoundEffectManager : MonoBehaviour
{
    public static SoundEffectManager instance { get; private set; }

    public AK.Wwise.Event buttonHover;

    private void OnEnable()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(this.gameObject);
    }

    public void PlayButtonHover()
    {
        buttonHover.Post(gameObject);
    }
}
