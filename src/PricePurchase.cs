/*
 * Replaces the label with the stored price for keyStore when the loaded purchase data has one;
 * otherwise the label keeps its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PricePurchase : MonoBehaviour {

	public Text price;
	public string keyStore;

	// Use this for initialization
	void Start () {
		PurchaseData data = FileData.LoadFile<PurchaseData> (DataManager.PURCHASE_DATA);
		if (data.prices != null && data.prices.ContainsKey (keyStore)) {
			price.text = data.prices [keyStore];
		}
	}
}
