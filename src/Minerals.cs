/*
 * Loads the Minerals XML text asset in Awake and turns each /Minerals/Mineral node into a Mineral,
 * keyed and sorted by ID. Every child element read below must exist and parse.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class Minerals : MonoBehaviour {


	/// <summary>
	/// Not filled here. MnrList reads its first 13 entries for display.
	/// </summary>
	public int[] userMineral;

	public SortedDictionary<int , Mineral> MineralList = new SortedDictionary<int, Mineral>();

	public struct Mineral{
		public int ID;
		public string NAME;
		public int Pcnt;
		public int FloorMin;
		public int FloorMax;
		public double Worth;
	}

	void Awake () {
		TextAsset xmlFile = (TextAsset)Resources.Load("Minerals",typeof(TextAsset));
		
		XmlDocument xmlDocMinerals = new XmlDocument();
		
		xmlDocMinerals.LoadXml(xmlFile.text);
		
		Debug.Log(xmlFile.text);
		
		if( xmlDocMinerals != null )
		{
			XmlNodeList noteList = xmlDocMinerals.SelectNodes("/Minerals/Mineral");
			foreach(XmlNode na in noteList)
			{
				Mineral mnr = new Mineral();
				
				mnr.ID = XmlConvert.ToInt32(na["ID"].InnerText);
				mnr.NAME = na["NAME"].InnerText;
				mnr.Pcnt = XmlConvert.ToInt32(na["Pcnt"].InnerText);
				mnr.FloorMin = XmlConvert.ToInt32(na["FloorMin"].InnerText);
				mnr.FloorMax = XmlConvert.ToInt32(na["FloorMax"].InnerText);
				mnr.Worth = XmlConvert.ToDouble(na["Worth"].InnerText);

				// SortedDictionary.Add throws on a repeated ID, which ends the loop and leaves
				// later nodes unloaded.
				MineralList.Add(mnr.ID , mnr);

			}
		}
	}

}
