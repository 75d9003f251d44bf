/*
 * Loads the soldier skill table from the SoldierSkillData text asset in Resources when the object
 * wakes, one SoldierSkill per /SoldierSkillData/SoldierSkill node, keyed and sorted by ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class SoldierSkillData : MonoBehaviour {
	
	public struct SoldierSkill {
		public int ID;
		public string Cont;
		public float tier1,tier2,tier3,tier4,tier5;
		public string res;
	};
	
	public SortedDictionary<int, SoldierSkill> SoldierSkillList = new SortedDictionary<int, SoldierSkill>();
	
	private void Awake(){
		TextAsset _SoldierSkilllist = (TextAsset)Resources.Load("SoldierSkillData", typeof(TextAsset));  
		XmlDocument doc = new XmlDocument();
		// With no resolver, no external references in the XML are fetched.
		doc.XmlResolver = null;
		
		doc.LoadXml(_SoldierSkilllist.text);  
		
		Debug.Log(_SoldierSkilllist.text);  
		if(doc!=null){
			
			XmlNodeList nodes = doc.SelectNodes("/SoldierSkillData/SoldierSkill");
			
			
			foreach (XmlNode node in nodes) {
				
				SoldierSkill map = new SoldierSkill();
				// Numbers are read with XmlConvert, so they use XML's culture-free format; a
				// missing child element throws, and a repeated ID makes Add throw.
				map.ID = XmlConvert.ToInt32(node["ID"].InnerText);
				map.Cont = node["Cont"].InnerText;
				map.tier1 = (float)XmlConvert.ToDouble(node["tier1"].InnerText);
				map.tier2 = (float)XmlConvert.ToDouble(node["tier2"].InnerText);
				map.tier3 = (float)XmlConvert.ToDouble(node["tier3"].InnerText);
				map.tier4 = (float)XmlConvert.ToDouble(node["tier4"].InnerText);
				map.tier5 = (float)XmlConvert.ToDouble(node["tier5"].InnerText);
				map.res = node["res"].InnerText;
				
				SoldierSkillList.Add(map.ID, map);
			}
			
		}
	}
}
