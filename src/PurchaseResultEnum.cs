using UnityEngine;

/// <summary>
/// How a store purchase ended; only PURCHASED grants the pack.
/// </summary>
public enum PurchaseResultEnum
{
	PURCHASED,
	FAILED,
	DEFERRED,
	CANCELLED,
}
