/*
 * Loads the Enemy_data XML from Resources once in Awake and stores one EnemyData per Enemy node,
 * keyed and sorted by ID, for Enemy's stat and gold formulas to look up.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Xml;
using System.Collections.Generic;

public class Enemy_data : MonoBehaviour {
	public SortedDictionary<int, EnemyData> EnemyDataList = new SortedDictionary<int, EnemyData>();
	public struct EnemyData {
		public int ID;
		public int floor;
		public int grade;
		public double goldX;
		public int gradeX;
		public double charCostX;
	}

	void Awake () {
		TextAsset textAsset = (TextAsset)Resources.Load("Enemy_data", typeof(TextAsset));

		XmlDocument xmlDocument = new XmlDocument() ;
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(textAsset.text);
		Debug.Log(textAsset.text);

		if (xmlDocument != null) {
			XmlNodeList nodes = xmlDocument.SelectNodes( "/Enemy_data/Enemy" );
			foreach ( XmlNode node in nodes ) {
				EnemyData _Enemy_data;
				_Enemy_data = new EnemyData();
				_Enemy_data.ID = XmlConvert.ToInt32(node["ID"].InnerText);
				_Enemy_data.floor = XmlConvert.ToInt32(node["floor"].InnerText);
				_Enemy_data.grade = XmlConvert.ToInt32(node["grade"].InnerText);
				_Enemy_data.goldX = XmlConvert.ToDouble(node["goldX"].InnerText);
				_Enemy_data.gradeX = XmlConvert.ToInt32(node["gradeX"].InnerText);
				_Enemy_data.charCostX = XmlConvert.ToDouble(node["charCostX"].InnerText);

				// Add throws on a repeated ID, and a missing child element fails on a null node,
				// so each Enemy node needs all six fields and a unique ID.
				EnemyDataList.Add(_Enemy_data.ID, _Enemy_data);
			}
		}
	}
}
