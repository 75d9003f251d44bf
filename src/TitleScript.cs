/*
 * Runs the title loading screen. Start puts one random character sprite on both images and begins
 * loading build scene 2 with activation held back. Update fills _top slowly while loading and at
 * double speed once loading is ready, then starts LoadingDone, which sets the animator's _chk
 * flag. The new scene replaces this one only when SceneActive is called.
 */
using UnityEngine;
using System.Collections;

public class TitleScript : MonoBehaviour 
{
	private float _t = 0f;
	
	public UISprite _top;
	public UISprite _bot;
	public UILabel _text;
	public TweenAlpha _tween;
	public Animator _animator;
	
	AsyncOperation _async;
	bool _loadingDone = false;
	
	public string[] _loadingCharName;
	public float _time = 4f;
	bool _Chk = true;
	string _charName = "char_Walpredo";
	
	void Start()
	{
		RandomLoadingChar();
		StartCoroutine(LoadingPrs());
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			ISN_LocalNotificationsController.Instance.RequestNotificationPermissions();
		}
	}
	
	void RandomLoadingChar()
	{
		// Random.Range with ints excludes its upper bound, so any index can be picked; an empty
		// array throws.
		_charName = _loadingCharName[Random.Range(0, _loadingCharName.Length)];
		_top.spriteName = _charName;
		_bot.spriteName = _charName;
		
		Debug.Log(_charName);
	}
	
	IEnumerator LoadingPrs()
	{
		_async = Application.LoadLevelAsync(2);
		_async.allowSceneActivation = false;
		
		_loadingDone = false;
		
		// With allowSceneActivation off, progress stops at 0.9, so this loop is the wait for the
		// load to finish.
		while(_async.progress < 0.9f)
		{
			Debug.Log(_async.progress);
			yield return new WaitForSeconds(0.1f);
		}
		
		_loadingDone = true;
		
		Debug.Log("done");
		yield return 0;
	}
	
	void Update()
	{
		if(_Chk)
		{
			if(!_loadingDone)
			{
				if(_t < _time)
				{
					
					_t += Time.deltaTime;
					// Dividing by _time*1.1 keeps the bar short of full while loading: with _time
					// 4, _t stops at 4 and the fill at about 0.91.
					_top.fillAmount = _t/(_time*1.1f);
				}
			}
			else
			{
				if(_t < _time)
				{
					// If loading ends at _t 2 of 4, the rest takes 1 second and the fill jumps
					// from 0.45 to 0.5, then climbs to 1.
					_t += Time.deltaTime*2;
					_top.fillAmount = _t/(_time);
				}
				else 
				{
					_Chk = false;
					StartCoroutine(LoadingDone());
				}
			}
		}
	}
	
	IEnumerator LoadingDone()
	{
		_top.fillAmount = 1;
		yield return new WaitForSeconds(1);
		
		_tween.enabled = false;
		_animator.SetBool("_chk", true);
		
		yield return 0;
	}
	
	public void SceneActive()
	{
		_async.allowSceneActivation = true;
	}
}
