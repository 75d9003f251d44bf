/*
 * Reads the SpecialCrafts_data XML text asset from Resources during Awake, turns each
 * /SpecialCrafts/SpecialCraft element into a SpecialCraft value and stores it in SpecialCraftList
 * under its ID. Code that reads the list must run after this Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class SpecialCrafts : MonoBehaviour 
{
	public struct SpecialCraft
	{
		public int ID;
		public string name;
		public string cont;
		
		public float stat;
		public float stat1st;
		
		public int mnrType;
		public float needMnr;
		public int levLimit;
		public int cash;
	}
	
	/// <summary>
	/// Kept sorted by ID; Add throws ArgumentException if two elements share an ID.
	/// </summary>
	public SortedDictionary<int, SpecialCraft> SpecialCraftList = new SortedDictionary<int, SpecialCraft>();
	
	void Awake()
	{
		TextAsset textAsset = (TextAsset)Resources.Load("SpecialCrafts_data", typeof(TextAsset));
		XmlDocument xml = new XmlDocument();
		xml.LoadXml(textAsset.text);
		Debug.Log(textAsset.text);
		
		if (xml != null)
		{
			XmlNodeList nodes = xml.SelectNodes("/SpecialCrafts/SpecialCraft");
			
			foreach(XmlNode node in nodes)
			{
				SpecialCraft _special;
				_special = new SpecialCraft();
				
				
				// Every child element must be present, because a missing one makes node[...] null
				// and the InnerText read throws. XmlConvert parses the invariant XML number
				// format, so 1.5 reads as 1.5 on any device locale.
				_special.ID = XmlConvert.ToInt32(node["ID"].InnerText);
				_special.name = node["name"].InnerText;
				_special.cont = node["cont"].InnerText;
				// Parsed as a double, then narrowed to float.
				_special.stat = (float)XmlConvert.ToDouble(node["stat"].InnerText);
				_special.stat1st = (float)XmlConvert.ToDouble(node["stat1st"].InnerText);
				_special.mnrType = XmlConvert.ToInt32(node["mnrType"].InnerText);
				_special.needMnr = (float)XmlConvert.ToDouble(node["needMnr"].InnerText);
				_special.levLimit = XmlConvert.ToInt32(node["levLimit"].InnerText);
				_special.cash = XmlConvert.ToInt32(node["cash"].InnerText);
				SpecialCraftList.Add(_special.ID, _special);

			}
		}
	}
}
