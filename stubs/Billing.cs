// Stand-in for the store's billing: every purchase answers unpaid. Only a test's own call may set
// it paid (paid is internal, seen by the tests alone).
using UnityEngine;

public static class Billing {
	internal static bool paid;

	public static bool Purchase(string productId){
		Debug.Log ("Billing: " + productId + (paid ? " paid" : " unpaid"));
		return paid;
	}
}
