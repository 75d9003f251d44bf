/*
 * Runs the character's speech bubble. WalpredoText shows a random chat line whenever _dripChk
 * allows it and the bubble is free. TutoText raises the bubble's depth for tutorial lines until
 * TutoTextOff restores it, and ComboText shows a combo line for _GM.comboTime. The colour of the
 * bubble sets the three kinds apart.
 */
using UnityEngine;
using System.Collections;

public class WalpredoScr : MonoBehaviour 
{
	public GM _GM;
	public WalpTexts _WalpTexts;
	public UISprite _textBox;
	public UILabel _text;
	public UISprite _mouth;
	public UISprite _face;
	public UIButtonExtended[] _btn = new UIButtonExtended[2];
	
	bool _dripChk = true;
	
	void Start()
	{
		_textBox.gameObject.SetActive(false);
		StartCoroutine(WalpredoText());
	}
	
	IEnumerator WalpredoText()
	{
		// Idle lines start after 10 s, each stays up for 8 s and is followed by a 5 s wait, so
		// they begin at least 13 s apart.
		yield return new WaitForSeconds(10f);
		while(true)
		{
			if(_dripChk && !_textBox.gameObject.activeInHierarchy)
			{
				StartCoroutine(WalpMouth());
				_textBox.gameObject.SetActive(true);
				_textBox.color = new Color(0.46f, 0.46f, 0.46f, 1f);
				_text.text = RandomWalpText();
				string _idleText = _text.text;
				yield return new WaitForSeconds(8f);
				// A tutorial or combo line shown meanwhile keeps the bubble.
				if(_text.text == _idleText)
				{
					_textBox.gameObject.SetActive(false);
				}
			}
		
			yield return new WaitForSeconds(5f);
		}
	}
	
	public string RandomWalpText()
	{
		string _walpText = string.Empty;
		// The drawn number is used directly as a key, so every value Well512.Next(1, Count + 1)
		// can return must be an ID in WalpTextList.
		int _rndInt = (int)(Well512.Next(1, _WalpTexts.WalpTextList.Count + 1));
		
		// For lngNum 0 or 2 types 0 and 1 are accepted, otherwise only type 0; the draw repeats
		// until a match is found and never ends if there is none.
		if(_GM._LngScr.lngNum == 0 || _GM._LngScr.lngNum == 2)
		{
			while(_WalpTexts.WalpTextList[_rndInt].type >= 2)
			{
				_rndInt = (int)(Well512.Next(1, _WalpTexts.WalpTextList.Count + 1));
			}
		}
		else
		{
			while(_WalpTexts.WalpTextList[_rndInt].type != 0)
			{
				_rndInt = (int)(Well512.Next(1, _WalpTexts.WalpTextList.Count + 1));
			}
		}
		
		_walpText = _GM._LngScr.LocalWalpTextList(_rndInt);
		return _walpText;
	}
	
	public void DripToggle(int _chk)
	{
		// A value of 1 allows idle chat; any other value stops it and hides the bubble at once.
		if(_chk == 1)
		{
			_dripChk = true;
		}
		else
		{
			_dripChk = false;
			_textBox.gameObject.SetActive(false);
		}
	}
	
	IEnumerator WalpMouth()
	{
		_mouth.gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);
		_mouth.gameObject.SetActive(false);
		
		yield return 0;
	}
	
	IEnumerator ComboText()
	{
		_GM.SfxPlay(5);
		// Hiding and then reshowing replaces the current line, and the bubble closes after
		// comboTime even if another line has taken it over.
		_textBox.gameObject.SetActive(false);
		StartCoroutine(WalpMouth());
		_textBox.gameObject.SetActive(true);
		_textBox.color = new Color(0.29f, 0.388f, 0.501f, 1f);
		_text.text = _GM._LngScr.LocalTextDataList(550);
		yield return new WaitForSeconds(_GM.comboTime);
		_textBox.gameObject.SetActive(false);
		
		yield return 0;
	}
	
	public void TutoText(int _id)
	{
		// Depths 105 and 106 draw the bubble above widgets of lower depth; TutoTextOff puts back
		// 3, 4, 2 and 3.
		_textBox.depth = 105;
		_text.depth = 106;
		_face.depth = 105;
		_mouth.depth = 106;
		
		_textBox.gameObject.SetActive(false);
		StartCoroutine(WalpMouth());
		_textBox.gameObject.SetActive(true);
		_textBox.color = new Color(0.356f, 0.501f, 0.29f, 1f);
		_text.text = _GM._LngScr.LocalWalpTextList(_id);
	}
	
	public void TutoTextOff()
	{
		_textBox.depth = 3;
		_text.depth = 4;
		_face.depth = 2;
		_mouth.depth = 3;
		
		_textBox.gameObject.SetActive(false);
	}
}
