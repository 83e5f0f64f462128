/*
 * Level-lost dialog: Start takes one heart and shows a centered row of the goal elements the
 * player did not finish, each marked failed with its collected count. Restart reloads the gameplay
 * scene only while hearts remain, and otherwise stacks the no-hearts dialog on top. Exit returns
 * to the map with the menu music.
 */
using UnityEngine;

public class LevelFailedDialog : MonoBehaviour {

	public tk2dUIItem restartButton;
	public tk2dUIItem exitButton;

	void OnEnable()
		{
		restartButton.OnClick += restartButtonClicked;
		exitButton.OnClick += exitBUttonClicked;
		}
	
	void OnDisable()
		{
		restartButton.OnClick -= restartButtonClicked;
		exitButton.OnClick -= exitBUttonClicked;
		}
	
	void restartButtonClicked()
		{
		if(GameDataController.instance.getHeartsCount() > 0)
			{
			DialogsController.instance.removeOpenedDialog(gameObject);
			Application.LoadLevel("GamePlayScene");
			}
			else
			{
			DialogsController.instance.showNoHeartsDialog();
			}
		}
	
	void exitBUttonClicked()
		{
		AudioManager.instance.playMainMenuTheme();
		DialogsController.instance.removeOpenedDialog(gameObject);
		Application.LoadLevel("MapMenu");
		}

	void Start ()
		{
		GameDataController.instance.reduceHeart();

		addUncompletedElements();
		}

	void addUncompletedElements()
		{
		var elements = UpperPanelController.instance.getUncompletedElements();
		
		// Centers the items 1.2 apart: two items sit at x=-0.6 and x=0.6, at y=1.45.
		float posX = 0- (elements.Count-1)*(0.6f);
		
		for(int i = 0; i < elements.Count; i ++)
				{
			GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/elementToGoal")); 
				ElementToGoal element = go.GetComponent<ElementToGoal>();
				element.setSprite(elements[i].elementType);
				element.countToGoal = elements[i].countToGoal;
				element.collectedCount = elements[i].previewCollectedCount;
			element.setFailed(elements[i].previewCollectedCount);
				element.transform.parent = transform;
				element.transform.localPosition = new Vector3(posX, 1.45f,-0.01f);
			
				posX = posX + 1.2f;
				}
		}
}
