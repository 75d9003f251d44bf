using UnityEngine;
using System.Collections.Generic;
using System.Xml;


public  class Char_data : MonoBehaviour {

	//참조할 리스트 선언
	public SortedDictionary<int, CharData> CharDataList = new SortedDictionary<int, CharData>();

	
	//리스트 구조체 선언
	public struct CharData{
		public int ID;          //XML 데이터 그대로 할당
		public int level;       //XML 데이터 그대로 할당
		public double costX;       //XML 데이터 그대로 할당
	}
	
	
	void Awake()
	{
		//Resources 폴더에 Char_data.xml이 들어있음.
		TextAsset Char_dataAsset = (TextAsset)Resources.Load("Char_data", typeof(TextAsset)); //텍스트에셋으로 로드
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver set, external entities and DTDs in the asset are never fetched.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(Char_dataAsset.text); //문자열로 변환

		Debug.Log (Char_dataAsset.text);
		if ( xmlDoc != null ) {  		
			XmlNodeList xmlNodeList = xmlDoc.SelectNodes("/Char_data/Char");
			
			foreach (XmlNode xn in xmlNodeList) {   //Char_data에 있는 노드들을 찾아서 데이터를 옮겨 저장
				CharData tempCharData = new CharData();
				
				// A Char node missing ID, level or costX makes the indexer return null and this
				// line throws.
				tempCharData.ID = XmlConvert.ToInt32(xn["ID"].InnerText);
				tempCharData.level = XmlConvert.ToInt32(xn["level"].InnerText);
				tempCharData.costX = XmlConvert.ToDouble(xn["costX"].InnerText);

				
				// Add throws on a duplicate ID, so every Char node in the XML must carry a unique
				// ID or Awake stops partway through.
				CharDataList.Add(tempCharData.ID, tempCharData); //리스트에 넣기
			}

		}
	}

}
