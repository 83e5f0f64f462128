/*
 * Builds a vertical, scrollable level map out of mapLenght + 1 tile prefabs stacked upward from
 * downPos, then moves them all together while the player drags on a tile. Start asks MapData which
 * tile holds the current level, so MapData must already be filled by MapParser. It lays the tiles
 * out, shifts them toward that tile and calls disableTiles, which keeps at most five tiles near
 * activeTile active. Update turns a drag that began on a tile sprite into per-frame vertical
 * deltas for moveMap. moveMap clamps against the first tile (id 1) and the end tile (id 777), then
 * tweens every tile and the UserImageController images. The static instance set in Awake is read
 * by MapTile.setTileSprite while the tiles are built.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class MapControllerN : MonoBehaviour
{
    public Camera _camera;
    public int mapLenght;
    public int curTile;
    /// <summary>
    /// Set in Awake; MapTile reads mapLenght through it during tile creation, so it must be
    /// assigned before Start builds tiles.
    /// </summary>
    private static MapControllerN _instance;
    /// <summary>
    /// Lowest y the first tile may reach; upPos is the matching limit for the end tile when
    /// scrolling the other way.
    /// </summary>
    private float downPos;
    private float upPos;
    private float TileHeight;
    /// <summary>
    /// Used directly as an index into mapTilesList, moved by at most one step per disableTiles
    /// call.
    /// </summary>
    private int activeTile;
    private bool _touched;
    private Vector3 _startTouchPos;

    private List<MapTile> mapTilesList = new List<MapTile>();
    private float _swipeLenght = 10f;

    public static MapControllerN instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        AdsGol.instance.hideBannerGameplay();

        // Fires only when the launch count equals exactly 2.
        if (GameDataController.instance.launchesCount == 2)
        {
            DialogsController.instance.showRateDialog();
            GameDataController.instance.addLaunchesCount();
        }

        // getTileForLevel returns a 1-based tile number.
        curTile = MapData.instance.getTileForLevel(GameDataController.instance.curLevel);
        activeTile = curTile;
        // Scales tiles so a 7.2-unit-wide tile spans the camera width; a 7.2-wide view gives scale
        // 1.
        float scale = tk2dCamera.Instance.ScreenExtents.width / 7.2f;
        // The Screen.height terms cancel, leaving 4.1 * scale - 7.2; with scale 1 the first tile
        // starts at y = -3.1.
        float yPos = -((Screen.height / 100f / 2f - (7.2f * scale / 2f)) - (Screen.height / 100f / 2f - 7.2f)) + 0.5f * scale;
        downPos = yPos;
        // Simplifies to 7.2 - 3.1 * scale; with scale 1 this is 4.1.
        upPos = ((Screen.height / 100f / 2f - (7.2f * scale / 2f)) - (Screen.height / 100f / 2f - 7.2f)) + 0.5f * scale;
        // One extra tile is built; its id mapLenght + 1 makes MapTile mark it as the 777 end tile
        // without selectors.
        for(int i = 0; i < mapLenght + 1; i++)
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Map/mapTile"));
            MapTile newMapTile = go.GetComponent<MapTile>();
            newMapTile.transform.localScale = new Vector3(scale, scale, scale);
            newMapTile.setTileSprite(i + 1);
            newMapTile.transform.localPosition = new Vector3(0, yPos, -1f);
            mapTilesList.Add(newMapTile);
            // Each tile sits directly above the previous one; TileHeight keeps the last tile's
            // height, and setMapPosition treats every tile as having that height.
            yPos += newMapTile.getSpriteHeight() * scale;
            TileHeight = newMapTile.getSpriteHeight() * scale;
        }

        // Tile 1 already starts at downPos, so no shift is needed.
        if (curTile != 1)
        {
            setMapPosition();
        }

        disableTiles();
    }

    private void setMapPosition()
    {
        // Subtracting this moves list index curTile - 1 to y = 0; e.g. TileHeight 10, downPos
        // -3.1, curTile 3 gives 16.9, and index 2 goes from 16.9 to 0.
        float scrollPosition = TileHeight * (curTile - 1) + downPos;
        for(int i = 0; i < mapTilesList.Count; i++)
        {
            mapTilesList[i].transform.localPosition = new Vector3(mapTilesList[i].transform.localPosition.x, mapTilesList[i].transform.localPosition.y - scrollPosition, mapTilesList[i].transform.localPosition.z); 
        }
    }

    private void disableTiles()
    {
        // Steps activeTile by one when its tile has scrolled below downPos or above -downPos.
        if(mapTilesList[activeTile].transform.localPosition.y < downPos)
        {
            activeTile++;
        }
        else if(mapTilesList[activeTile].transform.localPosition.y > downPos*-1f)
        {
            activeTile--;
        }

        int startIndex = 0;
        // The active window starts two tiles below activeTile, clamped at index 0.
        if(activeTile - 2 < 0)
        {
            startIndex = 0;
        }
        else
        {
            startIndex = activeTile - 2;
        }

        for(int j = 0; j < mapTilesList.Count; j++)
        {
            mapTilesList[j].gameObject.SetActive(false);
        }  

        // Activates up to five tiles and stops at the end of the list.
        for(int i = startIndex; i < startIndex + 5; i++)
        {
            if(i == mapTilesList.Count)
            {
                break;
            }

            mapTilesList[i].gameObject.SetActive(true);
        }      
    }

    // Update is called once per frame
    void Update()
    {

        // On Android, Escape is the back button; it is ignored while any dialog is open.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {

                if (DialogsController.instance.getOpenedDialogsCount() != 0)
                {
                    return;
                }

                AdsGol.instance.showAd();
                Application.LoadLevel("MainMenu");
            }
        }
        // A drag starts only when the ray hits a tile sprite, whose collider MapTile.setTileSprite
        // adds.
        if (Input.GetButtonDown("Fire1"))
        {
            Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit))
            {
                foreach (MapTile mt in mapTilesList)
                {
                    if (mt.tileSprite.transform == hit.transform)
                    {
                        _touched = true;
                        _startTouchPos = Input.mousePosition;
                    }
                }
            }
        }

        if (Input.GetButtonUp("Fire1"))
        {
            _touched = false;
        }

        // Each frame's vertical mouse delta is divided by 25. For example, a 50-pixel move
        // downward calls moveMap(2, true). The start point is then reset so that the next frame
        // only uses new movement.
        if (_touched)
        {
            if (_startTouchPos.y > Input.mousePosition.y)
            {
                moveMap((_startTouchPos.y - Input.mousePosition.y) / 25f, true);
                _startTouchPos = Input.mousePosition;
            }
            if (_startTouchPos.y < Input.mousePosition.y)
            {
                moveMap((Input.mousePosition.y - _startTouchPos.y) / 25f, false);
                _startTouchPos = Input.mousePosition;
            }
        }

    }

    /// <summary>
    /// Runs disableTiles before tweening, so the visible window is based on positions from before
    /// this move.
    /// </summary>
    private void moveMap(float distance, bool down)
    {
        disableTiles();
        if (!down)
        {
            // When scrolling up, the first tile may not rise past downPos. A move that would
            // overshoot is shortened; for example, a tile at -4 with downPos -3.1 and distance 2
            // moves only 0.9.
            if (mapTilesList[0]._tileId == 1)
            {
                if (mapTilesList[0].transform.localPosition.y == downPos)
                {
                    return;
                }
            }
            if (mapTilesList[0]._tileId == 1)
            {
                if (mapTilesList[0].transform.localPosition.y + distance > downPos)
                {
                    distance = downPos - mapTilesList[0].transform.localPosition.y;
                }
            }
        }
        else
        {
            // Mirror clamp for scrolling down, so the 777 end tile never drops below upPos.
            if (mapTilesList[mapTilesList.Count - 1]._tileId == 777)
            {
                if (mapTilesList[mapTilesList.Count - 1].transform.localPosition.y == upPos)
                {
                    return;
                }
            }
            if (mapTilesList[mapTilesList.Count - 1]._tileId == 777)
            {
                if (mapTilesList[mapTilesList.Count - 1].transform.localPosition.y - distance < upPos)
                {
                    distance = mapTilesList[mapTilesList.Count - 1].transform.localPosition.y - upPos;
                }
            }
        }

        // Every tile tweens for 0.3 s from its current, possibly mid-tween, position; scrollImages
        // is called inside the loop, so once per tile.
        for (int i = 0; i < mapTilesList.Count; i++)
        {
            MapTile mt = mapTilesList[i];
            TweenParms _tweenParms = new TweenParms();
            if (down)
            {
                // x is forced to 0 and z to -1, the same values Start used when laying tiles out.
                _tweenParms.Prop("localPosition", new Vector3(0, mt.transform.localPosition.y - distance, -1f));
                UserImageController.instance.scrollImages(distance, down);
            }
            else
            {
                _tweenParms.Prop("localPosition", new Vector3(0, mt.transform.localPosition.y + distance, -1f));
                UserImageController.instance.scrollImages(distance, down);
            }
            
            _tweenParms.Ease(EaseType.Linear);
            _tweenParms.Delay(0f);
            HOTween.To(mt.transform, 0.3f, _tweenParms);
        }
    }

    /// <summary>
    /// Checks every tile, so the last tile containing the level wins; returns the zero vector if no
    /// tile has it.
    /// </summary>
    public Vector3 getLevelSelectorPosition(int levelIndex)
    {
        Vector3 result = new Vector3(0,0,0);
        for(int i = 0; i < mapTilesList.Count; i++)
        {
            if (mapTilesList[i].haveLevelSelectorWithIndex(levelIndex))
            {
                result = mapTilesList[i].getLevelSelectorPosition(levelIndex);
            }
        }

        return result;
    }
}
