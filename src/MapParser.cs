/*
 * On Start, reads Resources/Levels/map and builds one list of LevelSelectorData for each tile from
 * 1 to tilesCount, adding them to MapData in tile order. Level numbers are assigned in sequence
 * across all tiles, so they follow tile order and MapData.getTileForLevel can find them.
 * MapData.instance must exist before this runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class MapParser : MonoBehaviour
{

    public int tilesCount;

	// Use this for initialization
	void Start ()
    {
        readMap();
	}

    private void readMap()
    {
        TextAsset asset = (TextAsset)Resources.Load("Levels/map");

        XmlDocument xmlDoc = new XmlDocument();
        // If the asset is missing, MapData receives no tiles at all.
        if (asset != null)
        {
            xmlDoc.LoadXml(asset.text);
            // Continues across tiles; tile_1 with three selectors gets levels 1–3 and tile_2
            // starts at 4.
            int levelNumber = 1;
            for(int i = 1; i <= tilesCount; i++)
            {
                
                // Searches the whole document; a tile with no element still adds an empty list,
                // keeping MapData indices aligned with tile numbers.
                XmlNodeList tileNodes = xmlDoc.GetElementsByTagName("tile_" + i);
                List<LevelSelectorData> lsList = new List<LevelSelectorData>();
                foreach (XmlNode tileNodeItem in tileNodes)
                {
                    XmlNodeList levelSelectorsNodes = tileNodeItem.ChildNodes;
                    foreach (XmlNode levelSelectorNodeItem in levelSelectorsNodes)
                    {
                        LevelSelectorData lvData = new LevelSelectorData();
                        XmlNodeList nodeItems = levelSelectorNodeItem.ChildNodes;
                        // Child names other than type, xPos and yPos are ignored.
                        foreach (XmlNode node in nodeItems)
                        {
                            if (node.Name == "type")
                            {
                                lvData.type = int.Parse(node.InnerText);
                            }

                            if (node.Name == "xPos")
                            {
                                // Invariant culture matches how MapEditor writes the numbers.
                                lvData.xPos = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                            }

                            if (node.Name == "yPos")
                            {
                                lvData.yPos = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                            }
                        }

                        lvData.levelNumber = levelNumber;
                        lsList.Add(lvData);
                        levelNumber++;
                    }
                }  

                MapData.instance.addSelector(lsList);
            }
        }
    }
}
