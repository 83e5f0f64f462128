/*
 * Keeps the level-selector layout of every map tile across scene loads, one list per tile in the
 * order MapParser adds them, so list index 0 is tile 1. MapTile reads a tile's list with
 * getSelectors(tileId - 1), and MapControllerN maps a level to its tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapData : MonoBehaviour
{
    private static MapData _instance;

    private List<List<LevelSelectorData>> tilesList = new List<List<LevelSelectorData>>();

    public static MapData instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    void Start()
    {
    }

     

    public void addSelector(List<LevelSelectorData> lsL)
    {
        tilesList.Add(lsL);
    }

    public List<LevelSelectorData> getSelectors(int index)
    {
        return tilesList[index];
    }


    /// <summary>
    /// break leaves only the inner loop, so a later tile holding the level overrides. The result is
    /// 1-based; a level found in tilesList[1] gives 2, and an unknown level gives 1.
    /// </summary>
    public int getTileForLevel(int level)
    {
        int tileNumber = 0;
        for(int i = 0; i < tilesList.Count; i++)
        {
            for(int j = 0; j < tilesList[i].Count; j++)
            {
                if(tilesList[i][j].levelNumber == level)
                {
                    tileNumber = i;
                    break;
                }
            }
        }

        return tileNumber + 1;
    }

}
