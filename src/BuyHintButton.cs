/*
 * Wires a store button to one of four hint packs. Awake hooks up the click, shows the pack's price
 * from IAPManager and its localized hint count, and a click calls the matching IAPManager purchase
 * method.
 */
using System;
using Pelnelin;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuyHintButton : MonoBehaviour {

	public Text priceTextMesh;
	public TextMeshProUGUI hintsTextMesh;

	/// <summary>
	/// Each value equals the number of hints in its pack, so the int cast in Awake supplies the
	/// count for the HINTS text.
	/// </summary>
	public enum Type {Hint2 = 2, Hint5 = 5, Hint12 = 12, Hint30 = 30}

	public Type type = Type.Hint2;

	
	
	private void Awake()
	{
		GetComponent<Button>().onClick.AddListener(OnButtonClicked);
		priceTextMesh.text = GetProductPrice();
		hintsTextMesh.text = Localizer.GetText("HINTS", (int)type + "");
	}

	private void OnButtonClicked()
	{
		switch (type)
		{
			case Type.Hint2: UnitySingleton<IAPManager>.Instance.BuyHint2("BuyDiamondsButton"); break;
			case Type.Hint5: UnitySingleton<IAPManager>.Instance.BuyHint5("BuyDiamondsButton"); break;
			case Type.Hint12: UnitySingleton<IAPManager>.Instance.BuyHint12("BuyDiamondsButton"); break;
			case Type.Hint30: UnitySingleton<IAPManager>.Instance.BuyHint30("BuyDiamondsButton"); break;
		}
	}

	private string GetProductPrice()
	{
		// Hint2 has no branch of its own and keeps this hint_2 default.
		var productId = "hint_2";
		if (type == Type.Hint5)
			productId = "hint_5";
		if (type == Type.Hint12)
			productId = "hint_12";
		if (type == Type.Hint30)
			productId = "hint_30";
		return UnitySingleton<IAPManager>.Instance.GetProductPrice(productId);
	}
}
