using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

public class ItemStatData : MonoBehaviour {

	public SortedDictionary<int,ItemStat> ItemStatList = new SortedDictionary<int, ItemStat>();

	public struct ItemStat{
		public int ID;			//아이템 ID
		public string Cont;			//아이템 설명
		public string Type;			//아이템 유형							--> Weapon, Armor, Accessory
		public float Stat1st;			//아이템종류에 따른 기본 스텟 벨류값		--> weapon : 각 캐릭의 Critical , ear : 각캐릭의 crit Prob, nose : amor, eye : eva prob, mouth : 초당 데미지
		public int    LevLimit;			//장비의 레벨 제한						//각 장비별 유저가 할수있는 레벨이 max치
		public float tier1;			//장비 콤비 bonus1 티어 bonus 값
		public float tier2;			//장비 콤비 bonus2 티어 bonus 값
		public float tier3;			//장비 콤비 bonus3 티어 bonus 값		--> 타입에 따라 공격기하 치명타 등등, 공격력% , critico% , 확률...
		public float tier4;
		public float tier5;
	}


	void Awake() {
		// Loads the bundled ItemStatData text asset and fills ItemStatList keyed by ID, so
		// iteration runs in ascending ID order.
		TextAsset xmlFile = (TextAsset)Resources.Load("ItemStatData",typeof(TextAsset));

		XmlDocument xmlDocItemStat = new XmlDocument();

		xmlDocItemStat.LoadXml(xmlFile.text);

		Debug.Log(xmlFile.text);


		if( xmlDocItemStat != null )
		{

			XmlNodeList noteList = xmlDocItemStat.SelectNodes("/ItemStatData/ItemStat");

			foreach(XmlNode na in noteList)
			{

				ItemStat istat = new ItemStat();

				// Every child element must exist and parse; a missing one gives a null reference
				// and a malformed number makes XmlConvert throw, so one bad row stops the whole
				// load.
				istat.ID = XmlConvert.ToInt32(na["ID"].InnerText);							//아이템 index
				istat.Cont = na["Cont"].InnerText;
				istat.Type = na["Type"].InnerText;
				// XmlConvert parses with invariant culture, so decimals must use a dot whatever
				// the device locale.
				istat.Stat1st = (float)XmlConvert.ToDouble(na["Stat1st"].InnerText);
				istat.LevLimit = XmlConvert.ToInt32(na["LevLimit"].InnerText);
				istat.tier1 = (float)XmlConvert.ToDouble(na["tier1"].InnerText);
				istat.tier2 = (float)XmlConvert.ToDouble(na["tier2"].InnerText);
				istat.tier3 = (float)XmlConvert.ToDouble(na["tier3"].InnerText);
				istat.tier4 = (float)XmlConvert.ToDouble(na["tier4"].InnerText);
				istat.tier5 = (float)XmlConvert.ToDouble(na["tier5"].InnerText);

				// IDs must be unique: SortedDictionary.Add throws on a duplicate ID, which aborts
				// Awake and leaves the table partly filled.
				ItemStatList.Add(istat.ID ,istat);

			}
		}
	}
}
