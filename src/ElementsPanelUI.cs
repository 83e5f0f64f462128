/*
 * Palette of ten buttons that set LevelEditorManager's element type for placement. Setting it also
 * clears the cover and holder selections, so afterwards a left click on an active cell adds an
 * element of this type there. Handlers are attached in OnEnable and removed in OnDisable, so a
 * disabled panel does not respond to clicks.
 */
using UnityEngine;

public class ElementsPanelUI : MonoBehaviour {

	public tk2dUIItem bType_1;
	public tk2dUIItem bType_2;
	public tk2dUIItem bType_3;
	public tk2dUIItem bType_4;
	public tk2dUIItem bType_5;
	public tk2dUIItem bType_6;
	public tk2dUIItem bType_100;
	public tk2dUIItem bType_101;
	public tk2dUIItem bType_501;
	public tk2dUIItem bType_601;
	
	/// <summary>
	/// LevelEditorManager.instance is assigned in its Awake, so these handlers assume that manager
	/// exists in the scene before any button is clicked.
	/// </summary>
	void OnEnable(){
		bType_1.OnClick += bType1Clicked;
		bType_2.OnClick += bType2Clicked;
		bType_3.OnClick += bType3Clicked;
		bType_4.OnClick += bType4Clicked;
		bType_5.OnClick += bType5Clicked;
		bType_6.OnClick += bType6Clicked;
		bType_100.OnClick += bType100Clicked;
		bType_101.OnClick += bType101Clicked;
		bType_501.OnClick += bType501Clicked;
		bType_601.OnClick += bType601Clicked;
	}
	
	void OnDisable(){
		bType_1.OnClick -= bType1Clicked;
		bType_2.OnClick -= bType2Clicked;
		bType_3.OnClick -= bType3Clicked;
		bType_4.OnClick -= bType4Clicked;
		bType_5.OnClick -= bType5Clicked;
		bType_6.OnClick -= bType6Clicked;
		bType_100.OnClick -= bType100Clicked;
		bType_101.OnClick -= bType101Clicked;
		bType_501.OnClick -= bType501Clicked;
		bType_601.OnClick -= bType601Clicked;

	}
	
	/// <summary>
	/// This palette offers 601 while ElementSelectorPanel offers 102, so the two lists of type
	/// numbers differ and a new type has to be added to each panel separately.
	/// </summary>
	void bType1Clicked(){
		LevelEditorManager.instance.selectedElemetType = 1;
	}
	
	void bType2Clicked(){
		LevelEditorManager.instance.selectedElemetType = 2;
	}
	
	void bType3Clicked(){
		LevelEditorManager.instance.selectedElemetType = 3;
	}
	
	void bType4Clicked(){
		LevelEditorManager.instance.selectedElemetType = 4;
	}
	
	void bType5Clicked(){
		LevelEditorManager.instance.selectedElemetType = 5;
	}
	
	void bType6Clicked(){
		LevelEditorManager.instance.selectedElemetType = 6;
	}
	void bType100Clicked(){
		LevelEditorManager.instance.selectedElemetType = 100;
	}
	
	void bType101Clicked(){
		LevelEditorManager.instance.selectedElemetType = 101;
	}
	void bType501Clicked(){
		LevelEditorManager.instance.selectedElemetType = 501;
	}
	void bType601Clicked(){
		LevelEditorManager.instance.selectedElemetType = 601;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
