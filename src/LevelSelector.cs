/*
 * A map button for one level: while enabled it listens for clicks, and a click stores the level as
 * selected, has LevelParser read it and opens the level-select dialog. Other methods set its
 * number, type, sprite, stars and collider. setLevelNumber should run before Start, since Start
 * compares the stored number with the current level to decide whether stars are drawn.
 */
using UnityEngine;

public class LevelSelector : MonoBehaviour {

	public tk2dUIItem button;
	public tk2dSprite selectorSprite;
	public tk2dTextMesh levelText;
	public tk2dSprite starsSprite;

	/// <summary>
	/// Set only through setLevelNumber, so it stays 0 until that is called.
	/// </summary>
	private int levelNumber;
	public int selectorType { get; set; }
	public Vector2 position { get; set; }

	/// <summary>
	/// Adding the handler here and removing it in OnDisable keeps one subscription while active;
	/// without the removal, re-enabling would add a second handler and one click would run twice.
	/// </summary>
	void OnEnable () {
		button.OnClick += buttonCliked;
	}
	
	void OnDisable () {
		button.OnClick -= buttonCliked;
	}

	void buttonCliked(){
		GameDataController.instance.selectedLevel = levelNumber;
		LevelParser.readLevel (levelNumber);
		DialogsController.instance.showLevelSelectDialog (levelNumber);
	}

	void Start(){
		// Only levels already passed get a star sprite: with curLevel 5, levels 1 to 4 show stars
		// and level 5 keeps its default sprite.
		if (levelNumber < GameDataController.instance.curLevel) {
			setStars();
		}
	}

	public void hideStars(){
		starsSprite.gameObject.SetActive (false);
	}

	public void showStars(){
		starsSprite.gameObject.SetActive (true);
	}

	public void hideLevelNumber(){
		levelText.gameObject.SetActive (false);
	}

	public void setType(int type){
		selectorType = type;

		// Any other type is still stored but keeps the default sprite.
		if (type == 1) {
			selectorSprite.SetSprite ("bossLevel");
		}
	}

	public void setActiveSprite(){
		selectorSprite.SetSprite ("success_level");
			}

	public void disableCollider(){
		button.GetComponent<Collider> ().enabled = false;
	}

	public void addAnimation(){
		GameObject circleAnimation = (GameObject)Instantiate(Resources.Load("Prefabs/circleAnim"));
		circleAnimation.transform.parent = transform;
		circleAnimation.transform.localPosition = new Vector3(0f, -0.03f, 0f);
	}

	public void setLevelNumber(int number){
		levelNumber = number;
		levelText.text = levelNumber.ToString ();
	}

	public int getLevelNumber(){
		return levelNumber;
	}

	void setStars(){
		// The sprite name is built from the star count, so 3 stars selects "3_star".
		starsSprite.SetSprite (GameDataController.instance.getStarsCountForLevel (levelNumber) + "_star");
	}
}
