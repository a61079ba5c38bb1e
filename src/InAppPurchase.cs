using UnityEngine;

/// <summary>
/// Base of Shop: asks the store for a product and hands its answer to SuccessInApp, FailInApp or CancelInApp.
/// </summary>
public class InAppPurchase : MonoBehaviour {

	// a purchase is under way
	[HideInInspector]
	public bool isBillingWait;
	// the store's answer to the current purchase has been handled
	[HideInInspector]
	public bool isEventCheck;

	protected void InitInApp() {
		BillingStore.Init();
	}

	protected void AddBillingHandler() {
		// removed first, so a handler is never added twice
		BillingStore.purchaseAnswered -= PurchaseAnswered;
		BillingStore.purchaseAnswered += PurchaseAnswered;
	}

	protected void RemoveBillingHandler() {
		BillingStore.purchaseAnswered -= PurchaseAnswered;
	}

	protected void PurchaseProduct(string productId) {
		BillingStore.Purchase(productId);
	}

	// the store answers; only the first answer to a purchase counts
	private void PurchaseAnswered(string productId, BillingResult result) {
		if (isEventCheck)
			return;
		isEventCheck = true;
		Debug.Log("PurchaseAnswered - " + productId + " : " + result);

		switch (result) {
		case BillingResult.Paid:
			SuccessInApp();
			break;
		case BillingResult.Cancelled:
			CancelInApp();
			break;
		default:
			FailInApp();
			break;
		}
	}

	protected virtual void SuccessInApp() {
	}

	protected virtual void FailInApp() {
	}

	protected virtual void CancelInApp() {
	}
}
