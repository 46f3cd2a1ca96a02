/*
 * Grants free hints. Setup shows a localized message with the count, adds the hints to the stored
 * total and saves; the popup removes itself five seconds after Start runs.
 */
using Pelnelin;
using System.Collections;
using TMPro;
using UnityEngine;

public class FreeHintPopup : MonoBehaviour
{
    public TextMeshProUGUI hintText;

    public void Setup(int numberOfHints)
    {
        hintText.text = Localizer.GetText("FREE_HINT", numberOfHints + string.Empty);
        TornevelData.NumberOfHints += numberOfHints;
        DalDataManager.Save();
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(5.0f);
        GetComponent<Popup>().Remove();
    }
}
