// Stand-in of the Unibill store plug-in: a store that answers unpaid; only a test's CompletePurchaseForTest completes a purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UnibillState { SUCCESS }

public class PurchasableItem
{
	public PurchasableItem(string id) { Id = id; }
	public string Id { get; private set; }
}

public static class Unibiller
{
	private static readonly Dictionary<string, int> purchases = new Dictionary<string, int>();
	private static UnibillHost host;

	static Unibiller() { Engine.Resetting += purchases.Clear; }

	private static UnibillHost Host
	{
		get
		{
			if (host == null)
			{
				var go = new GameObject("Unibill");
				UnityEngine.Object.DontDestroyOnLoad(go);
				host = go.AddComponent<UnibillHost>();
			}
			return host;
		}
	}

	public static event Action<UnibillState> onBillerReady { add { Host.billerReady += value; } remove { Host.billerReady -= value; } }
	public static event Action<bool> onTransactionsRestored { add { Host.restored += value; } remove { Host.restored -= value; } }
	public static event Action<PurchasableItem> onPurchaseComplete { add { Host.complete += value; } remove { Host.complete -= value; } }
	public static event Action<PurchasableItem> onPurchaseCancelled { add { Host.cancelled += value; } remove { Host.cancelled -= value; } }
	public static event Action<PurchasableItem> onPurchaseFailed { add { Host.failed += value; } remove { Host.failed -= value; } }
	public static event Action<PurchasableItem> onPurchaseRefunded { add { Host.refunded += value; } remove { Host.refunded -= value; } }

	public static void Initialise()
	{
		Engine.Print("Unibill Initialise");
		Host.Later(() => Host.billerReady?.Invoke(UnibillState.SUCCESS));
	}

	public static void restoreTransactions()
	{
		Engine.Print("Unibill restoreTransactions");
		Host.Later(() => Host.restored?.Invoke(true));
	}

	public static int GetPurchaseCount(string itemId)
	{
		int count;
		return purchases.TryGetValue(itemId, out count) ? count : 0;
	}

	public static void initiatePurchase(string itemId)
	{
		Engine.Print("Unibill initiatePurchase " + itemId);
		var item = new PurchasableItem(itemId);
		// Unlike the real plug-in, no store is contacted here: the failure is queued and raised
		// from the host object's next Update, so handlers added to onPurchaseFailed before then
		// still receive it.
		Host.Later(() =>
		{
			Engine.Print("Unibill purchase failed, not paid: " + itemId);
			Host.failed?.Invoke(item);
		});
	}

	public static void CompletePurchaseForTest(string itemId)
	{
		Engine.Print("Unibill purchase complete " + itemId);
		purchases[itemId] = GetPurchaseCount(itemId) + 1;
		Host.complete?.Invoke(new PurchasableItem(itemId));
	}
}

internal class UnibillHost : MonoBehaviour
{
	internal Action<UnibillState> billerReady;
	internal Action<bool> restored;
	internal Action<PurchasableItem> complete, cancelled, failed, refunded;
	private readonly List<Action> pending = new List<Action>();

	internal void Later(Action action)
	{
		pending.Add(action);
	}

	internal void Update()
	{
		var due = pending.ToArray();
		pending.Clear();
		foreach (var action in due)
			action();
	}
}
