/*
 * Sets the required TextMeshPro text to the localized string once at start, then passes that
 * string to any OnTextLocalized subscribers.
 */
using System;
using TMPro;
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(TextMeshProUGUI))]
public class TextMeshUILocalizer : MonoBehaviour 
{
    public string textId        = "TEST";
    public string[] parameters;

    public event Action<string> OnTextLocalized;

	// Use this for initialization
	void Start () 
    {
        var text = GetComponent<TextMeshProUGUI>();
        var localizedText = Localizer.GetText(textId, parameters);
        text.text = localizedText;
        // Subscribers must register before Start runs, or they won't get the text.
        if (OnTextLocalized != null)
            OnTextLocalized(localizedText);
	}
}
