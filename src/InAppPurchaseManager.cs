using UnityEngine;
using EasyMobile;

/// <summary>
/// Buys the store's products through EasyMobile and tells the game when the store answers.
/// </summary>
public class InAppPurchaseManager : MonoBehaviour
{
	public static InAppPurchaseManager instance;

	/// <summary>
	/// Raised with the product id when the store answers, paid or not.
	/// </summary>
	public static event System.Action<bool, string> OnFinishedPurchase;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(this.gameObject);
	}

	void OnEnable()
	{
		InAppPurchasing.PurchaseCompleted += PurchaseCompleted;
		InAppPurchasing.PurchaseFailed += PurchaseFailed;
	}

	void OnDisable()
	{
		InAppPurchasing.PurchaseCompleted -= PurchaseCompleted;
		InAppPurchasing.PurchaseFailed -= PurchaseFailed;
	}

	void PurchaseCompleted(IAPProduct product)
	{
		OnFinishedPurchase?.Invoke(true, product.Id);
	}

	void PurchaseFailed(IAPProduct product)
	{
		OnFinishedPurchase?.Invoke(false, product.Id);
	}

	/// <summary>
	/// Null when the id is not in the store catalogue.
	/// </summary>
	public IAPProduct GetProductById(string id)
	{
		return InAppPurchasing.GetIAPProductById(id);
	}

	public void Purchase(string id)
	{
		InAppPurchasing.Purchase(GetProductById(id).Name);
	}
}
