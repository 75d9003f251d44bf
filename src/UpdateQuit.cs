/*
 * Sends the player to the app's store page and quits; disabling this component also quits the
 * application.
 */
using UnityEngine;

public class UpdateQuit : MonoBehaviour 
{
	public GM _GM;
	
	/// <summary>
	/// Runs whenever the component is disabled, including when its object is deactivated or
	/// destroyed.
	/// </summary>
	void OnDisable()
	{
		Debug.Log("OnDisable()");
		Application.Quit();
	}
	
	public void UpdateQuitAct()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			// _freeChk picks which of two Play Store listings to open; platforms other than
			// Android and iPhone do nothing.
			if(_GM._freeChk)
			{
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.JALRITIA.ThrowingHeroFree");
				Application.Quit();
			}
			else
			{
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.JALRITIA.ThrowingHero");
				Application.Quit();
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			MNIOSNative.RedirectToAppStoreRatingPage(IOSNativeSettings.Instance.AppleId);
			Application.Quit();
		}
	}
}
