// Stand-in for the EasyMobile store plug-in, a billing service that is not on these machines.
// Its products are the game's catalogue (Resources/IAPProducts), and it answers every purchase
// unpaid (PurchaseFailed) unless a test's own call approves it.
using System;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Purchasing;

namespace EasyMobile
{
	public class IAPProduct
	{
		public string Name { get; set; }
		public string Id { get; set; }
		public string Price { get; set; }
	}

	public static class InAppPurchasing
	{
		// Set only by the tests.
		internal static bool approved;

		static IAPProduct[] products;

		public static event Action<IAPProduct> PurchaseCompleted;
		public static event Action<IAPProduct> PurchaseFailed;

		static IAPProduct[] Products
		{
			get { return products ??= JsonSerializer.Deserialize<IAPProduct[]>(Resources.Load<TextAsset>("IAPProducts").text); }
		}

		public static IAPProduct GetIAPProductById(string id)
		{
			return Products.FirstOrDefault(p => p.Id == id);
		}

		public static ProductMetadata GetProductLocalizedData(string name)
		{
			return new ProductMetadata { localizedPriceString = Products.First(p => p.Name == name).Price };
		}

		public static void Purchase(string name)
		{
			IAPProduct product = Products.First(p => p.Name == name);
			(approved ? PurchaseCompleted : PurchaseFailed)?.Invoke(product);
		}
	}
}

namespace UnityEngine.Purchasing
{
	public class ProductMetadata
	{
		public string localizedPriceString;
	}
}
