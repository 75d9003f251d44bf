/*
 * Plays a three-page intro of fading texts. OnEnable fills the localized labels, resets all eight
 * TweenAlpha fades and holds them still, then plays page 0. Each NextIntro call advances _num and
 * plays the next page. A page hides the previous page's objects, starts its own fades one at a
 * time with introDelay between them, and then shows the next button again. The third NextIntro
 * call hides everything and deactivates the intro.
 */
using UnityEngine;
using System.Collections;

public class IntroScript : MonoBehaviour
{
	public GM _GM;
	public UILabel nextBtn;
	public UILabel[] introText;
	public UILabel[] introSprText;
	public TweenAlpha _00;
	public TweenAlpha _01;
	public TweenAlpha _02;
	public TweenAlpha _03;
	public TweenAlpha _04;
	public TweenAlpha _05;
	public TweenAlpha _06;
	public TweenAlpha _07;
	public float introDelay;
	public float tweenDelay;
	/// <summary>
	/// Holds the page index: 0 to 2 are pages, 3 closes the intro, and higher values only yield.
	/// </summary>
	private int _num=0;
	
	
	public void NextIntro()
	{
		_num+=1;
		StartCoroutine(IntroPlay(_num));
	}
	
	IEnumerator IntroPlay(int _act)
	{
		// The next label is disabled while the page starts its fades and is enabled again after
		// the last delay.
		nextBtn.enabled=false;
		if(_act==0)
		{
		_00.enabled=true;
		yield return new WaitForSeconds(introDelay);
		_01.enabled=true;
		yield return new WaitForSeconds(introDelay);
		_02.enabled=true;
		yield return new WaitForSeconds(introDelay);
		nextBtn.enabled=true;
		
		}
		else if(_act==1)
		{
		_00.enabled=false;
		_01.enabled=false;
		_02.enabled=false;
		
		_00.gameObject.SetActive(false);
		_01.gameObject.SetActive(false);
		_02.gameObject.SetActive(false);
		
		_03.enabled=true;
		yield return new WaitForSeconds(introDelay);
		_04.enabled=true;
		yield return new WaitForSeconds(introDelay);
		_05.enabled=true;
		yield return new WaitForSeconds(introDelay);
		nextBtn.enabled=true;

		}
		else if(_act==2)
		{
		_03.enabled=false;
		_04.enabled=false;
		_05.enabled=false;
		
		_03.gameObject.SetActive(false);
		_04.gameObject.SetActive(false);
		_05.gameObject.SetActive(false);
		
		_06.enabled=true;
		yield return new WaitForSeconds(introDelay);
		_07.enabled=true;
		yield return new WaitForSeconds(introDelay);
		nextBtn.enabled=true;
		// On the last page the button text switches from text 48 to text 50.
		nextBtn.text = _GM._LngScr.LocalTextDataList(50);
		}
		else if(_act==3)
		{
		_06.enabled=false;
		_07.enabled=false;
		_06.gameObject.SetActive(false);
		_07.gameObject.SetActive(false);
		
		gameObject.SetActive(false);
		}
		yield return 0;
	}
	
	
	void OnEnable()
	{
		// Reactivating all eight objects undoes the SetActive(false) calls of an earlier run, so
		// the intro can be shown again.
		_00.gameObject.SetActive(true);
		_01.gameObject.SetActive(true);
		_02.gameObject.SetActive(true);
		_03.gameObject.SetActive(true);
		_04.gameObject.SetActive(true);
		_05.gameObject.SetActive(true);
		_06.gameObject.SetActive(true);
		_07.gameObject.SetActive(true);
		
		// introText needs at least five labels and introSprText at least twelve.
		introText[0].text = _GM._LngScr.LocalTextDataList(901)+"\n"+_GM._LngScr.LocalTextDataList(902);
		introText[1].text = _GM._LngScr.LocalTextDataList(907)+"\n"+_GM._LngScr.LocalTextDataList(908)+"\n"+_GM._LngScr.LocalTextDataList(909);
		introText[2].text = _GM._LngScr.LocalTextDataList(910);
		introText[3].text = _GM._LngScr.LocalTextDataList(912)+"\n"+_GM._LngScr.LocalTextDataList(913)+"\n"+_GM._LngScr.LocalTextDataList(914)+"\n"+_GM._LngScr.LocalTextDataList(915);
		introText[4].text = _GM._LngScr.LocalTextDataList(916)+"\n"+_GM._LngScr.LocalTextDataList(917)+"\n"+_GM._LngScr.LocalTextDataList(918);
		
		introSprText[0].text = _GM._LngScr.LocalTextDataList(906);
		introSprText[1].text = _GM._LngScr.LocalTextDataList(903);
		introSprText[2].text = _GM._LngScr.LocalTextDataList(904);
		introSprText[3].text = _GM._LngScr.LocalTextDataList(905);
		introSprText[4].text = _GM._LngScr.LocalTextDataList(911);
		introSprText[5].text = _GM._LngScr.LocalTextDataList(903);
		introSprText[6].text = _GM._LngScr.LocalTextDataList(904);
		introSprText[7].text = _GM._LngScr.LocalTextDataList(905);
		introSprText[8].text = _GM._LngScr.LocalTextDataList(922);
		introSprText[9].text = _GM._LngScr.LocalTextDataList(919);
		introSprText[10].text = _GM._LngScr.LocalTextDataList(920);
		introSprText[11].text = _GM._LngScr.LocalTextDataList(921);
		nextBtn.text = _GM._LngScr.LocalTextDataList(48);
		
		_00.duration=tweenDelay;
		_01.duration=tweenDelay;
		_02.duration=tweenDelay;
		_03.duration=tweenDelay;
		_04.duration=tweenDelay;
		_05.duration=tweenDelay;
		_06.duration=tweenDelay;
		_07.duration=tweenDelay;
		
		// Each fade is reset to its start value and then disabled, so nothing shows until its page
		// enables it.
		_00.ResetToBeginning();
		_01.ResetToBeginning();
		_02.ResetToBeginning();
		_03.ResetToBeginning();
		_04.ResetToBeginning();
		_05.ResetToBeginning();
		_06.ResetToBeginning();
		_07.ResetToBeginning();
		
		_00.enabled=false;
		_01.enabled=false;
		_02.enabled=false;
		_03.enabled=false;
		_04.enabled=false;
		_05.enabled=false;
		_06.enabled=false;
		_07.enabled=false;
		
		// Resetting _num makes the first NextIntro after any re-enable play page 1.
		_num=0;
		nextBtn.enabled=false;
		StartCoroutine(IntroPlay(_num));
	}
	
	
	void OnDisable()
	{
	}
}
