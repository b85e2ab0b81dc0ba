// Stands in for the Tapjoy SDK (offerwall): balance 0, placements fail with "no content", spending more than the balance fails.
using UnityEngine;

namespace TapjoyUnity
{
	public class TJPlacement
	{
		public delegate void OnRequestSuccessHandler(TJPlacement placement);
		public delegate void OnRequestFailureHandler(TJPlacement placement, string error);
		public delegate void OnContentReadyHandler(TJPlacement placement);
		public delegate void OnContentShowHandler(TJPlacement placement);
		public delegate void OnContentDismissHandler(TJPlacement placement);

		public static event OnRequestSuccessHandler OnRequestSuccess;
		public static event OnRequestFailureHandler OnRequestFailure;
		public static event OnContentReadyHandler OnContentReady;
		public static event OnContentShowHandler OnContentShow;
		public static event OnContentDismissHandler OnContentDismiss;

		public static TJPlacement CreatePlacement(string placementName)
		{
			return new TJPlacement();
		}

		public void RequestContent()
		{
			Player.Invoke(() => { if (OnRequestFailure != null) OnRequestFailure(this, "no content"); });
		}

		/// <summary>
		/// Does nothing, so no content appears and OnContentShow and OnContentDismiss never fire,
		/// whereas the Tapjoy SDK shows the placement and raises them.
		/// </summary>
		public void ShowContent()
		{
		}
	}

	public static class Tapjoy
	{
		public delegate void OnEarnedCurrencyHandler(string currencyName, int amount);
		public delegate void OnGetCurrencyBalanceResponseHandler(string currencyName, int balance);
		public delegate void OnGetCurrencyBalanceResponseFailureHandler(string error);
		public delegate void OnSpendCurrencyResponseHandler(string currencyName, int balance);
		public delegate void OnSpendCurrencyResponseFailureHandler(string error);

		/// <summary>
		/// Never raised in this stub.
		/// </summary>
		public static event OnEarnedCurrencyHandler OnEarnedCurrency;
		public static event OnGetCurrencyBalanceResponseHandler OnGetCurrencyBalanceResponse;
		public static event OnGetCurrencyBalanceResponseFailureHandler OnGetCurrencyBalanceResponseFailure;
		public static event OnSpendCurrencyResponseHandler OnSpendCurrencyResponse;
		public static event OnSpendCurrencyResponseFailureHandler OnSpendCurrencyResponseFailure;

		const int balance = 0;

		public static void GetCurrencyBalance()
		{
			Player.Invoke(() => { if (OnGetCurrencyBalanceResponse != null) OnGetCurrencyBalanceResponse("coin", balance); });
		}

		public static void SpendCurrency(int amount)
		{
			Player.Invoke(() =>
			{
				if (amount > balance)
				{
					if (OnSpendCurrencyResponseFailure != null) OnSpendCurrencyResponseFailure("not enough balance");
				}
				else if (OnSpendCurrencyResponse != null)
					OnSpendCurrencyResponse("coin", balance - amount);
			});
		}
	}
}
