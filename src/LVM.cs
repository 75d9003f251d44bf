using UnityEngine;

public class LVM : MonoBehaviour {

	public int _LEVEL = 1;
	public int _C_EXP;
	public int _NEED_EXP;
	public int _TOTAL_EXP = 10;


	// Use this for initialization
	void Start () {
		_LEVEL = PlayerPrefs.GetInt("_Level", _LEVEL);

		// With _LEVEL 3: need = 5*9 + 5*3 = 60 and total = 30, since the first term is multiplied
		// by zero.
		_NEED_EXP = 5 * _LEVEL*_LEVEL + 5 * _LEVEL;
		_TOTAL_EXP= 0 * _LEVEL * (_LEVEL - 1) + 10 * _LEVEL;

	}
	
	// Update is called once per frame
	void Update () {
		
		// One level a frame: the threshold grows by this level's need, then the new level's need applies.
		if(_C_EXP >= _TOTAL_EXP)
		{
			_TOTAL_EXP = _TOTAL_EXP + _NEED_EXP;
			_LEVEL++;
			_NEED_EXP = 5 * _LEVEL*_LEVEL + 5 * _LEVEL;
			PlayerPrefs.SetInt("_Level", _LEVEL);
			PlayerPrefs.Save();
		}

	}

	void EventSave(){
		PlayerPrefs.SetInt("_C_Exp", _C_EXP);
		PlayerPrefs.Save();
	}
}
