// Stand-in for the app store's billing, which can't be reached here: every purchase answers
// unpaid. Only a test may set isPaid; no start, command or setting can.
using UnityEngine;

public static class Store
{
	internal static bool isPaid;

	public static bool Buy(string product)
	{
		Debug.Log("Store: " + product + (isPaid ? " paid" : " unpaid"));
		return isPaid;
	}
}
