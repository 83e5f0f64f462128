/*
 * Loads booster definitions once from the Levels/boosters XML resource into a list. It then
 * answers lookups by booster type for cost and unlock level. The last instance to run Awake
 * becomes the static singleton. Parsing happens in Start, so lookups only see data after this
 * object's Start has run.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;


public class BoostersParser : MonoBehaviour 
{
	private static BoostersParser _instance;
	public static BoostersParser instance {
		get { return _instance; }
	}
	
	private List<BoosterData>  boostersDataList = new List<BoosterData> ();
	
	void Awake ()
	{
		_instance = this;
	}
	
	void Start ()
	{
		parseBoostersXml ();
	}
	
	private void parseBoostersXml ()
	{
		TextAsset textAsset = (TextAsset)Resources.Load ("Levels/boosters");
		XmlDocument xmlDoc = new XmlDocument ();
		if (textAsset != null) {
			xmlDoc.LoadXml (textAsset.text);
			XmlNodeList levelsList = xmlDoc.GetElementsByTagName ("booster");
			
			// Each booster element must carry type, cost, availableOn and name attributes. A
			// missing attribute or a non-numeric value throws and stops the rest of the parse.
			foreach (XmlNode levelInfo in levelsList) {
				BoosterData boosterData = new BoosterData();
				
				string type = levelInfo.Attributes["type"].Value;
				boosterData.boosterType = int.Parse(type);
				
				string cost = levelInfo.Attributes["cost"].Value;
				boosterData.boosterCost = int.Parse(cost);
				
				string onLevel = levelInfo.Attributes["availableOn"].Value;
				boosterData.availableOn = int.Parse(onLevel);
				
				string name = levelInfo.Attributes["name"].Value;
				boosterData.boosterName = name;
				
				boostersDataList.Add(boosterData);
				
			}
		} else {
			Debug.LogError ("error while reading boosters.xml");
		}
		
	}

	public bool isBoosterAvailable(int type)
	{
		bool available = true;
		
			BoosterData bData = boostersDataList.Find(x => x.boosterType == type);
			// A booster unlocks on the level equal to availableOn. With availableOn 5 it is
			// unavailable at level 4 and available from level 5 on.
			if (bData.availableOn > GameDataController.instance.curLevel) {
				available = false;					
			}
				
		return available;
	}
	
	public int getBoosterCost(int type)
	{
		BoosterData bData = boostersDataList.Find(x => x.boosterType == type);
		return bData.boosterCost;
	}
	
}

public class BoosterData  
{
        public int boosterType;
        public int boosterCost;
        public int availableOn;
        public string boosterName;
}
