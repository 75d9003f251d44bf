/*
 * Shows and sells the player's stock of one mineral, where the 1-based _4ID indexes the Minerals
 * arrays at _4ID - 1.
 */
using UnityEngine;

public class Board_Mnr :  MonoBehaviour {
	
	public GM _GM;

	public Minerals _Minerals;

	public Menu_Char _Menu_Char;

	public UILabel _name;

	public UILabel _worth;

	public UISprite _icon;

	public UILabel _conText;

	public UIButtonExtended _Btn;

	public UILabel _btnText;

	private BigNumber _btnCost;

	public string _iconName;

	public int _4ID;

	private string _ea;

	void Start()
	{
		_iconName = _4ID.ToString();
	}

	private void OnEnable()
	{
		BoardUpdate();
	}

	private void Update()
	{
		// Button Update
		if (_Minerals.userMineral[_4ID - 1] > 0)
		{
			_Btn.isEnabled = true;
		}
		else
		{
			_Btn.isEnabled = false;
		}

		_conText.text = _ea + ((BigNumber)_Minerals.userMineral[_4ID - 1]).ToString();

		// The sale value is recomputed each frame as count times Worth, and SellActive pays this
		// cached value.
		_btnCost = _Minerals.userMineral[_4ID - 1] * _Minerals.MineralList[_4ID - 1].Worth;
		_worth.text = _btnCost.ToString();

		// A negative count is set back to 0 only after it has been displayed.
		if (_Minerals.userMineral[_4ID - 1] < 0)
		{
			_Minerals.userMineral[_4ID - 1] = 0;
		}
	}

	private void BoardUpdate()
	{
		_ea = _GM._LngScr.LocalTextDataList(418) + " : ";

		_name.text = _GM._LngScr.LocalTextDataList(404 + _4ID);

		_btnText.text = _GM._LngScr.LocalTextDataList(419);
	}

	public void SellActive()
	{
		_GM.SfxPlay(3);
		GameData.AddGold(_btnCost);
		_GM.UIRefresh();
		// The gold is added first and the whole stock is then cleared in one sale.
		_Minerals.userMineral[_4ID - 1] = 0;
		Debug.Log("Sell");
	}
}
