/*
 * Sells three consumable diamond packs through Unity IAP. Start begins initialization, and the
 * store answers later through OnInitialized or OnInitializeFailed. Purchases and restores proceed
 * only after OnInitialized has stored the shared controller and extension provider. A finished
 * purchase reaches ProcessPurchase, which adds diamonds and shows an alarm.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppPurchaser : MonoBehaviour, IStoreListener
{
	private void Awake()
	{
		// Static handle for other scripts; a later Awake on another instance replaces it.
		InAppPurchaser.instance = this;
	}

	private void Start()
	{
		this.InitializePurchasing();
	}

	private bool IsInitialized()
	{
		// OnInitialized sets both together, so either being null means initialization has not
		// finished or has failed.
		return InAppPurchaser.storeController != null && InAppPurchaser.extensionProvider != null;
	}

	public void InitializePurchasing()
	{
		// The store objects are static, so a repeated call does nothing once the store is ready.
		if (this.IsInitialized())
		{
			return;
		}
		StandardPurchasingModule standardPurchasingModule = StandardPurchasingModule.Instance();
		ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance(standardPurchasingModule, new IPurchasingModule[0]);
		// Each product uses the same identifier on the Apple and Google stores.
		configurationBuilder.AddProduct("flying_axe_dia1", ProductType.Consumable, new IDs
		{
			{
				"flying_axe_dia1",
				new string[]
				{
					"AppleAppStore"
				}
			},
			{
				"flying_axe_dia1",
				new string[]
				{
					"GooglePlay"
				}
			}
		});
		configurationBuilder.AddProduct("flying_axe_dia2", ProductType.Consumable, new IDs
		{
			{
				"flying_axe_dia2",
				new string[]
				{
					"AppleAppStore"
				}
			},
			{
				"flying_axe_dia2",
				new string[]
				{
					"GooglePlay"
				}
			}
		});
		configurationBuilder.AddProduct("flying_axe_dia3", ProductType.Consumable, new IDs
		{
			{
				"flying_axe_dia3",
				new string[]
				{
					"AppleAppStore"
				}
			},
			{
				"flying_axe_dia3",
				new string[]
				{
					"GooglePlay"
				}
			}
		});
		// This call returns before the store is ready, and a purchase made before OnInitialized
		// only logs a failure.
		UnityPurchasing.Initialize(this, configurationBuilder);
	}

	public void BuyProductID(string productId)
	{
		try
		{
			if (this.IsInitialized())
			{
				// An unknown id or an unavailable product is only logged, with no alarm and no
				// callback.
				Product product = InAppPurchaser.storeController.products.WithID(productId);
				if (product != null && product.availableToPurchase)
				{
					Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
					// The result arrives later through ProcessPurchase or OnPurchaseFailed.
					InAppPurchaser.storeController.InitiatePurchase(product);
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
		catch (Exception ex)
		{
			Debug.Log("BuyProductID: FAIL. Exception during purchase. " + ex);
		}
	}

	public void RestorePurchase()
	{
		if (!this.IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}
		// Restore is tried only on Apple platforms; every other platform logs and returns.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");
			IAppleExtensions extension = InAppPurchaser.extensionProvider.GetExtension<IAppleExtensions>();
			// Restored transactions are delivered again through ProcessPurchase; this callback
			// only logs whether the restore ran.
			extension.RestoreTransactions(delegate(bool result)
			{
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	public void OnInitialized(IStoreController sc, IExtensionProvider ep)
	{
		Debug.Log("OnInitialized : PASS");
		InAppPurchaser.storeController = sc;
		InAppPurchaser.extensionProvider = ep;
	}

	public void OnInitializeFailed(InitializationFailureReason reason)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + reason);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		string id = args.purchasedProduct.definition.id;
		// dia1 grants 100 diamonds, dia2 grants 550 and dia3 grants 1200. An unrecognized id
		// grants nothing but is still completed.
		switch (id)
		{
		case "flying_axe_dia1":
			GlobalManager.instance.ChangeDia(100.0);
			GlobalManager.instance.alarmManager.ShowAlarm(0x7f);
			break;
		case "flying_axe_dia2":
			GlobalManager.instance.ChangeDia(550.0);
			GlobalManager.instance.alarmManager.ShowAlarm(0x80);
			break;
		case "flying_axe_dia3":
			GlobalManager.instance.ChangeDia(1200.0);
			GlobalManager.instance.alarmManager.ShowAlarm(0x81);
			break;
		}
		// Complete tells Unity IAP that the consumable has been fulfilled, so it is not delivered
		// again.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		// Every failure reason, cancellation included, shows the same alarm.
		GlobalManager.instance.alarmManager.ShowAlarm(0x8c);
	}

	public static InAppPurchaser instance;

	private static IStoreController storeController;

	private static IExtensionProvider extensionProvider;

	public const string productId1 = "flying_axe_dia1";

	public const string productId2 = "flying_axe_dia2";

	public const string productId3 = "flying_axe_dia3";

	private static Action<bool> ps;
}
