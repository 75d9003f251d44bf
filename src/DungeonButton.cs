/*
 * Represents one dungeon floor. The UI event chosen by trigger makes the player attack this floor,
 * and the floor number sets its label and sprite. Entering Soldiers are told the floor, and sendGM
 * asks the GM to build the next floor when this one is the newest.
 */
using UnityEngine;
using System.Collections;

public class DungeonButton : MonoBehaviour {

	// player obj
	public PlayerController _PlayerController;

	// GM obj 
	public GM           _GM;

	public UILabel         _floorNumTxt;
	public UISprite        _dgFloor;
	public UISprite        _leftWall;
	public UISprite        _rightWall;
	public GameObject   _eff;

	
	public GameObject   chest01;
	public GameObject   chest02;
	public GameObject   _demon;
	public GameObject   _finger;
	public GameObject _centerObj;
	public GameObject _doorLeftObj;
	public GameObject _doorRightObj;
	
	// floorNum Slot 0~99
	public int floorNum = 1;

 	// floorNum 별 몬스터 data 몬스터 배열이 들어가네용  
	public GameObject[] enemyObj = new GameObject[10];
	
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}
	
	// What triggers the call
	public Trigger trigger = Trigger.OnClick;
	
	// Whether the class has been started or not yet
	private bool mStarted = false;	

	void Start ()
	{
		mStarted = true;
		_PlayerController = GameObject.Find("Player").GetComponent<PlayerController>();
	
		StartCoroutine (CenterOff ());

		_GM = GameObject.Find ("GM").GetComponent<GM>();
		// Floor 3 reads "B3".
		_floorNumTxt.text = "B" + floorNum;
	}

	void OnEnable ()
	{
		// mStarted keeps the hover check from running before Start has set _PlayerController.
		if (mStarted) OnHover(UICamera.IsHighlighted(gameObject));
	}
	
	void OnHover (bool isOver)
	{
		if (enabled)
		{
			if (isOver && trigger == Trigger.OnMouseOver ||
			   !isOver && trigger == Trigger.OnMouseOut)
			{
				Send();
			}
		}
	}
	
	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if (isPressed && trigger == Trigger.OnPress ||
			   !isPressed && trigger == Trigger.OnRelease) Send();
		}
	}
	
	void OnSelect (bool isSelected)
	{
		// Deselection always counts as leaving; selection counts as hovering only under the
		// controller scheme.
		if (enabled && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
			OnHover(isSelected);
	}
	
	void OnClick ()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}
	
	void OnDoubleClick ()
	{
		if (enabled && trigger == Trigger.OnDoubleClick) Send();
	}

	void Send ()
	{
		_PlayerController.PlayerAttack (floorNum);

	}
	
	void FloorNumUpdate (int makeFloorNum)
	{
		floorNum = makeFloorNum;
		DungeonBG(makeFloorNum);
	}
	
	IEnumerator CenterOff () {
		_eff.SetActive(true);
		yield return new WaitForSeconds (0.4f);
		_eff.SetActive(false);
	}
	
	void sendGM ()
	{
		// Only the newest floor, whose number equals the count of built floors, extends the
		// dungeon, and only below floorLimit; questPrs[3] counts each new floor.
		if (floorNum == _GM.dFloorM.Length && floorNum < _GM.floorLimit) {  
			_GM.questPrs[3]++;
			_GM.SendMessage("floorMaker", floorNum);
			_GM.SendMessage("StageMsg");
		}		
	}
	void OnTriggerEnter (Collider other) {
		if(other.CompareTag ("Soldier")){
			other.SendMessage("floorInfoGet", floorNum);
		}
	}
	
	void DungeonColor (int _num) {
		// Even floors get the tint; odd floors keep their current colors.
		if(_num % 2 == 0){
			_dgFloor.color = new Color (225f / 255f, 187f / 255f, 167f / 255f, 1);
			_leftWall.color = new Color (225f / 255f, 187f / 255f, 167f / 255f, 1);
			_rightWall.color = new Color (225f / 255f, 187f / 255f, 167f / 255f, 1);
		}
	}
	
	void DungeonBG(int _num){//던전 배경 - 던전보스, 필드보스 
		// Multiples of 5 are boss floors, and multiples of 100 use the second sprite: 15 gives
		// Boss00, 200 gives Boss01 and 7 gives the plain floor.
		if(_num % 5 == 0){
			if(_num % 100 == 0){
				_dgFloor.spriteName = "Floor_Dungeon_Boss01";
			}
			else{
				_dgFloor.spriteName = "Floor_Dungeon_Boss00";
			}
		}
		else{
			_dgFloor.spriteName = "Floor_Dungeon";

		}
	}
	
	public void DemonAct(){
		_demon.SetActive(true);
		_doorRightObj.SetActive(false);
	}

}
