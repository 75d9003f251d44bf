/*
 * Shows a native message box with a title and text on Android, iPhone and tvOS; on other platforms
 * it shows nothing.
 */
using UnityEngine;

public class PopUpScript : MonoBehaviour {

	public static void PopUpMessageCreat (string _title, string _context) {
		if(Application.platform == RuntimePlatform.Android) 
		{
			AndroidMessage.Create(_title, _context);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			IOSMessage.Create(_title, _context);
		}
		else if(Application.platform == RuntimePlatform.tvOS) 
		{
			IOSMessage.Create(_title, _context);
		}
	}
}
