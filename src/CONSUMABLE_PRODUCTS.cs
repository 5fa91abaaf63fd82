/*
# Description: This script contains global enums meant to identify certian elements in the game environment
*/


public enum CONSUMABLE_PRODUCTS{
	/// <summary>
	/// Three purchasable support tiers, which line up with the three badge levels set by
	/// SetCurrentBadge.
	/// </summary>
	ThwartSupport_1,
	ThwartSupport_2,
	ThwartSupport_3,
}
