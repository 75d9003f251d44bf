/*
 * Chooses the daily quests. QuestResetManager compares today's yyyyMMdd number with _GM.lastDay.
 * It either picks fresh distinct quest IDs, clearing completion and progress and saving them, or
 * reloads the stored set. It then refreshes each visible Board_DQ with _GM.questID at its index.
 */
using UnityEngine;

public class DQScript : MonoBehaviour {

	public GM             _GM;
	public DailyQuests       _DailyQuests;
	public GameObject[]   _boardSet;
	
	double nowDay;
	
	public void QuestResetManager(){
		// A yyyyMMdd number grows with each later day, so a plain greater-than test detects a new
		// day; lastDay 0 means no day was saved.
		nowDay = System.Convert.ToDouble(System.DateTime.Now.ToString ("yyyyMMdd"));
		if(_GM.lastDay == 0){
			QuestReset ();
		}
		else if(nowDay > _GM.lastDay){
			QuestReset ();
		}
		else{
			QuestContinue();
		}
	}
	
	private void QuestReset(){//일일 퀘스트 리셋 (날짜 변경시)
		Debug.Log("QuestReset()");
		_GM.lastDay = nowDay;
		
		PickQuest(_DailyQuests.DailyQuestList.Count, _GM.questID.Length);
		
		for(int i = 0; i < _GM.compChk.Length; i++ ){
			_GM.compChk[i] = 0;
		}
		
		for(int i = 0; i < _boardSet.Length; i++){
			if(_boardSet[i].activeInHierarchy){
				_boardSet[i].GetComponent<Board_DQ>()._id = _GM.questID[i];
				_boardSet[i].GetComponent<Board_DQ>().BoardUpdate();
			}
		}

		for(int i = 0; i < _GM.questPrs.Length; i++ ){
			_GM.questPrs[i] = 0;
		}
		_GM.SaveQuest();

	}
	
	private void QuestContinue(){
		if(!(_GM.loadQuestChk)){
			_GM.LoadQuest();
		}
		for(int i = 0; i < _boardSet.Length; i++){
			if(_boardSet[i].activeInHierarchy){
				_boardSet[i].GetComponent<Board_DQ>()._id = _GM.questID[i];
				_boardSet[i].GetComponent<Board_DQ>().BoardUpdate();
			}
		}
	}
	
	
	/// <summary>
	/// Draws _pick values and redraws any value that equals an earlier pick, so the IDs are
	/// distinct; the range must hold at least _pick values or the loop cannot finish.
	/// </summary>
	private void PickQuest(int _length, int _pick){
		int[] _picked = new int[_pick];		
		for(int i = 0; i < _pick; i++){
			if(i == 0){
				_picked[i] = (int)Well512.Next(0, _length);
				_GM.questID[i] = _picked[i];
			}
			else if(i > 0){
				bool _unique = false;
				while(!_unique){
					_picked[i] = (int)Well512.Next(0, _length);
					int _diffCnt = 0;
					for(int j = 0; j < i; j++){
						if(_picked[i] != _picked[j]){
							_diffCnt++;
						}
					}
					if(_diffCnt == i){
						_GM.questID[i] = _picked[i];
						_unique = true;
					}
				}
			}
		}
		
		for(int i = 0; i < _pick; i++){
			Debug.Log( _GM.questID[i]);
		}
	}
}
