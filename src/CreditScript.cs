/*
 * Scrolls a credits panel upward and fills its label with supporter names taken from WalpTexts
 * entries of the resp type. It hides the door once the panel passes y 144 and disables itself past
 * y 2800.
 */
using UnityEngine;

public class CreditScript : MonoBehaviour {
	public WalpTexts _WalpTexts;
	public GameObject _Cont;
	public UILabel _text;
	public float _speed;
	
	public string[] _drip;
	public GameObject _door;
	
	public int _cnt;
	
	void FixedUpdate(){
		// Scaling by Time.deltaTime makes _speed a rate in units per second.
		_Cont.transform.Translate(0, Time.deltaTime * _speed, 0);
		if(_Cont.transform.localPosition.y >= 2800){
			SelfDisable();
		}
		if(_Cont.transform.localPosition.y >= 144){
			_door.SetActive(false);
		}
	}
	
	void OnEnable(){
		// Restarts the scroll from y -1230 on every enable.
		_Cont.transform.localPosition = new Vector3(0f, -1230f, 0f);
	}
	
	void Start () {
		_Cont.transform.localPosition = new Vector3(0f, -1230f, 0f);
		_cnt = _WalpTexts.WalpTextList.Count;
		System.Array.Resize<string> (ref _drip, _cnt);
		for(int i = 0; i < _cnt; i++){
			// Looks up keys 1 to _cnt; a resp name that is already stored leaves its slot null,
			// which adds nothing when the names are joined below.
			if(_WalpTexts.WalpTextList[i + 1].type == (int) WalpTexts.CommentType.resp){
				if(SameTest(" " + _WalpTexts.WalpTextList[i + 1].name) == false){//중복되지 않으면 추가
					_drip[i] = " " + _WalpTexts.WalpTextList[i + 1].name;
				}
			}
			else{
				_drip[i] = string.Empty;
			}
		}
		
		string _allText = "후원자가람 후원자나래\n후원자다온";
		for(int i = 0; i < _cnt; i++){
			_allText += _drip[i];
		}
		_allText += "후원자라온 후원자마루 후원자바다 후원자사랑 후원자아라 후원자자람 후원자차누 후원자타리 후원자파랑 후원자하늘";
		_text.text = _allText;
	}
	
	bool SameTest(string _text){//텍스트 중복체크
		bool _ok = false; //문자열 중복체크
		int _sameCnt = 0;
		for(int j = 0; j < _cnt; j++){
			if(_text == _drip[j]){
				_sameCnt++;
			}
		}
		// The array is checked before the new entry is stored, so one earlier copy skips the name.
		if(_sameCnt > 0){
			_ok = true;
		}
		return _ok;
	}
	
	public void SelfDisable(){
		gameObject.SetActive(false);
	}
}
