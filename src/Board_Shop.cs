/*
 * Drives one shop entry, picked by _ID, whose labels, prices and button state come from the shared
 * GM object. BoardUpdate fills the name, content, price and level labels and, for store products,
 * records the product id; Start and OnEnable both call it, so the entry is current whenever it is
 * shown. Update runs every frame to show countdowns for timed items, to toggle store buttons on
 * the purchase client's connection and to rebuild the ad entries once their cooldown ends.
 * BuyActive routes a press: ads start a cooldown and play, cash items open the NeedCash window
 * through BuyCashTemScr, and store products go to UM_BillingManager.
 */
using UnityEngine;

public class Board_Shop : MonoBehaviour
{
	private void Start()
	{
		// The button starts enabled, and the BoardUpdate call right after may switch it off again
		// for the ad entries, depending on ad readiness.
		this._Btn.isEnabled = true;
		this.BoardUpdate();
	}

	private void OnEnable()
	{
		this.BoardUpdate();
	}

	/// <summary>
	/// Runs every frame, so countdown labels and button states follow GM without any event. IDs 3,
	/// 4, 5, 15, 17 and 18 have no branch here, so this method leaves their button state alone.
	/// </summary>
	private void Update()
	{
		if (this._ID == 1 || this._ID == 2)
		{
			// The button is off while the ad is cooling down; when the countdown ends, BoardUpdate
			// turns it back on and resets the label.
			if (this._GM.adCoolChk[this._ID - 1] == 1)
			{
				this._Btn.isEnabled = false;
				// Packs the remaining seconds as minutes * 100 + seconds so the "00:00" format
				// prints mm:ss; for 125.4 seconds, (int)(2.09) = 2 gives 200, plus 5.4 gives
				// 205.4, which truncates to 205 and shows "02:05".
				this._leftTime = (int)(this._GM.adCoolLeftTime[this._ID - 1] / 60f) * 100f + this._GM.adCoolLeftTime[this._ID - 1] % 60f;
				this._worth.text = ((int)this._leftTime).ToString("00:00");
			}
			else if (this._leftTime > 0f)
			{
				// Zeroing _leftTime first makes this reset run once per cooldown instead of on
				// every frame.
				this._leftTime = 0f;
				this.BoardUpdate();
			}
		}
		else if (this._ID == 6)
		{
			// Entries 6, 7 and 16 follow one pattern: while the GM flag is 1 the button is off and
			// the label shows the countdown, otherwise the button is on and the label shows the
			// cash price from shopPay[_ID - 1].
			if (this._GM.autoAtkChk == 1)
			{
				this._Btn.isEnabled = false;
				this._leftTime = (int)(this._GM.autoAtkLeftTime / 60f) * 100f + this._GM.autoAtkLeftTime % 60f;
				this._worth.text = ((int)this._leftTime).ToString("00:00");
			}
			else
			{
				this._Btn.isEnabled = true;
				this._worth.text = this._GM.shopPay[this._ID - 1].ToString("N0");
			}
		}
		else if (this._ID == 7)
		{
			if (this._GM.redMinerChk == 1)
			{
				this._Btn.isEnabled = false;
				this._leftTime = (int)(this._GM.redMinerLeftTime / 60f) * 100f + this._GM.redMinerLeftTime % 60f;
				this._worth.text = ((int)this._leftTime).ToString("00:00");
			}
			else
			{
				this._Btn.isEnabled = true;
				this._worth.text = this._GM.shopPay[this._ID - 1].ToString("N0");
			}
		}
		else if (this._ID == 8)
		{
			// Entry 8 gets its price label only here, not in BoardUpdate, and a price of 0 in
			// shopPay[7] disables its button.
			this._worth.text = this._GM.shopPay[this._ID - 1].ToString("N0");
			if (this._GM.shopPay[this._ID - 1] == 0)
			{
				this._Btn.isEnabled = false;
			}
			else
			{
				this._Btn.isEnabled = true;
			}
		}
		else if (this._ID >= 9 && this._ID <= 14)
		{
			// Store entries 9 to 14 can be pressed only while the purchase client reports a
			// connection.
			if (UM_InAppPurchaseManager.Client.IsConnected)
			{
				this._Btn.isEnabled = true;
			}
			else
			{
				this._Btn.isEnabled = false;
			}
		}
		else if (this._ID == 16)
		{
			if (this._GM.goldBoostChk == 1)
			{
				this._Btn.isEnabled = false;
				this._leftTime = (int)(this._GM.goldBoostLeftTime / 60f) * 100f + this._GM.goldBoostLeftTime % 60f;
				this._worth.text = ((int)this._leftTime).ToString("00:00");
			}
			else
			{
				this._Btn.isEnabled = true;
				this._worth.text = this._GM.shopPay[this._ID - 1].ToString("N0");
			}
		}
	}

	/// <summary>
	/// Fills the labels for the entry chosen by _ID from localized text and GM data. An _ID outside
	/// 1 to 18 leaves every label as it was, and a store product's price label also keeps its old
	/// text while the purchase client is not connected.
	/// </summary>
	private void BoardUpdate()
	{
		if (this._ID == 1)
		{
			this._name.text = this._GM._LngScr.LocalTextDataList(507);
			this._conText.text = this._GM._LngScr.LocalTextDataList(510) + " : " + this._GM.rewList[0].ToString();
			this._worth.text = this._GM._LngScr.LocalTextDataList(509);
			this._levText.text = string.Empty;
			this._GM._AdMediation.AdMediator();
			// During a cooldown (adCoolChk 1) the button and price label are left to Update;
			// otherwise ad readiness decides both. With _jpnChk set the per-slot flag _adState[0]
			// is read, otherwise the single _adReady flag.
			if (this._GM._jpnChk)
			{
				if (this._GM.adCoolChk[this._ID - 1] != 1)
				{
					this._Btn.isEnabled = this._GM._AdMediation._adState[0];
					if (this._GM._AdMediation._adState[0])
					{
						this._worth.text = this._GM._LngScr.LocalTextDataList(546);
					}
					else
					{
						this._worth.text = this._GM._LngScr.LocalTextDataList(545);
					}
				}
			}
			else if (this._GM.adCoolChk[this._ID - 1] != 1)
			{
				this._Btn.isEnabled = this._GM._AdMediation._adReady;
				if (this._GM._AdMediation._adReady)
				{
					this._worth.text = this._GM._LngScr.LocalTextDataList(546);
				}
				else
				{
					this._worth.text = this._GM._LngScr.LocalTextDataList(545);
				}
			}
		}
		else if (this._ID == 2)
		{
			this._name.text = this._GM._LngScr.LocalTextDataList(508);
			this._conText.text = this._GM._LngScr.LocalTextDataList(511) + "\n: " + this._GM.rewList[1].ToString();
			this._worth.text = this._GM._LngScr.LocalTextDataList(509);
			this._levText.text = string.Empty;
			this._GM._AdMediation.AdMediator();
			// Same steps as entry 1, but on slot 1: rewList[1], adCoolChk[1] and _adState[1].
			if (this._GM._jpnChk)
			{
				if (this._GM.adCoolChk[this._ID - 1] != 1)
				{
					this._Btn.isEnabled = this._GM._AdMediation._adState[1];
					if (this._GM._AdMediation._adState[1])
					{
						this._worth.text = this._GM._LngScr.LocalTextDataList(546);
					}
					else
					{
						this._worth.text = this._GM._LngScr.LocalTextDataList(545);
					}
				}
			}
			else if (this._GM.adCoolChk[this._ID - 1] != 1)
			{
				this._Btn.isEnabled = this._GM._AdMediation._adReady;
				if (this._GM._AdMediation._adReady)
				{
					this._worth.text = this._GM._LngScr.LocalTextDataList(546);
				}
				else
				{
					this._worth.text = this._GM._LngScr.LocalTextDataList(545);
				}
			}
		}
		else if (this._ID == 3)
		{
			this._name.text = this._GM._LngScr.LocalTextDataList(513);
			this._conText.text = this._GM._LngScr.LocalTextDataList(513) + "\n: " + this._GM.rewList[2].ToString();
			// Cash items 3, 4 and 15 show their gold reward from rewList at indexes 2, 3 and 4 and
			// their cash price from shopPay[_ID - 1].
			this._worth.text = this._GM.shopPay[this._ID - 1].ToString("N0");
			this._levText.text = string.Empty;
		}
		else if (this._ID == 4)
		{
			this._name.text = this._GM._LngScr.LocalTextDataList(515);
			this._conText.text = this._GM._LngScr.LocalTextDataList(513) + "\n: " + this._GM.rewList[3].ToString();
			this._worth.text = this._GM.shopPay[this._ID - 1].ToString("N0");
			this._levText.text = string.Empty;
		}
		else if (this._ID == 5)
		{
			this._name.text = this._GM._LngScr.LocalTextDataList(547);
			this._conText.text = this._GM._LngScr.LocalTextDataList(549);
			// Entry 5 has no price; its button opens a store page in BuyActive.
			this._worth.text = this._GM._LngScr.LocalTextDataList(547);
			this._levText.text = string.Empty;
		}
		else if (this._ID == 6)
		{
			this._name.text = this._GM._LngScr.LocalTextDataList(517);
			// The timed items state a fixed 30 in their text; BuyCashTemScr grants them 1800
			// seconds, which is 30 minutes.
			this._conText.text = this._GM._LngScr.LocalTextDataList(521) + " : 30" + this._GM._LngScr.LocalTextDataList(505);
			this._worth.text = this._GM.shopPay[this._ID - 1].ToString("N0");
			this._levText.text = string.Empty;
		}
		else if (this._ID == 7)
		{
			this._name.text = this._GM._LngScr.LocalTextDataList(518);
			this._conText.text = this._GM._LngScr.LocalTextDataList(522) + " : 30" + this._GM._LngScr.LocalTextDataList(505);
			this._worth.text = this._GM.shopPay[this._ID - 1].ToString("N0");
			this._levText.text = string.Empty;
		}
		else if (this._ID == 8)
		{
			this._name.text = this._GM._LngScr.LocalTextDataList(519);
			this._conText.text = this._GM._LngScr.LocalTextDataList(523);
			this._levText.text = string.Empty;
		}
		else if (this._ID == 9)
		{
			// Store entries 9 to 13 pick a product id by _jpnChk and keep it in _productId for
			// BuyActive. The _jpnChk variants show fixed amounts in the text, the others ask
			// GameData.bmRew for that product's amount; the bonus percentage goes into _levText.
			if (this._GM._jpnChk)
			{
				this._productId = "CASH_01_JPN";
				this._levText.text = string.Empty;
				this._conText.text = this._GM._LngScr.LocalTextDataList(512) + "\n: 120";
			}
			else
			{
				this._productId = "CASH_01";
				this._levText.text = string.Empty;
				this._conText.text = this._GM._LngScr.LocalTextDataList(512) + "\n: " + GameData.bmRew(this._productId).ToString();
			}
			this._name.text = this._GM._LngScr.LocalTextDataList(512);
			if (UM_InAppPurchaseManager.Client.IsConnected)
			{
				// GetProductById is called only while connected; otherwise _worth keeps its
				// previous text, which Update does not replace for these entries.
				this._worth.text = UM_InAppPurchaseManager.GetProductById(this._productId).LocalizedPrice;
			}
			this._btnText.text = this._GM._LngScr.LocalTextDataList(17);
		}
		else if (this._ID == 10)
		{
			if (this._GM._jpnChk)
			{
				this._productId = "CASH_03_JPN";
				this._levText.text = "5%";
				this._conText.text = this._GM._LngScr.LocalTextDataList(512) + "\n: 504";
			}
			else
			{
				this._productId = "CASH_02";
				this._levText.text = "20%";
				this._conText.text = this._GM._LngScr.LocalTextDataList(512) + "\n: " + GameData.bmRew(this._productId).ToString();
			}
			this._name.text = this._GM._LngScr.LocalTextDataList(512);
			if (UM_InAppPurchaseManager.Client.IsConnected)
			{
				this._worth.text = UM_InAppPurchaseManager.GetProductById(this._productId).LocalizedPrice;
			}
			this._btnText.text = this._GM._LngScr.LocalTextDataList(17);
		}
		else if (this._ID == 11)
		{
			if (this._GM._jpnChk)
			{
				this._productId = "CASH_04_JPN";
				this._levText.text = "10%";
				this._conText.text = this._GM._LngScr.LocalTextDataList(512) + "\n: 1,056";
			}
			else
			{
				this._productId = "CASH_03";
				this._levText.text = "25%";
				this._conText.text = this._GM._LngScr.LocalTextDataList(512) + "\n: " + GameData.bmRew(this._productId).ToString();
			}
			this._name.text = this._GM._LngScr.LocalTextDataList(512);
			if (UM_InAppPurchaseManager.Client.IsConnected)
			{
				this._worth.text = UM_InAppPurchaseManager.GetProductById(this._productId).LocalizedPrice;
			}
			this._btnText.text = this._GM._LngScr.LocalTextDataList(17);
		}
		else if (this._ID == 12)
		{
			if (this._GM._jpnChk)
			{
				this._productId = "CASH_05_JPN";
				this._levText.text = "15%";
				this._conText.text = this._GM._LngScr.LocalTextDataList(512) + "\n: 3,450";
			}
			else
			{
				this._productId = "CASH_04";
				this._levText.text = "30%";
				this._conText.text = this._GM._LngScr.LocalTextDataList(512) + "\n: " + GameData.bmRew(this._productId).ToString();
			}
			this._name.text = this._GM._LngScr.LocalTextDataList(512);
			if (UM_InAppPurchaseManager.Client.IsConnected)
			{
				this._worth.text = UM_InAppPurchaseManager.GetProductById(this._productId).LocalizedPrice;
			}
			this._btnText.text = this._GM._LngScr.LocalTextDataList(17);
		}
		else if (this._ID == 13)
		{
			if (this._GM._jpnChk)
			{
				this._productId = "CASH_07_JPN";
				this._levText.text = "20%";
				this._conText.text = this._GM._LngScr.LocalTextDataList(512) + "\n: 11,760";
			}
			else
			{
				this._productId = "CASH_05";
				this._levText.text = "50%";
				this._conText.text = this._GM._LngScr.LocalTextDataList(512) + "\n: " + GameData.bmRew(this._productId).ToString();
			}
			this._name.text = this._GM._LngScr.LocalTextDataList(512);
			if (UM_InAppPurchaseManager.Client.IsConnected)
			{
				this._worth.text = UM_InAppPurchaseManager.GetProductById(this._productId).LocalizedPrice;
			}
			this._btnText.text = this._GM._LngScr.LocalTextDataList(17);
		}
		else if (this._ID == 14)
		{
			this._name.text = this._GM._LngScr.LocalTextDataList(548);
			// This entry's description is a fixed literal, not a localized lookup, so it reads the
			// same in every language.
			this._conText.text = "모든 광고를 제거합니다.\n(보상형 광고 제외, 재접속 권장)";
			if (UM_InAppPurchaseManager.Client.IsConnected)
			{
				this._worth.text = UM_InAppPurchaseManager.GetProductById("AdRemove").LocalizedPrice;
			}
			this._levText.text = string.Empty;
		}
		else if (this._ID == 15)
		{
			this._name.text = this._GM._LngScr.LocalTextDataList(514);
			this._conText.text = this._GM._LngScr.LocalTextDataList(513) + "\n: " + this._GM.rewList[4].ToString();
			this._worth.text = this._GM.shopPay[this._ID - 1].ToString("N0");
			this._levText.text = string.Empty;
		}
		else if (this._ID == 16)
		{
			this._name.text = this._GM._LngScr.LocalTextDataList(516);
			this._conText.text = this._GM._LngScr.LocalTextDataList(520) + " : 30" + this._GM._LngScr.LocalTextDataList(505);
			this._worth.text = this._GM.shopPay[this._ID - 1].ToString("N0");
			this._levText.text = string.Empty;
		}
		else if (this._ID == 17)
		{
			this._name.text = this._GM._LngScr.LocalTextDataList(506);
			this._conText.text = this._GM._LngScr.LocalTextDataList(501);
			// Packages 17 and 18 use fixed product ids that BuyActive passes straight to
			// UM_BillingManager, so no _productId is stored for them.
			if (UM_InAppPurchaseManager.Client.IsConnected)
			{
				this._worth.text = UM_InAppPurchaseManager.GetProductById("Package_00").LocalizedPrice;
			}
			this._levText.text = string.Empty;
			this._btnText.text = this._GM._LngScr.LocalTextDataList(17);
		}
		else if (this._ID == 18)
		{
			this._name.text = this._GM._LngScr.LocalTextDataList(506);
			this._conText.text = this._GM._LngScr.LocalTextDataList(502);
			if (UM_InAppPurchaseManager.Client.IsConnected)
			{
				this._worth.text = UM_InAppPurchaseManager.GetProductById("Package_01").LocalizedPrice;
			}
			this._levText.text = string.Empty;
			this._btnText.text = this._GM._LngScr.LocalTextDataList(17);
		}
	}

	/// <summary>
	/// Handles a press on this entry. BtnSound and ShopRewUpdate run before the branch for every
	/// ID, and UIRefresh plus BoardUpdate run after it, so the labels are rebuilt even when nothing
	/// was bought.
	/// </summary>
	public void BuyActive()
	{
		this._GM.BtnSound();
		this._GM.ShopRewUpdate();
		if (this._ID == 1 || this._ID == 2)
		{
			// The cooldown slot is _ID - 1 (0 or 1), while ShowAd receives _ID itself (1 or 2).
			this._GM.ADCoolStart(this._ID - 1);
			this._GM._AdMediation.ShowAd(this._ID);
		}
		else if (this._ID == 3 || this._ID == 4 || this._ID == 15)
		{
			// The NeedCash window opens only when GameData.cashCurrent covers the price; the cash
			// itself is taken later, in BuyCashTemScr.BuyActive, after confirmation. Entries 3, 4
			// and 15 pass _ID - 1 as the reward id, so 3 maps to 2, 4 to 3 and 15 to 14.
			if (GameData.cashCurrent < this._GM.shopPay[this._ID - 1])
			{
			}
			else
			{
				UIWindow.GetWindow(UIWindow.WindowID.NeedCash).ShowAlternative();
				this._GM._BuyCashTemScr.BoardUpdate(this._ID - 1, this._name.text, this._GM.shopPay[this._ID - 1]);
			}
		}
		else if (this._ID == 5)
		{
			if (this._GM._freeChk)
			{
				// The _freeChk flag decides which of two store pages opens.
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.JALRITIA.ThrowingHeroFree");
			}
			else
			{
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.JALRITIA.ThrowingHero");
			}
		}
		else if (this._ID == 6)
		{
			if (GameData.cashCurrent < this._GM.shopPay[this._ID - 1])
			{
			}
			else
			{
				UIWindow.GetWindow(UIWindow.WindowID.NeedCash).ShowAlternative();
				// Reward id 4 makes BuyCashTemScr call AutoAttack for 1800 seconds; entries 7 and
				// 8 below pass 5 (RedMiner) and 6 (SkillReset), and entry 16 passes 10
				// (GoldBoost).
				this._GM._BuyCashTemScr.BoardUpdate(4, this._name.text, this._GM.shopPay[this._ID - 1]);
			}
		}
		else if (this._ID == 7)
		{
			if (GameData.cashCurrent < this._GM.shopPay[this._ID - 1])
			{
			}
			else
			{
				UIWindow.GetWindow(UIWindow.WindowID.NeedCash).ShowAlternative();
				this._GM._BuyCashTemScr.BoardUpdate(5, this._name.text, this._GM.shopPay[this._ID - 1]);
			}
		}
		else if (this._ID == 8)
		{
			if (GameData.cashCurrent < this._GM.shopPay[this._ID - 1])
			{
			}
			else
			{
				UIWindow.GetWindow(UIWindow.WindowID.NeedCash).ShowAlternative();
				this._GM._BuyCashTemScr.BoardUpdate(6, this._name.text, this._GM.shopPay[this._ID - 1]);
			}
		}
		else if (this._ID == 9)
		{
			// _productId comes from the last BoardUpdate, which Start and OnEnable both run, so
			// the id matches the current _jpnChk choice.
			UM_BillingManager.purchase(this._productId);
		}
		else if (this._ID == 10)
		{
			UM_BillingManager.purchase(this._productId);
		}
		else if (this._ID == 11)
		{
			UM_BillingManager.purchase(this._productId);
		}
		else if (this._ID == 12)
		{
			UM_BillingManager.purchase(this._productId);
		}
		else if (this._ID == 13)
		{
			UM_BillingManager.purchase(this._productId);
		}
		else if (this._ID == 14)
		{
			UM_BillingManager.purchase("AdRemove");
		}
		else if (this._ID == 16)
		{
			if (GameData.cashCurrent < this._GM.shopPay[this._ID - 1])
			{
			}
			else
			{
				UIWindow.GetWindow(UIWindow.WindowID.NeedCash).ShowAlternative();
				this._GM._BuyCashTemScr.BoardUpdate(10, this._name.text, this._GM.shopPay[this._ID - 1]);
			}
		}
		else if (this._ID == 17)
		{
			UM_BillingManager.purchase("Package_00");
		}
		else if (this._ID == 18)
		{
			UM_BillingManager.purchase("Package_01");
		}
		this._GM.UIRefresh();
		this.BoardUpdate();
	}

	public GM _GM;

	public Menu_Char _Menu_Char;

	public UILabel _name;

	public UILabel _worth;

	public UILabel _conText;

	public UILabel _levText;

	public UIButtonExtended _Btn;

	public UILabel _btnText;

	public int _ID;

	public string _NameText;

	public string _ContentText;

	public int _type;

	/// <summary>
	/// Holds the packed minutes * 100 + seconds value shown on the label, not raw seconds. On
	/// entries 1 and 2, a value above zero marks that a countdown was on screen.
	/// </summary>
	public float _leftTime;

	/// <summary>
	/// Set by BoardUpdate for entries 9 to 13 and read by BuyActive.
	/// </summary>
	private string _productId;
}
