/*
 * Lets a UI button buy the consumable chosen in the inspector through Purchaser.
 */
using UnityEngine;

public class PurchaserHelper : MonoBehaviour {

	public Purchaser ps;
	public CONSUMABLE_PRODUCTS id;
	
	public void ShowYourSupport() {
		ps.BuyConsumableID (id);
	}
}
