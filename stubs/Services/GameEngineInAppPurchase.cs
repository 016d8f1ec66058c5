// Stand-in for the app store's billing service: there is no store here, so every purchase ends unpaid.
using System;
using UnityEngine;

public class GameEngineInAppPurchase : MonoBehaviour
{
	public static event Action<string> productPurchasedEvent;

	/// <summary>
	/// Index 0 is the pro upgrade.
	/// </summary>
	private static readonly string[] productIds = { "pro" };
	private int[] purchaseCounts = new int[productIds.Length];

	public bool ShouldShowInApps()
	{
		return true;
	}

	public int GetProductPurchaseCount(int index, string productId)
	{
		return purchaseCounts[index];
	}

	public int GetProductIndex(string productId)
	{
		return Array.IndexOf(productIds, productId);
	}

	public void PurchaseProduct(int index)
	{
		Debug.Log("Store: " + productIds[index] + " was not paid, nothing purchased");
	}

	public void RestorePurchases()
	{
		Debug.Log("Store: no purchases to restore");
	}

	/// <summary>
	/// Stand-in only, for tests: records a paid purchase and raises productPurchasedEvent as the store would.
	/// </summary>
	public void RecordPurchaseForTest(int index)
	{
		purchaseCounts[index]++;
		if (productPurchasedEvent != null)
		{
			productPurchasedEvent(productIds[index]);
		}
	}
}
