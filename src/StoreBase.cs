/*
 * Subclasses share an init flag, a pending-purchase flag with its product id, and the callback
 * that a later store event answers.
 */
using System;
using UnityEngine;

/// <summary>
/// Base for store handlers; subclasses implement initialization and purchasing through a result
/// callback.
/// </summary>
public abstract class StoreBase
{
	public bool isStoreInited;

	protected bool buying;

	protected string tempProductId;

	protected Action<PurchaseResultData> callback;

	public abstract void InitStore();

	public abstract void PurchaseItem(ProductEnum product, Action<PurchaseResultData> purchaseCallback);
}
