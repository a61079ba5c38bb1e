// Stand-in for the app store's billing service: every purchase is answered unpaid (it fails); only a test's own call may set BillingStore.pays.
using System;
using UnityEngine;

public enum BillingResult { Paid, Failed, Cancelled }

public static class BillingStore
{
	/// <summary>Whether purchases are paid. Never set by the game or the start; only a test sets it.</summary>
	public static bool pays { get; set; }

	public static bool isInitialized { get; private set; }

	/// <summary>The store's answer to a purchase: product id and result.</summary>
	public static event Action<string, BillingResult> purchaseAnswered;

	public static void Init() {
		isInitialized = true;
		Debug.Log("[Store] billing ready");
	}

	public static void Purchase(string productId) {
		BillingResult result = isInitialized && pays ? BillingResult.Paid : BillingResult.Failed;
		Console.WriteLine("[Store] purchase " + productId + ": " + (result == BillingResult.Paid ? "paid" : "unpaid"));
		if (purchaseAnswered != null) purchaseAnswered(productId, result);
	}
}
