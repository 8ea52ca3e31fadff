/// <summary>
/// Receives purchase results from PELDERIXInAppPurchases.
/// </summary>
public interface IGSSInAppPurchases {

	void PurchaseSuccessful (string sku);

	void PurchaseFailed (string sku);
}
