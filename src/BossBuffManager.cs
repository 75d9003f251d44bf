/*
 * Shows the boss buff level and lets the player buy the next level once enough true bosses are
 * killed. BossInfoRefresh reads the kill count and buff level from GameData, fills the tier gauge
 * from GM.truebossTierData and works out the kill requirement for the next level.
 * BoardBossBuffUpdate then writes the labels, the progress gauge and the button state. BossBuffBuy
 * raises the level when the requirement is met and refreshes.
 */
using UnityEngine;

public class BossBuffManager : MonoBehaviour
{
	private void Start()
	{
		this.bossPrsName.text = this._GM.floorLimit.ToString("N0") + "F " + this._GM._LngScr.LocalTextDataList(139);
		this._name.text = this._GM._LngScr.LocalTextDataList(135);
		this._lvUpTxt.text = this._GM._LngScr.LocalTextDataList(3);
	}

	private void OnEnable()
	{
		this.BossInfoRefresh();
	}

	public void BossInfoRefresh()
	{
		this._trueBossKillCnt = GameData.trueBossKillCnt;
		float fill = 0f;
		int tier = this._GM.TrueBossTier();
		// Tier 1 is handled on its own because there is no lower boundary at index tier - 2. For
		// example, with 5 kills and a first boundary of 10, the fill is 0.1 + 0.5 * 0.1 = 0.15.
		if (tier == 1)
		{
			fill = tier * 0.1f + (float)this._trueBossKillCnt / this._GM.truebossTierData[tier - 1] * 0.1f;
		}
		else if (tier < 10)
		{
			// Between two boundaries the gauge adds that tier's share: at tier 3 with boundaries
			// 30 and 60 and 40 kills, the fill is 0.3 + (40 - 30) / 30 * 0.1, about 0.333.
			fill = tier * 0.1f + (float)(this._trueBossKillCnt - this._GM.truebossTierData[tier - 2]) / (this._GM.truebossTierData[tier - 1] - this._GM.truebossTierData[tier - 2]) * 0.1f;
		}
		else if (tier >= 10)
		{
			fill = 1f;
		}
		this.bossBuffGuageUITop.fillAmount = fill;
		this._bossBuffLv = GameData.bossBuffLv;
		// Past the end of the table, the requirement grows linearly. For example, with 10 entries,
		// a last entry of 500, a trueBossTierMaxData of 100 and level 12, the requirement is 500 +
		// 100 * 3 = 800.
		if (this._bossBuffLv >= this._GM.truebossTierData.Length)
		{
			this._tierData = this._GM.truebossTierData[this._GM.truebossTierData.Length - 1] + this._GM.trueBossTierMaxData * (this._bossBuffLv - this._GM.truebossTierData.Length + 1);
		}
		else
		{
			this._tierData = this._GM.truebossTierData[this._bossBuffLv];
		}
		this.BoardBossBuffUpdate();
	}

	public void BoardBossBuffUpdate()
	{
		this._lvTxt.text = "Lv." + this._bossBuffLv.ToString();
		this._content01.text = this._GM._LngScr.LocalTextDataList(136) + "\n: +" + this._GM.TrueBossBuff(this._bossBuffLv).ToString() + " -> +" + this._GM.TrueBossBuff(this._bossBuffLv + 1).ToString();
		this._lvUpTxt.text = this._GM._LngScr.LocalTextDataList(3);
		this._progressTxt.text = this._GM._LngScr.LocalTextDataList(137) + " " + this._trueBossKillCnt.ToString() + "/" + this._tierData.ToString();
		// Meeting the requirement both enables the button and fills the gauge, so the division
		// below runs only while kills are under _tierData.
		if (this._trueBossKillCnt >= this._tierData)
		{
			this._bossBuffBtn.isEnabled = true;
		}
		else
		{
			this._bossBuffBtn.isEnabled = false;
		}
		if (this._trueBossKillCnt >= this._tierData)
		{
			this._prsGuageTop.fillAmount = 1f;
		}
		else
		{
			this._prsGuageTop.fillAmount = (float)this._trueBossKillCnt / this._tierData;
			Debug.Log(this._prsGuageTop.fillAmount);
		}
	}

	public void BossBuffBuy()
	{
		// The requirement is checked again here. Kills are not spent; the next level's requirement
		// is read from the next table index.
		if (this._trueBossKillCnt >= this._tierData)
		{
			GameData.AddBossBuffLv(1);
		}
		this.BossInfoRefresh();
		this._GM.Player1stCalcul();
	}

	public GM _GM;

	public UILabel bossPrsName;

	public UISprite bossBuffGuageUITop;

	public UILabel _name;

	public UILabel _content01;

	public UILabel _lvTxt;

	public UILabel _lvUpTxt;

	public UILabel _progressTxt;

	public UIButtonExtended _bossBuffBtn;

	public UISprite _prsGuageTop;

	public int _bossBuffLv;

	private int _trueBossKillCnt;

	public int _tierData;
}
