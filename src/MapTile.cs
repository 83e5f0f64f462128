/*
 * One map tile. setTileSprite picks its sprite from its id, marks tiles past mapLenght as the 777
 * end tile, and spawns LevelSelector children from MapData. Each selector is styled by comparing
 * its level with GameDataController.curLevel. MapControllerN drags these tiles and asks them for
 * selector positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapTile : MonoBehaviour
{
    public tk2dSpriteCollectionData[] tileSpriteCollections;
    public tk2dSprite tileSprite;
    public tk2dSprite testSprite;
    public int _tileId;
    public Vector3 testPso;

    private List<LevelSelector> levelSelectorsList = new List<LevelSelector>();

	// Use this for initialization
	void Start ()
    {
	
	}

    public void setTileSprite(int tileId)
    {
        // Adds a collider on each call so MapControllerN's raycast can hit the sprite.
        tileSprite.gameObject.AddComponent<BoxCollider>();
        _tileId = tileId;

        int sprId = tileId;

        // A negative id stops here, leaving the sprite and selectors unchanged.
        if (_tileId < 0)
        {
            return;
        }
        // Only tile 1 uses sprite "1"; any higher id, e.g. 5, uses sprite "2".
        if (_tileId > 1)
        {
            sprId = 2;
        }

        // 777 is the end marker MapControllerN clamps against; tiles with it get no selectors.
        if (_tileId > MapControllerN.instance.mapLenght)
        {
            _tileId = 777;
        }

        tileSprite.SetSprite(sprId.ToString());
        clearSelectors();
        if (_tileId > 0 && _tileId <= MapControllerN.instance.mapLenght)
        {
            loadSelectors();
        }
    }

    public float getSpriteHeight()
    {
        return tileSprite.GetUntrimmedBounds().size.y;
    }

    private void clearSelectors()
    {
        for(int i = 0; i < levelSelectorsList.Count; i++)
        {
            LevelSelector ls = levelSelectorsList[i];
            Destroy(ls.gameObject);
        }

        levelSelectorsList.Clear();
    }

    private void loadSelectors()
    {
        // Tile id 1 reads MapData index 0.
        List<LevelSelectorData> lslist = MapData.instance.getSelectors(_tileId - 1);
        for (int i = 0; i < lslist.Count; i++)
        {
            LevelSelectorData ldata = lslist[i];
            
            GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Map/levelSelector"));
            // Parenting makes selectors move with the tile's tween; their saved coordinates are
            // applied in the tile's local, scaled space.
            go.transform.parent = transform;
            LevelSelector newLevelSelector = go.GetComponent<LevelSelector>();
            newLevelSelector.setType(ldata.type);
            newLevelSelector.transform.localPosition = new Vector3(ldata.xPos, ldata.yPos, -3f);
            newLevelSelector.setLevelNumber(ldata.levelNumber);
            newLevelSelector.hideStars();

            // With curLevel 4, levels 1–3 are active with stars, level 4 is animated with stars
            // hidden, and levels 5 and above are locked without number or collider.
            if (ldata.levelNumber <= GameDataController.instance.curLevel)
            {
                newLevelSelector.setActiveSprite();
                newLevelSelector.showStars();
            }
            else
            {
                newLevelSelector.hideLevelNumber();
                newLevelSelector.disableCollider();
            }

            if (ldata.levelNumber == GameDataController.instance.curLevel)
            {
                newLevelSelector.addAnimation();
                newLevelSelector.hideStars();
            }

            levelSelectorsList.Add(newLevelSelector);
        }
    }

    public bool haveLevelSelectorWithIndex(int index)
    {
        bool result = false;
        for(int i = 0; i < levelSelectorsList.Count; i++)
        {
            if (levelSelectorsList[i].getLevelNumber() == index)
            {
                result = true;
            }
        }

        return result;
    }

    public Vector3 getLevelSelectorPosition(int levelIndex)
    {
        // Find returns null when no selector matches, so callers check haveLevelSelectorWithIndex
        // first; the result is a world position.
        LevelSelector ls = levelSelectorsList.Find(x => x.getLevelNumber() == levelIndex);
        return ls.transform.position;
    }

}
