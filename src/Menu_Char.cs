using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class Menu_Char : MonoBehaviour {

	public int[] menuLevList;
	/// <summary>
	/// Keyed by menu ID; a duplicate ID in the XML makes Add throw during Awake.
	/// </summary>
	public SortedDictionary<int,MenuChar> Menu_CharList = new SortedDictionary<int, MenuChar>();

	public struct MenuChar{
		public int ID;						//메뉴캐릭 ID
		public string NAME;					//메뉴캐릭 이름
		public string CONTENT;				//메뉴캐릭 설명
		public int TYPE;						//메뉴캐릭 유형
			//	-1 : 기본캐릭
			//	0 : 곡괭이
			//	1 : 스킬
			//	2 : 튜토리얼
			//	3 : 미니게임
			//	4 :카지노 슬롯
			//	5 : 카지노 뽑기
			//	6 : 스토리지 
			//	7:  게시판(이벤트)
			//	8 : 랭킹
			//	9 : QnA
			//	10 : config
			//	11 : 파일
			//	12 : 낡은락커
			//	13 : 곡괭이3
			//	14 : 제작대
			//	15 : 오토아밥
		public double LEV_LIMIT;			//등급제한 X값
		public double COST_X;				//비용발생 X값
		public double TIME_X;				//시간 X값
		public double CHAR_X;				//캐릭터 X값
		public double BAG_X;					//가방 X값
		public double MINER_X;				//곡괭이 X값
		public double STORAGE_X;			//보관함 X값
		public double SKILL_X;				//스킬 X값
	}

	// Use this for initialization
	void Awake () {
	
		// Every listed child element must exist, and numbers must use invariant formatting or
		// XmlConvert throws.
		TextAsset xmlFile = (TextAsset)Resources.Load("Menu_Char",typeof(TextAsset));

		XmlDocument xmlDocMenuChar = new XmlDocument();

		xmlDocMenuChar.LoadXml(xmlFile.text);

		Debug.Log(xmlFile.text);



		if( xmlDocMenuChar != null )
		{
			XmlNodeList noteList = xmlDocMenuChar.SelectNodes("/Menu_Char/Menu");
			foreach(XmlNode na in noteList)
			{
				MenuChar menu = new MenuChar();

				menu.ID = XmlConvert.ToInt32(na["ID"].InnerText);							//메뉴 index
				menu.NAME = na["NAME"].InnerText;
				menu.CONTENT = na["CONTENT"].InnerText;
				menu.TYPE = XmlConvert.ToInt32(na["TYPE"].InnerText);
				menu.LEV_LIMIT = XmlConvert.ToDouble(na["LEV_LIMIT"].InnerText);
				menu.COST_X = XmlConvert.ToDouble(na["COST_X"].InnerText);
				menu.TIME_X = XmlConvert.ToDouble(na["TIME_X"].InnerText);
				menu.CHAR_X = XmlConvert.ToDouble(na["CHAR_X"].InnerText);
				menu.BAG_X = XmlConvert.ToDouble(na["BAG_X"].InnerText);
				menu.MINER_X = XmlConvert.ToDouble(na["MINER_X"].InnerText);
				menu.STORAGE_X = XmlConvert.ToDouble(na["STORAGE_X"].InnerText);
				menu.SKILL_X = XmlConvert.ToDouble(na["SKILL_X"].InnerText);

				Menu_CharList.Add(menu.ID ,menu);
			}

			// Needs a row with ID 6; without one the indexer throws KeyNotFoundException after the
			// table has loaded.
			Debug.Log(Menu_CharList[6].NAME);
		}
	}
	
	void Start () {
	}

	void Update () {
	
	}


}
