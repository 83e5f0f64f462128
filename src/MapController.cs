/*
 * Scrolls a vertical map made from a pool of five tile objects. Start finds the tile for the
 * current level and createTiles stacks five consecutive tiles upward from a start offset. Update
 * turns drags that begin on a tile sprite into moveMap calls, which clamp at the map ends, tween
 * every tile and scroll the user images too. The last tile's tween completion runs checkMoveTop or
 * checkMoveBottom, which recycle the far tile to the other end. mapTilesList is kept sorted by
 * tile id, so index 0 is always the lowest tile.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class MapController : MonoBehaviour {
	
	public Camera _camera;
	
	/// <summary>
	/// Highest tile id; moveMap and checkMoveTop treat a tile with this id as the top of the map.
	/// </summary>
	public int mapLenght;
	public int curTile;

	private List<MapTile> mapTilesList = new List<MapTile>();

	private int lastTransformedTileId = -1;

	/// <summary>
	/// Set only after a tile is recycled; while still -1, the bound test in checkMoveTop passes and
	/// the one in checkMoveBottom fails.
	/// </summary>
	private int lastLoadedMinTileId = -1;
	private int lastLoadedMaxTileId = -1;

	private bool canMoveTop = true;
	private bool canMoveDown = true;

	private float startYPos;
	private float _swipeLenght = 10f;

	/// <summary>
	/// List slot whose tile position decides recycling; slot 2 is the middle of five.
	/// </summary>
	private int controlIndex;

	private static MapController _instance;
	public static MapController instance {
		get { return _instance; }
	}

	bool _touched = false;
	private Vector3 _startTouchPos;

	bool test = true;

	void Awake () {
		_instance = this;
		controlIndex = 0;
	}

	void Start(){
		curTile = MapData.instance.getTileForLevel (GameDataController.instance.curLevel);
		createTiles ();
	}

	void createTiles(){
		startYPos = getStartPos ();

		// Id of the lowest of the five tiles. Later checks override earlier ones, e.g. curTile 5
		// on a 10-tile map gives tiles 3 to 7 with controlIndex 2.
		int tileIndex = curTile;

		if (curTile == 2) {
			tileIndex = curTile - 1;
		}

		if (curTile > 2) {
			tileIndex = curTile - 2;
			controlIndex = 2;
		}

		if ((mapLenght - curTile) < 2) {
			tileIndex = curTile - 2;
			controlIndex = 3;
		}

		if (curTile == mapLenght) {
			tileIndex = curTile - 2;
			controlIndex = 4;
		}
		
		for (int i=0; i<5; i++) {
			GameObject tileObj = (GameObject)Instantiate(Resources.Load("Prefabs/Map/mapTile"));
			MapTile mapTile = tileObj.GetComponent<MapTile>();
			
			mapTile.setTileSprite (tileIndex);
			mapTile.transform.localPosition = new Vector3 (0f, startYPos, -1f);
			mapTilesList.Add(mapTile);

			// Each tile sits directly above the previous one, spaced by its scaled sprite height.
			startYPos += mapTile.getSpriteHeight() * mapTile.transform.localScale.y;

			Debug.Log ("scale == " + mapTile.transform.localScale.y.ToString());
		
			tileIndex ++;
		}
	}

	float getStartPos(){
		if (curTile == 1) {
			// Half the screen height after dividing pixels by 100: a 1280 px screen gives -6.4.
			return - Screen.height / 100.0f  / 2;
		} else if (curTile == 2) {
			// One and two tile steps of 7.2 below, so the current tile's neighbours below it are
			// also loaded.
			return -7.2f;
		} else {
			return -14.4f;
		}
	}

	public int getMapLenght(){
		return mapLenght;
	}
	
	// Update is called once per frame
	void Update () {
		if( Input.GetButtonDown( "Fire1" ) ) { 
			Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			
			// A drag starts only when the ray hits the sprite of one of the loaded tiles.
			if(Physics.Raycast(ray, out hit)){
				foreach(MapTile mapTile in mapTilesList){
					if(mapTile.tileSprite.transform == hit.transform){
						_touched = true;
						_startTouchPos = Input.mousePosition;
					}
				}
			}
		} 
		
		if( Input.GetButtonUp( "Fire1" ) ) { 
			_touched = false;
		}
		
		if (_touched) {				
			// Only this frame's movement is applied, at 60 pixels per unit: dragging down 120 px
			// gives moveMap(2, true), and the start point is then reset.
			if (_startTouchPos.y > Input.mousePosition.y) {
				moveMap ((_startTouchPos.y - Input.mousePosition.y) / 60, true);
				_startTouchPos = Input.mousePosition;
			}
			
			if (_startTouchPos.y < Input.mousePosition.y) {
				moveMap ((Input.mousePosition.y - _startTouchPos.y) / 60, false);
				_startTouchPos = Input.mousePosition;
			}
		}		
	}

	void moveTileToTop(){
		// Takes the lowest tile, puts it 7.2 above the highest and gives it the next id; sorting
		// afterwards restores ascending order so index 0 is again the lowest.
		mapTilesList [0].transform.localPosition = new Vector3 (0f, mapTilesList [mapTilesList.Count - 1].transform.localPosition.y + 7.2f, -1f);
		mapTilesList [0].setTileSprite (mapTilesList [mapTilesList.Count - 1]._tileId + 1);
		mapTilesList.Sort((MapTile x, MapTile y) => {return x._tileId.CompareTo(y._tileId);});

		lastLoadedMinTileId = mapTilesList [0]._tileId;
		lastLoadedMaxTileId = mapTilesList [mapTilesList.Count - 1]._tileId;

		test = true;
	}

	void moveTileToBottom(){		
			mapTilesList [mapTilesList.Count - 1].transform.localPosition = new Vector3 (0f, mapTilesList [0].transform.localPosition.y - 7.2f, -1f);
			// Mirror of moveTileToTop: the highest tile moves 7.2 below the lowest and takes the
			// previous id.
			mapTilesList [mapTilesList.Count - 1].setTileSprite (mapTilesList [0]._tileId - 1);
			mapTilesList.Sort((MapTile x, MapTile y) => {return x._tileId.CompareTo(y._tileId);});

		lastLoadedMinTileId = mapTilesList [0]._tileId;
		lastLoadedMaxTileId = mapTilesList [mapTilesList.Count - 1]._tileId;

		test = true;
	}

	void moveMap (float distance, bool down) {

		if (!down) {
			// At the bottom of the map, moving up stops once tile 1 is at -3.2: with tile 1 at
			// -3.5 and a distance of 1, the distance is cut to 0.3.
			if(mapTilesList[0]._tileId == 1){

				if(mapTilesList[0].transform.localPosition.y == -3.2f){
					return;
				}
			}
			
			if(mapTilesList[0]._tileId == 1){	
				if(mapTilesList[0].transform.localPosition.y + distance > -3.2){
					distance = -3.2f - mapTilesList[0].transform.localPosition.y;
				}
			}
		
		}else{
			// At the top of the map, moving down stops once the last tile is at 3.2.
			if(mapTilesList[mapTilesList.Count - 1]._tileId == mapLenght){
				if(mapTilesList[mapTilesList.Count - 1].transform.localPosition.y == 3.2f){
					return;
				}
			}
			
			if(mapTilesList[mapTilesList.Count - 1]._tileId == mapLenght){	
				if(mapTilesList[mapTilesList.Count - 1].transform.localPosition.y - distance < 3.2){
					distance = 3.2f - mapTilesList[mapTilesList.Count - 1].transform.localPosition.y;
				}
			}
		}

		for (int i=0; i<mapTilesList.Count; i++) {
			MapTile mapTile = mapTilesList[i];

			TweenParms tParms = new TweenParms();

			if(down){
				tParms.Prop("localPosition", new Vector3(0, mapTile.transform.localPosition.y - distance, -1));
				UserImageController.instance.scrollImages(distance, down);
			}else{
				tParms.Prop("localPosition", new Vector3(0, mapTile.transform.localPosition.y + distance, -1));
				UserImageController.instance.scrollImages(distance, down);
			}
			tParms.Ease(EaseType.Linear);
			tParms.Delay(0);

			// Only the final tween gets a completion callback, so recycling is checked once per
			// move.
			if(i == mapTilesList.Count - 1 && down){
				tParms.OnComplete(this.checkMoveTop);
				test = false;
			}

			if(i == mapTilesList.Count - 1 && !down){
				tParms.OnComplete(this.checkMoveBottom);
				test = false;
			}

			// Zero duration makes each move take effect at once instead of animating.
			HOTween.To(mapTile.transform, 0.0f, tParms);
		}
	}

	void checkMoveTop(){
		test = true;

		// Once the watched tile drops below -1.2, either the bottom tile is recycled to the top or
		// the watched slot moves up by one, capped at the last index; from curTile 1 it goes 0, 1,
		// 2 before recycling starts.
		if (mapTilesList [controlIndex].transform.localPosition.y < -1.2f) {
			if (controlIndex == 2) {
				if (lastLoadedMaxTileId < mapLenght) {
					moveTileToTop();
				}
			} else {
				controlIndex ++;

				if(controlIndex > mapTilesList.Count - 1){
					controlIndex = mapTilesList.Count - 1;
				}
			}
		}
	}

	void checkMoveBottom(){
		test = true;

		// Mirror of checkMoveTop: above 1.2 it recycles downward from slot 2, or moves the watched
		// slot down, capped at 0.
		if (mapTilesList [controlIndex].transform.localPosition.y > 1.2f) {
			if (controlIndex == 2) {
				if (lastLoadedMinTileId > 1) {
					moveTileToBottom();
				}
			} else {
				controlIndex --;

				if(controlIndex < 0){
					controlIndex = 0;
				}
			}
		}
	}

	public Vector3 getLevelSelectorPosition(int levelIndex){
		Vector3 pos = new Vector3 (0, 0, 0);

		// Only loaded tiles are searched; with no match the zero vector is returned, and if
		// several tiles match, the last one wins.
		for (int i=0; i<mapTilesList.Count; i++) {
			if(mapTilesList[i].haveLevelSelectorWithIndex(levelIndex)){
				pos = mapTilesList[i].getLevelSelectorPosition(levelIndex);
			}
		}

		return pos;
	}

}
