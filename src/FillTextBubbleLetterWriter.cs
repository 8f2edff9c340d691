/*
 * Types a localized line into a UI Text one character at a time. Enabling subscribes to language
 * changes, loads the string for textToWriteKey, clears the label, and starts Type after
 * offsetTimeForTheFirstCharacter and then every timeBetweenCharacter seconds. Each Type call
 * appends the next character until the whole string is shown, then cancels itself. A language
 * change restarts typing from the first character with the new string, and disabling unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class FillTextBubbleLetterWriter: MonoBehaviour 
{
    public Text text;
    /// <summary>
    /// If this key is empty or the lookup returns null, textToWrite keeps its inspector value.
    /// </summary>
    public string textToWriteKey = "PRINCESS_CELESTIA_SIGN";
    public string textToWrite = "- Princess Celestia -";
    private int typingIndex;
    private string actualTextWrited;  
    public float offsetTimeForTheFirstCharacter = 0.2f;
    public float timeBetweenCharacter = 0.2f;

    public void OnEnable()
    {
        LanguageManager languageManager = LanguageManager.Instance;
        languageManager.OnChangeLanguage += OnChangeLanguage;
        // Called directly once, so the text is loaded without waiting for a change event.
        this.OnChangeLanguage(languageManager);

        if (text != null)
        {
            text.text = string.Empty;
            actualTextWrited = string.Empty;
        }
        
        typingIndex = 0;
        // The IsInvoking check stops a second repeating schedule from starting, which would type
        // characters twice as often.
        if (!this.IsInvoking("Type"))
            this.InvokeRepeating("Type", this.offsetTimeForTheFirstCharacter, this.timeBetweenCharacter);
    }

    private void OnDisable()
    {
        // Checked so that unsubscribing only touches a manager that already exists.
        if (LanguageManager.HasInstance)
        {
            LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }
    }

    private void OnChangeLanguage(LanguageManager languageManager)
    {
        if (!string.IsNullOrEmpty(textToWriteKey))
        {
            string value = LanguageManager.Instance.GetTextValue(textToWriteKey);

            if (value != null)
            {
                textToWrite = value;

                if (text != null)
                {
                    text.text = string.Empty;
                    actualTextWrited = string.Empty;
                }

                // Restarting from index zero matches the cleared label, so the new string is typed
                // from its start.
                typingIndex = 0;
                if (!this.IsInvoking("Type"))
                    this.InvokeRepeating("Type", this.offsetTimeForTheFirstCharacter, this.timeBetweenCharacter);
            }
        }
    }

    public void Type()
    {
        // Comparing lengths works because typingIndex and actualTextWrited are always reset
        // together; for example, "Hi" takes two calls to show and a third call to cancel.
        if (actualTextWrited.Length < textToWrite.Length)
        {
            actualTextWrited += textToWrite.Substring(typingIndex, 1);
            text.text = actualTextWrited;
            typingIndex++;
        }
        else
        {
            this.CancelInvoke("Type");
        }
    }
}
