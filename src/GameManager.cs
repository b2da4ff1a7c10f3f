/*
 * Keeps one GameManager and records whether the application has focus. A later copy destroys its
 * whole object in OnEnable.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    public bool inFocus = true;

    private void OnEnable()
    {
        if (Instance == null)
            Instance = this;
        else
            Destroy(this.gameObject);
    }

    private void OnApplicationFocus(bool focus)
    {
        inFocus = focus;
    }
}
