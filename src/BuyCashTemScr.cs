/*
 * Backs the NeedCash confirmation window: Board_Shop calls BoardUpdate with a reward id, a name
 * and a cash price, and a confirm press runs BuyActive. BuyActive takes the cash through
 * GameData.AddCash and hands the id to RewardActive, which applies the reward for that id and
 * hides the window.
 */
using SA.Common.Pattern;
using UnityEngine;

public class BuyCashTemScr : MonoBehaviour
{
	public void BoardUpdate(int _id, string _name, int _cost)
	{
		this.id = _id;
		this._nameLabel.text = _name;
		this.cost = _cost;
		// Reward id 15 is shown with ad reward text and costs no cash.
		if (this.id == 15)
		{
			this._contLabel.text = this._GM._LngScr.LocalTextDataList(511) + " : " + this._GM.rewList[1].ToString();
		}
		else
		{
			this._contLabel.text = this._GM._LngScr.LocalTextDataList(35);
		}
		this._yesText.text = this._GM._LngScr.LocalTextDataList(46);
		this._noText.text = this._GM._LngScr.LocalTextDataList(47);
	}

	public void BuyActive()
	{
		// Id 15 skips the cash check and goes straight to RewardActive. Other ids need a positive
		// cost and enough cash, so a cost of 0 or too little cash grants nothing.
		if (this.id == 15)
		{
			this.RewardActive();
		}
		else if (this.cost > 0 && GameData.cashCurrent >= this.cost)
		{
			GameData.AddCash(-this.cost);
			this.RewardActive();
		}
		this._GM.UIRefresh();
	}

	private void RewardActive()
	{
		if (this.id == 0)
		{
			int tier = this._GM.RandomItemTier();
			int itemId = this._GM.RandomGetItem(tier);
			this._GM.AddItem(1, itemId);
			this._GM.archiveData[7]++;
			this._GM.googleAnalytics.LogEvent("use", "getComp", "totalFloor", GameData.totalFloor);
		}
		else if (this.id == 1)
		{
			// The sub storage level rises only below its cap; at the cap nothing is refreshed or
			// saved.
			if (this._Menu_Char.menuLevList[8] < this._GM.charLevLim[8])
			{
				this._Menu_Char.menuLevList[8]++;
				this._GM._AOM.SendMessage("SubStorEffAct");
				this._GM._AOM.SubStorSpr();
				if (this._subStorBoard.gameObject.activeInHierarchy)
				{
					this._subStorBoard.BoardUpdate();
				}
				this._GM.SendMessage("CharRefresh");
				this._GM.SendMessage("SaveData");
			}
		}
		else if (this.id == 2 || this.id == 3 || this.id == 14)
		{
			// Gold for id 14 comes from rewList[4], while ids 2 and 3 read rewList at their own
			// index.
			if (this.id == 14)
			{
				GameData.AddGold((double)this._GM.rewList[4]);
				this._GM._Item_notice.gameObject.SetActive(true);
				this._GM._Item_notice.NoticeManage(0, 0, 0, 0, 0, 0, 0, this._GM.rewList[4]);
			}
			else
			{
				GameData.AddGold((double)this._GM.rewList[this.id]);
				this._GM._Item_notice.gameObject.SetActive(true);
				this._GM._Item_notice.NoticeManage(0, 0, 0, 0, 0, 0, 0, this._GM.rewList[this.id]);
			}
		}
		else if (this.id == 4)
		{
			this._GM.AutoAttack(1800f);
		}
		else if (this.id == 5)
		{
			this._GM.RedMiner(1800f);
		}
		else if (this.id == 6)
		{
			this._GM.SkillReset();
		}
		else if (this.id == 7)
		{
			this._GM.AddItem(2, this._GM.tempItemId);
			this._GM.questPrs[2]++;
			this._GM.archiveData[8]++;
			this._GM.SendMessage("WStat");
		}
		else if (this.id == 8)
		{
			if (this._Menu_Char.menuLevList[1] < this._GM.charLevLim[1])
			{
				this._Menu_Char.menuLevList[1]++;
			}
			// Unlike id 1, the refresh and save run here even when the level is already at its
			// cap.
			if (this._mStoneBoard.gameObject.activeInHierarchy)
			{
				this._mStoneBoard.BoardUpdate();
			}
			this._GM.SendMessage("CharRefresh");
			this._GM.SendMessage("SaveData");
		}
		else if (this.id == 9)
		{
			this._GM.PremiumNDActive();
		}
		else if (this.id == 10)
		{
			this._GM.GoldBoost(1800f);
		}
		else if (this.id >= 105 && this.id <= 110)
		{
			// Ids 105 to 110 raise sCraftLev at id - 101, so 105 raises index 4 and 110 raises
			// index 9.
			this._GM.sCraftLev[this.id - 101]++;
			this._mnrList.BoardUpdate();
		}
		else if (this.id == 15)
		{
			// When not connected, this call only asks the game service to connect; no cooldown
			// starts and no ad plays.
			if (Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
			{
				this._GM.ADCoolStart(1);
				this._GM._AdMediation.ShowAd(2);
			}
			else
			{
				Singleton<UM_GameServiceManager>.Instance.Connect();
			}
		}
		this._GM.UIRefresh();
		// The window hides after every id, including ids with no branch here.
		UIWindow.GetWindow(UIWindow.WindowID.NeedCash).HideAlternative();
	}

	public GM _GM;

	public Menu_Char _Menu_Char;

	public UILabel _nameLabel;

	public int cost;

	public int id;

	public Board_Char _subStorBoard;

	public Board_Char _mStoneBoard;

	public MnrList _mnrList;

	public UILabel _contLabel;

	public UILabel _yesText;

	public UILabel _noText;
}
