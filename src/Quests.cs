/*
 * Loads quest definitions from the QuestHouse_data XML resource when the component wakes. It reads
 * each /QuestHouse/Quest node's six integer children into a QuestHouse struct and stores it under
 * its ID, sorted by that ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class Quests : MonoBehaviour {

	public struct QuestHouse {
		public int ID;
		public int type;
		public int value;
		public int unit;
		public int rewardType;
		public int reward;
	}

	public SortedDictionary<int, QuestHouse> QuestHouseList = new SortedDictionary<int, QuestHouse>();

	void Awake () {
		TextAsset _textAsset = (TextAsset)Resources.Load("QuestHouse_data", typeof(TextAsset));
		XmlDocument _xmlDoc = new XmlDocument();
		// With no resolver, external entities and DTDs in the XML are not fetched.
		_xmlDoc.XmlResolver = null;
		_xmlDoc.LoadXml(_textAsset.text);
		Debug.Log(_textAsset.text);
		if(_xmlDoc != null)
		{
			XmlNodeList _nodes = _xmlDoc.SelectNodes("/QuestHouse/Quest");
			foreach(XmlNode _node in _nodes)
			{
				QuestHouse _quest = new QuestHouse();
				// A quest that lacks any of these child elements raises a NullReferenceException,
				// and a child with a non-integer value raises a FormatException.
				_quest.ID = XmlConvert.ToInt32(_node["ID"].InnerText);
				_quest.type = XmlConvert.ToInt32(_node["type"].InnerText);
				_quest.value = XmlConvert.ToInt32(_node["value"].InnerText);
				_quest.unit = XmlConvert.ToInt32(_node["unit"].InnerText);
				_quest.rewardType = XmlConvert.ToInt32(_node["rewardType"].InnerText);
				_quest.reward = XmlConvert.ToInt32(_node["reward"].InnerText);
				// Add throws ArgumentException on a repeated ID, which stops loading the remaining
				// quests.
				QuestHouseList.Add(_quest.ID, _quest);
			}
		}
	}
}
