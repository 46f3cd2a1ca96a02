/*
 * Shows one diamond pack's store price and size on a UI button, and starts that pack's purchase
 * through IAPManager when the button is clicked. The single type field decides the product id, the
 * number shown and which purchase method runs.
 */
using UnityEngine;
using UnityEngine.UI;

using Pelnelin;

public class BuyDiamondsButton : MonoBehaviour
{
    /// <summary>
    /// Each member's numeric value is the diamond count shown on the button, so Diamond750 displays
    /// "750".
    /// </summary>
    public enum Type
    {
        Diamond100 = 100,
        Diamond300 = 300,
        Diamond750 = 750,
        Diamond1500 = 1500
    }

    public Text priceText;
    public Text diamondsNumberText;

    public Type type = Type.Diamond100;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnButtonClicked);

        // Both labels are filled only once in Awake, so changing type afterwards does not refresh
        // them.
        priceText.text = GetProductPrice();
        diamondsNumberText.text = ((int)type) + "";
    }

    void OnButtonClicked()
    {
        switch (type)
        {
            case Type.Diamond100:
                IAPManager.Instance.Buy100Diamonds("BuyDiamondsButton");
                break;

            case Type.Diamond300:
                IAPManager.Instance.Buy300Diamonds("BuyDiamondsButton");
                break;

            case Type.Diamond750:
                IAPManager.Instance.Buy750Diamonds("BuyDiamondsButton");
                break;

            case Type.Diamond1500:
                IAPManager.Instance.Buy1500Diamonds("BuyDiamondsButton");
                break;
        }
    }

    string GetProductPrice()
    {
        // The id starts as the 100 pack, and each later check replaces it only for its own type.
        string productId = "diamonds_100";

        if (type == Type.Diamond300)
            productId = "diamonds_300";
        if (type == Type.Diamond750)
            productId = "diamonds_750";
        if (type == Type.Diamond1500)
            productId = "diamonds_1500";

        return IAPManager.Instance.GetProductPrice(productId);
    }

    
}
