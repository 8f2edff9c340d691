/*
 * At Start, cuts the Text component's string on the same object to MaxSizeText characters and adds
 * "..."; with a limit of 10, a 14-character string keeps its first 10 characters.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextWrapper : MonoBehaviour
{
    private Text text;

    public int MaxSizeText = 10;
    // Use this for initialization
    void Start()
    {
        text = GetComponent<Text>();

        if (text == null)
        {
            Debug.LogWarning("[TextWrapper] Trying to wrap a text but no Text component found");
            return;
        }

        if (text.text.Length > MaxSizeText)
        {
            text.text = text.text.Substring(0, MaxSizeText) + "...";
        }
    }
}
