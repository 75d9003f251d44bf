/*
 * Runs the two random-draw buttons: one draws a recipe item and the other a comp item. Each draw
 * is paid with a key if the player holds one, otherwise with currency. OnEnable shows the current
 * price, then BtnManager enables each button only when a key or enough currency is available.
 */
using UnityEngine;

public class GetRandom : MonoBehaviour
{
	public GM _GM;
	public IM _IM;	
	public UIButtonExtended RecipeBtn;
	public UIButtonExtended CompBtn;
	
	public UILabel _needLableLeft;
	public UILabel _needLableRight;
	public UISprite _spriteLeft;
	public UISprite _spriteRight;
	
	public void BtnManager()
	{
		// getRcpCostX indexes the rising recipe price. RandomRecipe raises it by one per draw up
		// to 4, so getRecipeCost needs at least five entries.
		if(GameData.manaStoneCurrent< _GM.getRecipeCost[_GM.getRcpCostX]
			&& GameData.randomRecipeKey==0)	RecipeBtn.isEnabled=false;
		else RecipeBtn.isEnabled=true;
		
		if(GameData.cashCurrent< _GM.getCompCost
			&& GameData.randomCompKey==0)	CompBtn.isEnabled=false;
		else CompBtn.isEnabled=true;
	}

	void OnEnable()
	{
		BoardUpdate();
		BtnManager();
	}
	
	void BoardUpdate()
	{
		if(GameData.randomRecipeKey>0)
		{	
			_spriteLeft.spriteName = "key_silver";
			_needLableLeft.text = "x"+GameData.randomRecipeKey.ToString();
		}
		else{
			_spriteLeft.spriteName = "ManaStone";
			_needLableLeft.text = _GM.getRecipeCost[_GM.getRcpCostX].ToString("N0");
		}

		if (GameData.randomCompKey > 0) {
			_spriteRight.spriteName = "key_gold";
			_needLableRight.text = "x"+GameData.randomCompKey.ToString();
		} else {
			_spriteRight.spriteName = "Cash01";
			_needLableRight.text = _GM.getCompCost.ToString("N0");
		}
	}
	
	public void RandomRecipe()
	{
		// A key is spent before any currency, so a player who holds recipe keys never pays mana
		// stones here.
		if(GameData.randomRecipeKey > 0)
		{
            GameData.AddRandomRecipeKey(-1);
			if(_GM.getRcpCostX<4) _GM.getRcpCostX+=1;
			int rcpAct = RandomGetAct();
			_GM.questPrs[5]+=1;
			_GM.AddItem(0,rcpAct);
			_GM.archiveData[6]+=1;
			_GM.googleAnalytics.LogEvent ("use", "getRecipe", "totalFloor", GameData.totalFloor);
			_GM.UIRefresh();
		}
		else if(GameData.manaStoneCurrent>= _GM.getRecipeCost[_GM.getRcpCostX])
		{
			GameData.AddManaStone(-_GM.getRecipeCost[_GM.getRcpCostX]);
			if(_GM.getRcpCostX<4) _GM.getRcpCostX+=1;
			int rcpAct = RandomGetAct();
			_GM.questPrs[5]+=1;
			_GM.AddItem(0,rcpAct);
			_GM.archiveData[6]+=1;
			_GM.googleAnalytics.LogEvent ("use", "getRecipe", "totalFloor", GameData.totalFloor);
			_GM.UIRefresh();
		}
	}

	public void RandomComp()
	{
		if(GameData.randomCompKey>0)
		{
            GameData.AddRandomCompKey(-1);
			int itemTier = _GM.RandomItemTier();
			int itemGet = _GM.RandomGetItem(itemTier);
			_GM.AddItem(1,itemGet);
			_GM.archiveData[7]+=1;
			_GM.googleAnalytics.LogEvent ("use", "getComp", "totalFloor", GameData.totalFloor);
			_GM.UIRefresh();
		}
		else if(GameData.cashCurrent>= _GM.getCompCost)
		{
			UIWindow.GetWindow(UIWindow.WindowID.NeedCash).ShowAlternative ();
			_GM._BuyCashTemScr.BoardUpdate(0, _GM._LngScr.LocalTextDataList (6), _GM.getCompCost);
		}
	}	
		
		
	int RandomGetAct()
	{
		int itemTier = _GM.RandomItemTier();
		return _GM.RandomGetItem(itemTier);
	}
	
}
