/*
 * Connects the game to Unity IAP and turns store purchases into in-game rewards. Awake registers
 * every product id and starts asynchronous initialization; OnInitialized stores the controller and
 * extensions and grants bikinis that already have receipts. Buy starts a purchase, and the store
 * later calls ProcessPurchase, which maps the product id onto AppData changes and analytics
 * tracking. Restore repeats the receipt-based grant through the Apple restore flow. A single
 * pending callback, set by Buy, runs after the next processed purchase.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace SoldeFen
{
	public class InAppPurchaseManager : MonoBehaviour, IStoreListener
	{
		/// <summary>
		/// Set in Awake, so the most recently awakened instance is the one other code reaches.
		/// </summary>
		public static InAppPurchaseManager Instance { get; private set; }

		/// <summary>
		/// Both stay null until OnInitialized runs; IsInitialized requires both, and every store
		/// call checks it first.
		/// </summary>
		IStoreController controller = null;
		IExtensionProvider extensions;

		/// <summary>
		/// Only one pending callback exists: each Buy overwrites it, and ProcessPurchase runs it
		/// once and then clears it.
		/// </summary>
		System.Action OnPurchase;

		void Awake()
		{
			Instance = this;
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			// Shop ids are registered first; empty entries are skipped and any id containing
			// "bikini" is made non-consumable.
			for( int i = 0; i < ShopPanel.Item.Length; i ++ )
			{
				if( ShopPanel.Item[i].Length == 0 )
					continue;

				builder.AddProduct(ShopPanel.Item[i], ShopPanel.Item[i].Contains("bikini") ? ProductType.NonConsumable : ProductType.Consumable);
			}
			// Registers the per-girl ids with a two-digit index, e.g. i = 7 gives
			// "intothelove_bikini07".
			for( int i = 0; i < 30; i ++ )
				builder.AddProduct(string.Format("intothelove_bikini{0:00}", i), ProductType.NonConsumable);

			builder.AddProduct("intothelove_coin_1999", ProductType.Consumable);
			builder.AddProduct("intothelove_coin_2640", ProductType.Consumable);
			builder.AddProduct("intothelove_coin_999", ProductType.Consumable);
			builder.AddProduct("intothelove_bikini_gem_99", ProductType.NonConsumable);
			builder.AddProduct("intothelove_coin_200_gem_1", ProductType.NonConsumable);

			// Initialization is asynchronous; the result arrives later through OnInitialized or
			// OnInitializeFailed.
			UnityPurchasing.Initialize(this, builder);            
		}

        public bool IsInitialized()
        {
            return controller != null && extensions != null;
        }

		/// <summary>
		/// Returns an empty string both before initialization and for an id the store does not
		/// know.
		/// </summary>
		public string GetProductPrice(string id)
		{
			if( IsInitialized() == false )
				return string.Empty;

			var product = controller.products.WithID(id);
			if( product == null )
				return string.Empty;

			return product.metadata.localizedPriceString;
		}

		public void Restore()
		{
			if (IsInitialized())
			{	
				// On success, restored receipts are read the same way OnInitialized reads them; a
				// false result changes nothing.
				extensions.GetExtension<IAppleExtensions>().RestoreTransactions((bool result) =>
				{
					if (result)
					{
						if (controller.products.WithID("intothelove_bikini").hasReceipt || controller.products.WithID("intothelove_bikini_gem_99").hasReceipt)
						{
							AppData.SetBikiniAll();
							AppData.Premium = true;

							AppData.EventBikiniTime = 0;
						}
						else
						{
							// With no full-set receipt, each girl index whose bikini id has a
							// receipt is unlocked separately, e.g. a receipt on
							// "intothelove_bikini03" calls SetGirlClear(3, 2).
							for( int i = 0; i < 30; i ++ )
							{
								if( controller.products.WithID(string.Format("{0}{1:00}", "intothelove_bikini", i)).hasReceipt )
									AppData.SetGirlClear(i, 2);
							}
						}
					}
					else
					{
						// Don't present an error message as this isn't always an error.
					}
				});
			}
			else
			{

			}
		}

		/// <summary>
		/// The callback is stored before any check, so it stays pending even when no purchase
		/// starts, until the next Buy or processed purchase.
		/// </summary>
		public void Buy(string productId, System.Action onPurchase = null)
		{
			OnPurchase = onPurchase;
			if (IsInitialized())
			{
				Product product = controller.products.WithID(productId);

				if (product != null && product.availableToPurchase)
				{
					Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
					// The outcome arrives later through ProcessPurchase on success or
					// OnPurchaseFailed otherwise.
					controller.InitiatePurchase(productId);
				}
				else
				{
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			else
			{
				Debug.Log("BuyProductID FAIL. Not initialized.");
			}
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			Debug.Log("Unity IAP : Initialized");
			this.controller = controller;
			this.extensions = extensions;

			// Grants already-owned items at startup from receipts; a full-set receipt unlocks
			// everything and clears the bikini event timer.
			if (IsInitialized())
			{
				if (this.controller.products.WithID("intothelove_bikini").hasReceipt || this.controller.products.WithID("intothelove_bikini_gem_99").hasReceipt)
				{
					AppData.SetBikiniAll();
					AppData.Premium = true;

					AppData.EventBikiniTime = 0;
				}
				else
				{
					for( int i = 0; i < 30; i ++ )
					{
						if( this.controller.products.WithID(string.Format("{0}{1:00}", "intothelove_bikini", i)).hasReceipt )
							AppData.SetGirlClear(i, 2);
					}
				}
			}
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.LogFormat("Unity IAP : Initialize Failed {0}", error);
		}


		/// <summary>
		/// Store entry point: forwards the purchased product's id with the "bought" message
		/// enabled.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			Product p = e.purchasedProduct;
			return ProcessPurchase(p.definition.id, true, p);
		}

		/// <summary>
		/// Can also be called directly with no Product, in which case Tracking records nothing.
		/// Always returns Complete, telling the store the purchase is finished.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(string item, bool showMessage, Product p = null)
		{
			switch( item )
			{
			// Starter pack: 2000 coins, one gem and one random bikini, announced with the
			// localized girl name.
			case "intothelove_coin_200_gem_1":
				AppData.Coin += 2000;
				AppData.Gem += 1;
				int girlIndex = AppData.GetRandomBikini();
				UIMessage.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("get_bikini"), GoogleDocsLocalization.Instance.Get(string.Format("girl_{0:00}", girlIndex))), 3f);
				AppData.SetTutorial(AppData.TUTORIAL_EVENT_STARTER, true);
				ShopPanel.Instance.UpdateData();
				break;
			case "intothelove_bikini":
				AppData.SetBikiniAll();
				AppData.Premium = true;

				AppData.EventBikiniTime = 0;
				Tracking(p, "Bikini");
				break;
			case "intothelove_bikini_gem_99":
				AppData.SetBikiniAll();
				AppData.Premium = true;

				AppData.EventBikiniTime = 0;
				AppData.Gem += 99;
				Tracking(p, "Event");
				break;
			default:
				// "bikini" is tested before "gem", so any id containing both is handled as a
				// bikini. The rest of the id must be an integer: "intothelove_bikini12" leaves
				// "12" and unlocks girl 12, while a non-numeric rest makes int.Parse throw.
				if( item.Contains("bikini") )
				{
					AppData.SetGirlClear( int.Parse(item.Replace("intothelove_bikini", string.Empty)), 2);
					Tracking(p, "Bikini");
				}
				else if( item.Contains("gem") )
				{
					// For example "intothelove_gem_50" adds 50 gems.
					int gem = int.Parse(item.Replace("intothelove_gem_", string.Empty));
					AppData.Gem += gem;
					AppData.Premium = true;
					Tracking(p, "Gem");
				}
				else
				{
					if( item == "intothelove_coin_2640" )
					{
						AppData.EventTime = 0;
						Tracking(p, "Event");
					}
					else if( item == "intothelove_coin_1999" )
					{
						AppData.EventTime = 0;
						Tracking(p, "Event");
						AppData.Gem += 199;
					}
					else if( item == "intothelove_coin_999" )
					{
						AppData.Gem += 99;
						Tracking(p, "Event");
					}
					else
					{
						Tracking(p, "Coin");
					}

					// The number after the coin prefix is multiplied by ten:
					// "intothelove_coin_999" adds 9990 coins on top of its 99 gems. A non-numeric
					// rest adds no coins, but Premium is still set.
					int coin = 0;
					if( int.TryParse(item.Replace("intothelove_coin_", string.Empty), out coin) )
						AppData.Coin += coin * 10;
					AppData.Premium = true;
				}
				break;
			}

			// direct callers can pass false to skip the purchase notice.
			if( showMessage )
				UIMessage.Instance.ShowLocalizedText("bought", 3f);

			// The callback runs after the rewards are applied and is cleared, so it fires for one
			// purchase only.
			if( OnPurchase != null )
			{
				OnPurchase.Invoke();
				OnPurchase = null;
			}

			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
		{
		}

		/// <summary>
		/// Logs the transaction to analytics only when a Product is available; the decimal price is
		/// cast to double.
		/// </summary>
		void Tracking(Product p, string category)
		{
			if( p != null )
			{
				GoogleAnalyticsV4.instance.LogItem(p.transactionID, p.metadata.localizedTitle, p.definition.storeSpecificId, category, (double)p.metadata.localizedPrice, 1, p.metadata.isoCurrencyCode);
			}
		}
	}
}
