/*
 * Wraps the Tapjoy offerwall and virtual currency calls and reports results through callbacks.
 * Init creates the offerwall placement, subscribes to placement events and asks for the balance;
 * ShowOfferwall then requests content, which is shown as soon as it is ready. Currency events are
 * subscribed only while the component is enabled, and every balance response updates Balance and
 * invokes the balance callback. Spend keeps a single pending callback that receives the spent
 * amount on success or -1 on failure.
 */
using UnityEngine;
using TapjoyUnity;
using SoldeFen;

public class TapjoyHandler : MonoBehaviour
{
	const bool DEBUG = false;

	public static TapjoyHandler Instance { get; private set; }
	public int Balance { get; private set; }
	public delegate void OnBalanceChangedHander(int balance);
	/// <summary>
	/// Set by Init, which replaces any earlier callback; it is invoked on every balance or spend
	/// response.
	/// </summary>
	event OnBalanceChangedHander onBalanceChangedHander;

	public delegate void OnSpendHandler(int amount);
	/// <summary>
	/// One-shot: it is cleared after it reports a spend success or failure.
	/// </summary>
	event OnSpendHandler onSpendHandler;

	TJPlacement placement;
	int spendAmount;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Must run before ShowOfferwall, since the placement is created here; the balance request
	/// answers through HandleGetCurrencyBalanceResponse.
	/// </summary>
	public void Init(OnBalanceChangedHander callback)
	{
		placement = TJPlacement.CreatePlacement("Main_offerwall");

		TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
		TJPlacement.OnContentReady += HandlePlacementContentReady;
		TJPlacement.OnContentShow += HandlePlacementContentShow;
		TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
		onBalanceChangedHander = callback;
		Tapjoy.GetCurrencyBalance();
	}

	public void ShowOfferwall()
	{
		// Starts the chain: request success or failure, then content ready, which shows it, then
		// show and dismiss.
		placement.RequestContent();	
	}

	private void HandlePlacementRequestSuccess(TJPlacement placement)
	{
		ShowMessage("Tapjoy Offerwall", "HandlePlacementRequestSuccess");


		// Each path that ends waiting for the offerwall hides the loading indicator on
		// FreeChargerPopup.
		FreeChargerPopup.Instance.rtmLoading.gameObject.SetActive(false);
	}

	private void HandlePlacementRequestFailure(TJPlacement placement, string error)
	{
		ShowMessage("Tapjoy Offerwall", error);
		FreeChargerPopup.Instance.rtmLoading.gameObject.SetActive(false);
	}

	private void HandlePlacementContentReady(TJPlacement placement)
	{
		// Shows the placement stored by Init, not the one passed in.
		this.placement.ShowContent();
		ShowMessage("Tapjoy Offerwall", "HandlePlacementContentReady");
	}

	private void HandlePlacementContentShow(TJPlacement placement)
	{
		ShowMessage("Tapjoy Offerwall", "HandlePlacementContentShow");
		FreeChargerPopup.Instance.rtmLoading.gameObject.SetActive(false);
	}

	private void HandlePlacementContentDismiss(TJPlacement placement)
	{
		ShowMessage("Tapjoy Offerwall", "HandlePlacementContentDismiss");
		FreeChargerPopup.Instance.rtmLoading.gameObject.SetActive(false);
		// The balance is requested again after the offerwall closes, so currency earned in it
		// reaches the callback.
		Tapjoy.GetCurrencyBalance();
	}





	/// <summary>
	/// Tapjoy currency responses arriving while this component is disabled reach none of these
	/// handlers.
	/// </summary>
	void OnEnable()
	{
		Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;
		Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
		Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
		Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
	}

	void OnDisable()
	{
		Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;
		Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
		Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;
		Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;
	}

	private void HandleEarnedCurrency(string currencyName, int amount)
	{
		ShowMessage("Tapjoy Offerwall", "HandleEarnedCurrency : " + amount.ToString());
		// Instead of adding amount locally, the total is fetched again and delivered through the
		// balance handler.
		Tapjoy.GetCurrencyBalance();
	}

	private void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);
		ShowMessage("Tapjoy Offerwall", "HandleGetCurrencyBalanceResponse : " + balance.ToString ());
		Balance = balance;

		if (onBalanceChangedHander != null)
		{
			onBalanceChangedHander(balance);
		}

	}

	private void HandleGetCurrencyBalanceResponseFailure(string error)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
		ShowMessage("Tapjoy Offerwall", error);
	}

	private void HandleSpendCurrencyResponse(string currencyName, int balance)
	{
		// Reports the amount asked for in Spend, not a value from the response; Balance takes the
		// new total from Tapjoy.
		ShowMessage("Tapjoy Offerwall", "HandleSpendCurrencyResponse : " + spendAmount.ToString ());
		Debug.Log("C#: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);
		Balance = balance;

		if (onSpendHandler != null)
		{
			onSpendHandler(spendAmount);
			onSpendHandler = null;
		}

		if (onBalanceChangedHander != null)
		{
			onBalanceChangedHander(balance);
		}
	}

	private void HandleSpendCurrencyResponseFailure(string error)
	{
		Debug.Log("C#: HandleSpendCurrencyResponseFailure: " + error);
		ShowMessage("Tapjoy Offerwall", error);

		if (onSpendHandler != null)
		{
			// -1 tells the spend callback that the spend did not succeed.
			onSpendHandler(-1);
			onSpendHandler = null;
		}
	}

	/// <summary>
	/// Only one spend can be pending: a new call replaces the earlier callback and amount before
	/// any response arrives.
	/// </summary>
	public void Spend(int amount, OnSpendHandler callback)
	{
		onSpendHandler = callback;
		spendAmount = amount;
		Tapjoy.SpendCurrency(amount);
    }

	/// <summary>
	/// The body is empty, so all offerwall status messages passed here are discarded.
	/// </summary>
	void ShowMessage(string title, string message)
	{
	}
}
