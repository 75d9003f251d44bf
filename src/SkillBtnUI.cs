/*
 * Drives one skill button each frame from GM's per-skill arrays indexed by _skillID: the skill is
 * ready, active or cooling, and this script counts the active and cooldown timers down itself,
 * flipping GM's flags when they reach zero. A skill whose active time has ended has neither flag
 * set, so it falls into the cooling branch on the next frame.
 */
using UnityEngine;

public class SkillBtnUI : MonoBehaviour {
	public GM _GM;
	public UIButtonExtended _skillBtn;
	public UILabel _skillText;
	public UISprite _top, _mid;
	public int _skillID;
	public float _leftTime;

	void Start () {
	
	}
	
	void Update () {
		if(_GM.coolChk[_skillID] && !_GM.skillActiveChk[_skillID]){
			_skillBtn.isEnabled = true;
			_skillText.enabled = false;	
			_top.fillAmount = 1;
			_mid.fillAmount = 1;
		}else if(!_GM.coolChk[_skillID] && _GM.skillActiveChk[_skillID]){
			_skillBtn.SetState(UIButtonColor.State.Pressed,true);
			_skillText.enabled = true;
			// Over a minute, minutes and seconds are packed as minutes*100+seconds so the "00:00"
			// format prints both: 125 s gives 2*100+5 = 205, shown as 02:05.
			if(_GM.leftSkillTime[_skillID] > 60){
				_leftTime = (int)(_GM.leftSkillTime[_skillID]/60)*100+(_GM.leftSkillTime[_skillID])%60;
				_skillText.text = ((int)_leftTime).ToString("00:00");
			}else{
				_skillText.text = ((int)_GM.leftSkillTime[_skillID]).ToString("00:00");
			}
			if(_GM.leftSkillTime[_skillID]>0){
				_GM.leftSkillTime[_skillID]-=RealTime.deltaTime;
				
				if(_GM.leftSkillTime[_skillID]<0){
					_GM.leftSkillTime[_skillID]=0;
					_GM.skillActiveChk[_skillID]=false;
				}	
			}
			// The fill grows from 0 to 1 as the time runs out: 30 of 120 s left gives 1-0.25 =
			// 0.75.
			_top.fillAmount = 1-_GM.leftSkillTime[_skillID]/_GM.skillTime[_skillID];
           _skillText.color = new Color(0, 1, 0, 1);
		}else{
			_skillBtn.isEnabled = false;
			_skillText.enabled = true;	
			if(_GM.leftCoolTime[_skillID] > 60){
				_leftTime = (int)(_GM.leftCoolTime[_skillID]/60)*100+(int)(_GM.leftCoolTime[_skillID]%60);
				_skillText.text = ((int)_leftTime).ToString("00:00");
			}else{
				_skillText.text = ((int)_GM.leftCoolTime[_skillID]).ToString("00:00");
			}
			if(_GM.leftCoolTime[_skillID]>0){
				_GM.leftCoolTime[_skillID]-=RealTime.deltaTime;
				
				if(_GM.leftCoolTime[_skillID]<0){
					_GM.leftCoolTime[_skillID]=0;
					_GM.coolChk[_skillID]=true;
				}	
			}

			_top.fillAmount = 1-_GM.leftCoolTime[_skillID]/_GM.skillCool[_skillID];
			_mid.fillAmount = 1-_GM.leftCoolTime[_skillID]/_GM.skillCool[_skillID];
           _skillText.color = new Color(0.8f, 0.8f, 0.8f, 1);
           _GM.SkillCoolingCnt();
        }
	}
	public void SkillAct(){
		// Only a ready skill can be fired; firing also advances quest progress slot 8.
		if(_GM.coolChk[_skillID] && !_GM.skillActiveChk[_skillID]){
			Debug.Log("skillAct");
			_GM.SendMessage("SkillActive",_skillID);
			_GM.questPrs[8]++;
		}
	}
}
