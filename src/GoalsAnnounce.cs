/*
 * Lays out one goalElement prefab per level goal in a centered row under this object, taking each
 * goal's type and count from LevelData.
 */
using UnityEngine;

public class GoalsAnnounce : MonoBehaviour {

	void Start () {
		float step = 1.25f;
		// Centers the row: with 3 goals and a step of 1.25, the x positions are -1.25, 0 and 1.25.
		float posX = 0- (LevelData.instance.getGoalElementsCount()-1)*(step/2);
		
		float posY = 0.1f;

		for(int i = 0; i < LevelData.instance.getGoalElementsCount(); i ++)
			{
			GameObject elementObj = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/goalElement")); 
			elementObj.GetComponent<GoalElement>().setElementData(LevelData.instance.getGoalElementType(i), LevelData.instance.getCountToGoal(i));
			elementObj.transform.parent = transform;
			elementObj.transform.localPosition = new Vector3(posX, posY,-0.1f);

			posX = posX + step;
			}
		}
}
