/*
 * Stores seven callbacks given through Setup and relays each platform message to its callback:
 * string handlers pass their message on, while the purchase-closed and product-request-failed
 * handlers fire parameterless callbacks. Setup must run before any message arrives, and a callback
 * left null is skipped.
 */
using UnityEngine;
using System;

public class PrironorCallbackListener : MonoBehaviour {
	private Action<String> _onProductRequestSuccessful;		// when product list load successful.
	private Action _onProductRequestFailed;					// when product list load failed.
	private Action<String> _onPurchaseSucceed;				// when purchase successful.
	private Action<String> _onPurchaseFailed;				// when purchase failed.
	private Action<String> _onRestoreSucceed;				// when restore successful.
	private Action<String> _onRestoreFailed;				// when restore failed.
	private Action _onPurchaseClosed;					// when purchase window closed.

	/// <summary>
	/// Replaces all seven callbacks in one call; calling it again overwrites earlier ones, and
	/// passing null turns that event off.
	/// </summary>
	public void Setup(Action<String> onProductRequestSuccessful,
					Action onProductRequestFailed,
					Action<String> onPurchaseSucceed,
					Action<String> onPurchaseFailed,
					Action<String> onRestoreSucceed,
					Action<String> onRestoreFailed,
					Action onPurchaseClosed)
	{
		_onProductRequestSuccessful = onProductRequestSuccessful;
		_onProductRequestFailed = onProductRequestFailed;
		_onPurchaseSucceed = onPurchaseSucceed;
		_onPurchaseFailed = onPurchaseFailed;
		_onRestoreSucceed = onRestoreSucceed;
		_onRestoreFailed = onRestoreFailed;
		_onPurchaseClosed = onPurchaseClosed;
	}

	/// <summary>
	/// The message is dropped because the closed callback takes no argument.
	/// </summary>
	private void PurchaseClosed(String message)
	{
		FireEmptyEvent(_onPurchaseClosed);
	}

	private void ProductRequestSuccessful(String message)
	{
		FireEventWithMessage(_onProductRequestSuccessful, message);
	}

	/// <summary>
	/// Unlike the other handlers this takes no message, so only a parameterless callback can be
	/// raised.
	/// </summary>
	private void IOSPurchaseProvider_ProductRequestFailed()
	{
		FireEmptyEvent(_onProductRequestFailed);
	}

	private void PurchaseSuccess(String message)
	{
		FireEventWithMessage(_onPurchaseSucceed, message);
	}

	private void PurchaseFail(String message)
	{
		FireEventWithMessage(_onPurchaseFailed, message);
	}

	private void RestoreSuccess(String message)
	{
		FireEventWithMessage(_onRestoreSucceed, message);
	}

	private void RestoreFailed(String message)
	{
		FireEventWithMessage(_onRestoreFailed, message);
	}

	/// <summary>
	/// A null handler is skipped, so any event may be left without a listener.
	/// </summary>
	private void FireEventWithMessage(Action<String> handler, string message)
	{
		Action<String> copy = handler;
		if (copy != null) copy(message);
	}

	private void FireEmptyEvent(Action handler)
	{
		Action copy = handler;
		if (copy != null) copy();
	}

}
