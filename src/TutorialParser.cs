/*
 * Loads Resources/Levels/tutorial once and keeps it across scene loads. Each level element becomes
 * a TutorialData with its levelIndex attribute and one StagesData per child, holding the
 * description attribute and the integer index children. getDataForLevel returns the first matching
 * entry or null, which TutorialController uses to skip the tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

/// <summary>
/// One tutorial step: its text and the board indexes whose cells and elements it highlights.
/// </summary>
public class StagesData
{
    public string description;
    public List<int> indexes = new List<int>();
}

public class TutorialData
{
    public int levelIndex;
    public List<StagesData> stages = new List<StagesData>();  
}

public class TutorialParser : MonoBehaviour
{
    
    private static TutorialParser _instance;

    private List<TutorialData> tutorialList = new List<TutorialData>();

    public static TutorialParser instance
    {
        get
        {
            return _instance;
        }
    }


    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

	// Use this for initialization
	void Start ()
    {
        parseTutorial();
	}

    private void parseTutorial()
    {
        TextAsset asset = (TextAsset)Resources.Load("Levels/tutorial");

        XmlDocument xmlDoc = new XmlDocument();
        if (asset != null)
        {
            xmlDoc.LoadXml(asset.text);

            XmlNodeList levelsItems = xmlDoc.GetElementsByTagName("level");
            foreach (XmlNode levelsItem in levelsItems)
            {
                TutorialData tutorialLevelItem = new TutorialData();
                // A level element without levelIndex makes the Attributes lookup null and throws.
                string levelIndex = levelsItem.Attributes["levelIndex"].Value;
                tutorialLevelItem.levelIndex = int.Parse(levelIndex);

                XmlNodeList stagesNodeItems = levelsItem.ChildNodes;

                // Every child node is read as a stage, so each one needs a description attribute.
                foreach (XmlNode stageNodeItem in stagesNodeItems)
                {
                    StagesData sd = new StagesData();

                    string description = stageNodeItem.Attributes["description"].Value;
                    sd.description = description;

                    XmlNodeList selectorsNodeItems = stageNodeItem.ChildNodes; 
                    foreach (XmlNode selectorsNodeItem in selectorsNodeItems)
                    {
                        // Only index children are used; other child names are skipped, and
                        // int.Parse throws on non-numeric text.
                        if (selectorsNodeItem.Name == "index")
                        {
                            sd.indexes.Add(int.Parse(selectorsNodeItem.InnerText));
                        }
                    }

                    tutorialLevelItem.stages.Add(sd);
                }

                tutorialList.Add(tutorialLevelItem);

            }
             
        }
        else
        {
            Debug.Log("Erroro loadint tutorial xml");
        }
    }

    /// <summary>
    /// Linear search returning the first level with a matching index, or null.
    /// </summary>
    public TutorialData getDataForLevel(int levelIndex)
    {
        for(int i = 0; i < tutorialList.Count; i++)
        {
            if(tutorialList[i].levelIndex == levelIndex)
            {
                return tutorialList[i];
            }
        }

        return null;
    }

}
