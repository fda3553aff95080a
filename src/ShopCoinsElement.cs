/*
 * Shows one purchasable coin pack: Awake looks up the product for theElementId and keeps its
 * localized price data, and OnEnable fills the price, the amount text and an optional offer badge.
 * Clicks on the purchase button go to InAppPurchaseManager.Purchase with the same id. The handler
 * is added on enable and removed on disable, so enabling the element again does not stack
 * listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using EasyMobile;

public class ShopCoinsElement : MonoBehaviour
{
	[Header("UI Offer Elements")]
	public GameObject offerBand;
	public GameObject offerAlert;
	public Text offerAlertLabel;

	[Header("UI Product Elements")]
	public Text productAmount;
	public Text productPrice;
	public Button btnPurchase;

	public string theElementId = string.Empty;

	/// <summary>
	/// Filled once in Awake and read in OnEnable; Unity runs Awake before the first OnEnable, so
	/// the price is always ready.
	/// </summary>
	ProductMetadata p;

	void Awake()
	{
		IAPProduct prod = InAppPurchaseManager.instance.GetProductById(theElementId);
		p = EasyMobile.InAppPurchasing.GetProductLocalizedData(prod.Name);
	}

	void OnEnable()
	{
		productPrice.text = p.localizedPriceString;

		btnPurchase.onClick.AddListener(PurchaseProduct);

		// The badge is reset first, so an element whose id is no longer a stored offer loses a
		// badge shown earlier.
		offerAlertLabel.text = string.Empty;
		offerBand.SetActive(false);
		offerAlert.SetActive(false);

		// The four checks run in order and the first match wins; an id matching none of the stored
		// offer ids keeps the badge hidden.
		if (theElementId == SerializationManager.ReadFileString("ScPopular", string.Empty))
		{
			offerAlertLabel.text = "Popular";
			offerBand.SetActive(true);
			offerAlert.SetActive(true);
		}
		else if (theElementId == SerializationManager.ReadFileString("ScBestOffer", string.Empty))
		{
			offerAlertLabel.text = SentencesReader.instance.Translation(198, -1);
			offerBand.SetActive(true);
			offerAlert.SetActive(true);
		}
		else if (theElementId == SerializationManager.ReadFileString("HcPopular", string.Empty))
		{
			offerAlertLabel.text = "Popular";
			offerBand.SetActive(true);
			offerAlert.SetActive(true);
		}
		else if (theElementId == SerializationManager.ReadFileString("HcBestOffer", string.Empty))
		{
			offerAlertLabel.text = SentencesReader.instance.Translation(198, -1);
			offerBand.SetActive(true);
			offerAlert.SetActive(true);
		}

		// These are display amounts only; the granted amounts live in
		// ShopCoinsManager.PurchasedFinished, so both tables must change together. An id not
		// listed keeps the prefab's text.
		switch (theElementId)
		{
			case "softcoins_0": productAmount.text = "5,000"; break;
			case "softcoins_1": productAmount.text = "10,000"; break;
			case "softcoins_2": productAmount.text = "25,000"; break;
			case "softcoins_3": productAmount.text = "50,000"; break;
			case "softcoins_4": productAmount.text = "150,000"; break;
			case "softcoins_5": productAmount.text = "500,000"; break;
			case "hardcoins_0": productAmount.text = "5"; break;
			case "hardcoins_1": productAmount.text = "10"; break;
			case "hardcoins_2": productAmount.text = "25"; break;
			case "hardcoins_3": productAmount.text = "50"; break;
			case "hardcoins_4": productAmount.text = "150"; break;
			case "hardcoins_5": productAmount.text = "500"; break;
		}
	}

	private void OnDisable()
	{
		btnPurchase.onClick.RemoveListener(PurchaseProduct);
	}

	void PurchaseProduct()
	{
		InAppPurchaseManager.instance.Purchase(theElementId);
	}
}
