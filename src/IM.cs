/*
 * Loads the craft item table once, in Awake, from the Item_Craft_data text asset in Resources.
 * Each /Item_Craft/Item element becomes an Item_Craft value stored in Item_CraftList under its
 * Craft_ID. Other scripts can look items up by ID once Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class IM : MonoBehaviour
{
	/// <summary>
	/// Holds one row of the item table. As a struct, any value read from Item_CraftList is a copy,
	/// so changing it leaves the stored entry unchanged unless it is written back.
	/// </summary>
	public struct Item_Craft
	{
		public int Craft_ID;
		public int Tier;
		public int TYPE;
		public int Dropfloor;
		public string ResName;
		public string HeadTag;
		public string NAME;
		
		public float STONE;
		public float BRONZE;
		public float IRON;
		public float SILVER;
		public float GOLD;
		public float PLATINUM;
		public float OPAL;
		public float JADE;
		public float RUBY;
		public float EMERALD;
		public float DIAMOND;
		public float MITHRIL;
		public float ADAMANTIUM;
		public float WORTH_TOTAL;
		public float WORTH_SELL;
		
		public float StatAdd;
		public float DamAdd;
		public int RegetReward;
	}
	
	/// <summary>
	/// Kept sorted by Craft_ID, so enumeration returns items in ascending ID order.
	/// </summary>
	public SortedDictionary<int, Item_Craft> Item_CraftList = new SortedDictionary<int, Item_Craft>();
	
	
	void Awake()
	{	
		TextAsset textAsset_Craft = (TextAsset)Resources.Load ("Item_Craft_data",typeof(TextAsset));
		
		XmlDocument xml_Craft = new XmlDocument();
		// With no XmlResolver, external entities or DTDs named by the asset are not fetched.
		xml_Craft.XmlResolver = null;
		
		xml_Craft.LoadXml (textAsset_Craft.text);
		Debug.Log (textAsset_Craft.text);
		
		if(null!=xml_Craft)
		{
			XmlNodeList nodes_Item = xml_Craft.SelectNodes("/Item_Craft/Item");
			
			foreach (XmlNode node in nodes_Item)
			{	
				Item_Craft item_Craft;
				item_Craft=new Item_Craft();
				// Every listed child element must exist, because a missing one makes node[...]
				// null and throws. XmlConvert parses without regard to culture, so decimals need a
				// dot whatever the device locale.
				item_Craft.Craft_ID= XmlConvert.ToInt32(node["Craft_ID"].InnerText);
				item_Craft.Tier= XmlConvert.ToInt32(node["Tier"].InnerText);
				item_Craft.TYPE= XmlConvert.ToInt32(node["TYPE"].InnerText);
				item_Craft.Dropfloor= XmlConvert.ToInt32(node["Dropfloor"].InnerText);
				item_Craft.ResName=node["ResName"].InnerText;
				item_Craft.HeadTag=node["HeadTag"].InnerText;
				item_Craft.NAME=node["NAME"].InnerText;
				item_Craft.STONE= (float) System.Xml.XmlConvert.ToDouble(node["STONE"].InnerText);
				item_Craft.BRONZE= (float) System.Xml.XmlConvert.ToDouble(node["BRONZE"].InnerText);
				item_Craft.IRON= (float) System.Xml.XmlConvert.ToDouble(node["IRON"].InnerText);
				item_Craft.SILVER= (float) System.Xml.XmlConvert.ToDouble(node["SILVER"].InnerText);
				item_Craft.GOLD= (float) System.Xml.XmlConvert.ToDouble(node["GOLD"].InnerText);
				item_Craft.PLATINUM= (float) System.Xml.XmlConvert.ToDouble(node["PLATINUM"].InnerText);
				item_Craft.OPAL= (float) System.Xml.XmlConvert.ToDouble(node["OPAL"].InnerText);
				item_Craft.JADE= (float) System.Xml.XmlConvert.ToDouble(node["JADE"].InnerText);
				item_Craft.RUBY= (float) System.Xml.XmlConvert.ToDouble(node["RUBY"].InnerText);
				item_Craft.EMERALD= (float) System.Xml.XmlConvert.ToDouble(node["EMERALD"].InnerText);
				item_Craft.DIAMOND= (float) System.Xml.XmlConvert.ToDouble(node["DIAMOND"].InnerText);
				item_Craft.MITHRIL= (float) System.Xml.XmlConvert.ToDouble(node["MITHRIL"].InnerText);
				item_Craft.ADAMANTIUM= (float) System.Xml.XmlConvert.ToDouble(node["ADAMANTIUM"].InnerText);
				item_Craft.WORTH_TOTAL= (float) System.Xml.XmlConvert.ToDouble(node["WORTH_TOTAL"].InnerText);
				item_Craft.WORTH_SELL= (float) System.Xml.XmlConvert.ToDouble(node["WORTH_SELL"].InnerText);
				item_Craft.StatAdd= (float) System.Xml.XmlConvert.ToDouble(node["StatAdd"].InnerText);
				item_Craft.DamAdd= (float) System.Xml.XmlConvert.ToDouble(node["DamAdd"].InnerText);
				item_Craft.RegetReward= XmlConvert.ToInt32(node["RegetReward"].InnerText);
				
				// Add throws on a repeated Craft_ID, and the exception leaves Awake before the
				// remaining items are read.
				Item_CraftList.Add(item_Craft.Craft_ID, item_Craft);
			}
			
		}
	}	
}
