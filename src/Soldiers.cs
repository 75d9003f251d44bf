/*
 * Loads the soldier table from the Soldiers text asset in Resources on Awake, one SoldierData per
 * /Soldiers/Soldier node, keyed and sorted by Soldier_ID; SoldierPopUp and SoldierScript read each
 * soldier's RES_NUM from it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class Soldiers : MonoBehaviour {
	
	public struct SoldierData {
		public int Soldier_ID;      
		public string NAME;
		public string RES_NUM;
		public double HP;
		public double ATK;
		public double MOV;
		public double RT;
		public double COST;
		public double addHP;
		public double addATK;
		public double addCOST;
		/// <summary>
		/// Base HP, attack and cost scaled by the soldier's ID, filled in Awake.
		/// </summary>
		public double sHPMax, sATK, sCOST;
		public float sCRI;
	};
	
	public SortedDictionary<int, SoldierData> SoldierDataList = new SortedDictionary<int, SoldierData>();
	
	private void Awake(){
		TextAsset _Soldierlist = (TextAsset)Resources.Load("Soldiers", typeof(TextAsset));  
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		
		doc.LoadXml(_Soldierlist.text);  
		
		Debug.Log(_Soldierlist.text);  
		if(doc!=null){
			
			XmlNodeList Soldierlist = doc.SelectNodes("/Soldiers/Soldier");
			
			foreach (XmlNode node in Soldierlist) {
				
				SoldierData map = new SoldierData();
				map.Soldier_ID = XmlConvert.ToInt32(node["Soldier_ID"].InnerText);      
				map.NAME = node["NAME"].InnerText;
				map.RES_NUM = node["RES_NUM"].InnerText;
				map.HP = XmlConvert.ToDouble(node["HP"].InnerText);
				map.ATK = XmlConvert.ToDouble(node["ATK"].InnerText);
				map.MOV = XmlConvert.ToDouble(node["MOV"].InnerText);
				map.RT = XmlConvert.ToDouble(node["RT"].InnerText);
				map.COST = XmlConvert.ToDouble(node["COST"].InnerText);
				map.addHP = XmlConvert.ToDouble(node["addHP"].InnerText);
				map.addATK = XmlConvert.ToDouble(node["addATK"].InnerText);
				map.addCOST = XmlConvert.ToDouble(node["addCOST"].InnerText);
				// Base stats double for each ID step above 1: ID 3 with HP 100 gets sHPMax 100*2^2
				// = 400.
				map.sHPMax = map.HP * Mathf.Pow(2,map.Soldier_ID-1);
				map.sATK = map.ATK * Mathf.Pow(2,map.Soldier_ID-1);
				map.sCOST = map.COST * Mathf.Pow(2,map.Soldier_ID-1);
				// Every soldier gets the same crit value of 5.
				map.sCRI = 5f;
				
				// A repeated Soldier_ID makes Add throw, and a missing child element throws as
				// well.
				SoldierDataList.Add(map.Soldier_ID, map);
			}
			
		}
	}
	
	private void Start() {
	}
	
	private void Update() {
	}
}
