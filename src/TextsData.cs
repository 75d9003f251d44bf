/*
 * Loads the Text_data XML asset in Awake and stores each /TextData/Text element as a TextData in
 * TextDataList, keyed by ID, with one string per language column.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class TextsData : MonoBehaviour 
{
	public struct TextData
	{
		public int ID;
		public int type;
		public string ENG;
		public string KOR;
		public string JPN;
		public string CHN;
		public string CHN2;
	}
	
	public SortedDictionary<int, TextData> TextDataList = new SortedDictionary<int, TextData>();
	
	void Awake()
	{
		TextAsset textAsset = (TextAsset)Resources.Load("Text_data", typeof(TextAsset));
		XmlDocument xml = new XmlDocument();
		xml.LoadXml(textAsset.text);
		Debug.Log(textAsset.text);
		
		if (xml != null)
		{
			XmlNodeList nodes = xml.SelectNodes("/TextData/Text");
			
			foreach(XmlNode node in nodes)
			{
				TextData _text;
				_text = new TextData();
				
				
				// A missing child element throws on its InnerText read, and a repeated ID makes
				// the Add below throw.
				_text.ID = XmlConvert.ToInt32(node["ID"].InnerText);
				_text.type = XmlConvert.ToInt32(node["type"].InnerText);
				
				// InnerText joins the text of any nested nodes, so markup inside a language
				// element is dropped.
				_text.ENG = node["ENG"].InnerText;
				_text.KOR = node["KOR"].InnerText;
				_text.JPN = node["JPN"].InnerText;
				_text.CHN = node["CHN"].InnerText;
				_text.CHN2 = node["CHN2"].InnerText;
				TextDataList.Add(_text.ID, _text);

			}
		}
	}
}
