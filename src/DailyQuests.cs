using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class DailyQuests : MonoBehaviour {

	//참조할 리스트 선언
	public SortedDictionary<int, DailyQuest> DailyQuestList = new SortedDictionary<int, DailyQuest>();

	
	//리스트 구조체 선언
	public struct DailyQuest
	{
		public int ID;          //번호
		public string content;     //퀘스트 내용
		/// <summary>
		/// questX selects the quest kind; the meaning of each number is listed in the comment
		/// beside it.
		/// </summary>
		public int questX; //0(층), 1(몬스터), 2(터렛), 3(스킬사용), 4(노어8), 5(개발소장), 6(개발부장), 7(개발차장), 8(시리아), 9(서브캐릭), 10(Lv), 11(Lv, 제작)
		public int reward;
		public int textId; //language와 textId에서 불러옴
	}
	
	
	void Awake()
	{
		//Resources 폴더에 DailyQuest_data.xml이 들어있음.
		TextAsset DailyQuest_dataAsset = (TextAsset)Resources.Load("DailyQuest_data", typeof(TextAsset)); //텍스트에셋으로 로드
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		// Resolver is null, so DTDs and external entities are never resolved.
		xmlDoc.LoadXml(DailyQuest_dataAsset.text); //문자열로 변환

		Debug.Log (DailyQuest_dataAsset.text);
		if ( xmlDoc != null ) {  		
			XmlNodeList xmlNodeList = xmlDoc.SelectNodes("/DailyQuest/Quest");
			
			foreach (XmlNode xn in xmlNodeList) {   //DailyQuest에 있는 노드들을 찾아서 데이터를 옮겨 저장
				DailyQuest tempDailyQuest = new DailyQuest();
				
				tempDailyQuest.ID = XmlConvert.ToInt32(xn["ID"].InnerText);
				tempDailyQuest.content = xn["content"].InnerText;
				tempDailyQuest.questX = XmlConvert.ToInt32(xn["questX"].InnerText);
				tempDailyQuest.reward = XmlConvert.ToInt32(xn["reward"].InnerText);
				tempDailyQuest.textId = XmlConvert.ToInt32(xn["textId"].InnerText);

				// Add throws on a duplicate ID, and every Quest node needs all five child
				// elements.
				DailyQuestList.Add(tempDailyQuest.ID, tempDailyQuest); //리스트에 넣기
			}

		}
	}

}
