/*
 * Top bar of the level editor. It creates the matrix from the width and height fields, fills it,
 * and resets by reloading the editor scene. On save it copies every settings field into
 * LevelEditorManager and then asks the manager to write the level XML, which reads those values.
 */
using UnityEngine;

public class TopPanelUIManager : MonoBehaviour
{
	public tk2dUITextInput widthInput;
	public tk2dUITextInput heightInput;
	
	public tk2dUIItem createButton;
	public tk2dUITextInput moveCountInput;
	public tk2dUITextInput star_1Input;
	public tk2dUITextInput star_2Input;
	public tk2dUITextInput star_3Input;
	public tk2dUITextInput dirtyInput;
	
	public tk2dUIToggleButton bossCheckBox;
	public tk2dUITextInput bossLifeInput;
	
	public tk2dUIItem fillMatrixButton;
	
	public tk2dUIItem resetButton;
	public tk2dUITextInput levelIndexInput;
	public tk2dUIItem saveButton;
	
	void OnEnable(){
		createButton.OnClick += createClicked;
		fillMatrixButton.OnClick += fillClicked;
		resetButton.OnClick += resetClicked;
		saveButton.OnClick += saveClicked;
	}
	
	void OnDisable(){
		createButton.OnClick -= createClicked;
		fillMatrixButton.OnClick -= fillClicked;
		resetButton.OnClick -= resetClicked;
		saveButton.OnClick -= saveClicked;
	}
	
	void createClicked(){
		int width = 0;
		int height = 0;
		// A blank or non-numeric field parses to 0, which falls back to 8. For example, an empty
		// width and a height of 10 create an 8 by 10 matrix.
		int.TryParse(widthInput.Text, out width);
		if(width == 0)
			width = 8;
		int.TryParse(heightInput.Text, out height);
		if(height == 0)
			height = 8;
		LevelEditorManager.instance.createMatrix(width, height);

		// Hiding the button keeps the matrix from being created twice, and resetClicked reloads
		// the scene to start over.
		createButton.gameObject.SetActive(false);
	}

	void fillClicked()
	{
		LevelEditorManager.instance.fillMatrix();
	}
	
	void resetClicked()
	{
		// Reloading the LevelEditor scene rebuilds the manager, the selectors and the matrix from
		// scratch.
		Application.LoadLevel("LevelEditor");
	}
	
	void saveClicked()
	{
		
		int width = 0;
		int height = 0;
		int movesCount = 0;
		int star_1 = 0;
		int star_2 = 0;
		int star_3 = 0;
		int dirty = 0;
		
		int levelIndex = 0;	
		int bossLifeCount = 0;
		
		int.TryParse(widthInput.Text, out width);
		if(width == 0)
			width = 8;
		int.TryParse(heightInput.Text, out height);
		if(height == 0)
			height = 8;
		int.TryParse(moveCountInput.Text, out movesCount);
		int.TryParse(star_1Input.Text, out star_1);
		int.TryParse(star_2Input.Text, out star_2);
		int.TryParse(star_3Input.Text, out star_3);
		int.TryParse(dirtyInput.Text, out dirty);
		// An empty level index parses to 0, so the file is written as level_0.xml.
		int.TryParse(levelIndexInput.Text, out levelIndex);
		
		LevelEditorManager.instance.width = width;
		LevelEditorManager.instance.height = height;
		
		LevelEditorManager.instance.movesCount = movesCount;
		LevelEditorManager.instance.star_1Count = star_1;
		LevelEditorManager.instance.star_2Count = star_2;
		LevelEditorManager.instance.star_3Count = star_3;
		LevelEditorManager.instance.dirtyPercents = dirty;
		LevelEditorManager.instance.levelIndex = levelIndex;
		
		if(bossCheckBox.IsOn)
			LevelEditorManager.instance.isBoss = 1;
		else
			LevelEditorManager.instance.isBoss = 0;
		
		int.TryParse(bossLifeInput.Text, out bossLifeCount);
		LevelEditorManager.instance.bossLifeCount = bossLifeCount;
		
		// Must come last, because saveDataToXml reads the properties assigned above.
		LevelEditorManager.instance.saveDataToXml();
	}
	
	// Use this for initialization
	void Start ()
	{
		bossCheckBox.IsOn = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
