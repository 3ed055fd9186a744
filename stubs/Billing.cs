// A stand-in of the app store's billing, not a store: every purchase answers unpaid unless a
// test's own call has marked that product paid.
using System;
using System.Collections.Generic;

public static class Billing
{
	static HashSet<string> paid = new HashSet<string>();

	/// <summary>For tests only: the store will answer paid for this product.</summary>
	public static void MarkPaid(string productId) { paid.Add(productId); }

	/// <summary>Answers (paid, productId).</summary>
	public static void Purchase(string productId, Action<bool, string> completed)
	{
		completed(paid.Contains(productId), productId);
	}

	/// <summary>Hands back each product bought before.</summary>
	public static void RestorePurchases(Action<string> restored)
	{
		foreach (string productId in paid) restored(productId);
	}
}
