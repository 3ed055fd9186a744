// A stand-in of the app store's billing, not a store: every purchase answers unpaid unless a
// test's own call has marked that product paid. It logs each request and its answer.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Billing
{
	static HashSet<string> paid = new HashSet<string>();

	/// <summary>For tests only: the store will answer paid for this product.</summary>
	public static void MarkPaid(string productId) { paid.Add(productId); }

	/// <summary>Answers (paid, productId).</summary>
	public static void Purchase(string productId, Action<bool, string> completed)
	{
		Debug.Log("Store: " + productId + (paid.Contains(productId) ? " paid" : " not paid"));
		completed(paid.Contains(productId), productId);
	}

	/// <summary>Hands back each product bought before.</summary>
	public static void RestorePurchases(Action<string> restored)
	{
		foreach (string productId in paid)
		{
			Debug.Log("Store: restored " + productId);
			restored(productId);
		}
	}
}
