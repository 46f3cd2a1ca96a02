/*
 * Sets the required Text component to the localized string for textId, filling in any parameters
 * once at start.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(Text))]
public class TextLocalizer : MonoBehaviour 
{
    public string textId        = "TEST";
    public string[] parameters;

	// Use this for initialization
	void Start () 
    {
        var text = GetComponent<Text>();
        text.text = Localizer.GetText(textId, parameters);
	}
}
