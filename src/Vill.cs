/*
 * Loads the Vill_Upgrade XML asset in Awake and stores each /Vill_Upgrade/Upgrade element as an
 * Upgrade in Vill_UpgradeList, keyed by Vill_ID; Start and Update do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class Vill : MonoBehaviour 
{
	public struct Upgrade
	{
		public int Vill_ID;
		public string NAME;
		public double WORTH;
		public string TYPE;
		public int CAPACITY;
	}
	
	public SortedDictionary<int, Upgrade> Vill_UpgradeList = new SortedDictionary<int, Upgrade>();
	
	void Awake()
	{
		TextAsset textAsset = (TextAsset)Resources.Load("Vill_Upgrade", typeof(TextAsset));
		XmlDocument xml = new XmlDocument();
		xml.LoadXml(textAsset.text);
		Debug.Log(textAsset.text);
		
		if (xml != null)
		{
			XmlNodeList nodes = xml.SelectNodes("/Vill_Upgrade/Upgrade");
			
			foreach(XmlNode node in nodes)
			{
				Upgrade _upgrade;
				
				_upgrade = new Upgrade();
				
				_upgrade.Vill_ID = XmlConvert.ToInt32(node["Vill_ID"].InnerText);
				_upgrade.NAME = node["NAME"].InnerText;
				// WORTH stays a double, where SpecialCrafts narrows its numbers to float.
				_upgrade.WORTH = XmlConvert.ToDouble(node["WORTH"].InnerText);
				_upgrade.TYPE = node["TYPE"].InnerText;
				_upgrade.CAPACITY = XmlConvert.ToInt32(node["CAPACITY"].InnerText);
				
				// A repeated Vill_ID makes Add throw.
				Vill_UpgradeList.Add(_upgrade.Vill_ID, _upgrade);
			}
			
			// Throws KeyNotFoundException when no entry has ID 6, after the list has already been
			// filled.
			Debug.Log(Vill_UpgradeList[6].NAME);
		}
	}
	
	void Start () 
	{
		
	}

	void Update () 
	{
		
	}
}
