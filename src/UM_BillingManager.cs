/*
 * Connects to the billing client, processes finished purchases, and turns each product id into
 * GameData rewards. Init must run first: it subscribes the handlers and then calls Connect. A
 * successful purchase is granted at once when jpnChk is set, on Amazon, and on platforms other
 * than iOS, tvOS and Android. On iOS/tvOS and on Google Play, the reward is granted only after
 * PlayFab validates the receipt. OnProcessingConsumeProduct routes each id to AddCash_IAP,
 * PackageConsume or EnableAdRemove.
 */
using PlayFab;
using PlayFab.ClientModels;
using System;
using UnityEngine;

public class UM_BillingManager : MonoBehaviour
{
	public UM_BillingManager()
	{
	}

	private static void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
	{
		// Unsubscribes itself, so it only logs the result of the first connection attempt after
		// Init subscribes it.
		UM_InAppPurchaseManager.Client.OnServiceConnected -= new Action<UM_BillingConnectionResult>(UM_BillingManager.OnBillingConnectFinishedAction);
		if (result.isSuccess)
		{
			Debug.Log("Connected");
		}
		else
		{
			Debug.Log("Failed to connect");
		}
	}

	private static void OnConnectFinished(UM_BillingConnectionResult result)
	{
	}

	private static void OnProcessingConsumeProduct(UM_InAppProduct purchase)
	{
		// Standard CASH ids take their amounts from bmRew, which returns 0 off Android and iPhone.
		// The _JPN ids use fixed amounts. Any id not listed is ignored.
		string id = purchase.id;
		switch (id)
		{
			case "CASH_01":
			{
				GameData.AddCash_IAP(GameData.bmRew("CASH_01"));
				break;
			}
			case "CASH_02":
			{
				GameData.AddCash_IAP(GameData.bmRew("CASH_02"));
				break;
			}
			case "CASH_03":
			{
				GameData.AddCash_IAP(GameData.bmRew("CASH_03"));
				break;
			}
			case "CASH_04":
			{
				GameData.AddCash_IAP(GameData.bmRew("CASH_04"));
				break;
			}
			case "CASH_05":
			{
				GameData.AddCash_IAP(GameData.bmRew("CASH_05"));
				break;
			}
			case "AdRemove":
			{
				GameData.EnableAdRemove();
				break;
			}
			case "Package_00":
			{
				GameData.PackageConsume("Package_00");
				break;
			}
			case "Package_01":
			{
				GameData.PackageConsume("Package_01");
				break;
			}
			case "CASH_01_JPN":
			{
				GameData.AddCash_IAP(120);
				break;
			}
			case "CASH_02_JPN":
			{
				GameData.AddCash_IAP(247);
				break;
			}
			case "CASH_03_JPN":
			{
				GameData.AddCash_IAP(504);
				break;
			}
			case "CASH_04_JPN":
			{
				GameData.AddCash_IAP(1056);
				break;
			}
			case "CASH_05_JPN":
			{
				GameData.AddCash_IAP(3450);
				break;
			}
			case "CASH_06_JPN":
			{
				GameData.AddCash_IAP(5850);
				break;
			}
			case "CASH_07_JPN":
			{
				GameData.AddCash_IAP(11760);
				break;
			}
		}
	}

	private static void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
	{
		// A failed purchase grants nothing and shows nothing.
		if (result.isSuccess)
		{
			// When the jpnChk flag is set, the reward is granted without receipt validation.
			if (GameData.jpnChk)
			{
				UM_BillingManager.OnProcessingConsumeProduct(result.product);
				return;
			}
			RuntimePlatform platform = Application.platform;
			if (platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.tvOS)
			{
				// The reward is granted only inside PlayFab's success callback, after the receipt
				// is validated. On error a message is shown and nothing is granted.
				ValidateIOSReceiptRequest iosRequest = new ValidateIOSReceiptRequest();
				iosRequest.ReceiptData = result.IOS_PurchaseInfo.Receipt;
				PlayFabClientAPI.ValidateIOSReceipt(iosRequest,
					(validateResult) => { UM_BillingManager.OnProcessingConsumeProduct(result.product); },
					(error) => { IOSMessage.Create("Purchase Error", error.ErrorMessage); },
					null);
			}
			else if (platform == RuntimePlatform.Android)
			{
				// With the Amazon platform engine, the purchase is granted without PlayFab
				// validation.
				if (UltimateMobileSettings.Instance.PlatformEngine == UM_PlatformDependencies.AMAZON)
				{
					UM_BillingManager.OnProcessingConsumeProduct(result.product);
				}
				else
				{
					// Google Play validation sends both the original receipt JSON and its
					// signature.
					ValidateGooglePlayPurchaseRequest googleRequest = new ValidateGooglePlayPurchaseRequest();
					googleRequest.ReceiptJson = result.Google_PurchaseInfo.OriginalJson;
					googleRequest.Signature = result.Google_PurchaseInfo.Signature;
					PlayFabClientAPI.ValidateGooglePlayPurchase(googleRequest,
						(validateResult) => { UM_BillingManager.OnProcessingConsumeProduct(result.product); },
						(error) => { AndroidMessage.Create("Purchase Error", error.ErrorMessage); },
						null);
				}
			}
			else if (platform != RuntimePlatform.WP8Player)
			{
				// Both branches grant immediately, so on these platforms every successful result
				// is rewarded.
				if (Application.isEditor && UltimateMobileSettings.Instance.Is_InApps_EditorTestingEnabled)
				{
					UM_BillingManager.OnProcessingConsumeProduct(result.product);
				}
				else
				{
					UM_BillingManager.OnProcessingConsumeProduct(result.product);
				}
			}
			else
			{
				UM_BillingManager.OnProcessingConsumeProduct(result.product);
			}
		}
	}

	public static void Init()
	{
		// The handlers are subscribed before Connect so that the connection result is received.
		UM_InAppPurchaseManager.Client.OnPurchaseFinished += new Action<UM_PurchaseResult>(UM_BillingManager.OnPurchaseFlowFinishedAction);
		UM_InAppPurchaseManager.Client.OnServiceConnected += new Action<UM_BillingConnectionResult>(UM_BillingManager.OnConnectFinished);
		UM_InAppPurchaseManager.Client.OnServiceConnected += new Action<UM_BillingConnectionResult>(UM_BillingManager.OnBillingConnectFinishedAction);
		UM_InAppPurchaseManager.Client.Connect();
	}

	public static void purchase(string SKU)
	{
		UM_InAppPurchaseManager.Client.Purchase(SKU);
	}

	public static void restorePurchases()
	{
		UM_InAppPurchaseManager.Client.RestorePurchases();
	}
}
