using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Loads the mascot's lines from WalpText in Awake, keyed by ID.
/// </summary>
public class WalpTexts : MonoBehaviour 
{
	/// <summary>
	/// Values of the table's type column: 0 chat in every language, 1 chat in Korean and Japanese only,
	/// 2 a sponsor name for the credit roll, 3 a tutorial line.
	/// </summary>
	public enum CommentType { chat = 0, localChat = 1, resp = 2, tuto = 3 }

	public struct WalpText
	{
		public int ID;
		public int type;
		public string name;
		public string KOR;
		public string JPN;
		public string ENG;
		public string CHN;
		public string CHN2;
	}
	
	public SortedDictionary<int, WalpText> WalpTextList = new SortedDictionary<int, WalpText>();
	
	void Awake()
	{
		TextAsset textAsset = (TextAsset)Resources.Load("WalpText", typeof(TextAsset));
		XmlDocument xml = new XmlDocument();
		xml.LoadXml(textAsset.text);
		Debug.Log(textAsset.text);
		
		if (xml != null)
		{
			// Only Text elements directly under the WalpText root are read, and each one must have
			// every child.
			XmlNodeList nodes = xml.SelectNodes("/WalpText/Text");
			
			foreach(XmlNode node in nodes)
			{
				WalpText _walpText;
				_walpText = new WalpText();
				
				
				_walpText.ID = XmlConvert.ToInt32(node["ID"].InnerText);
				_walpText.type = XmlConvert.ToInt32(node["type"].InnerText);
				_walpText.name = node["name"].InnerText;
				_walpText.KOR = node["KOR"].InnerText;
				_walpText.JPN = node["JPN"].InnerText;
				_walpText.ENG = node["ENG"].InnerText;
				_walpText.CHN = node["CHN"].InnerText;
				_walpText.CHN2 = node["CHN2"].InnerText;
				
				// RandomWalpText picks IDs from 1 to the count, so IDs should run from 1 to the
				// count without gaps.
				WalpTextList.Add(_walpText.ID, _walpText);
			}
		}
	}
}
