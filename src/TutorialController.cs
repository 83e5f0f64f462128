/*
 * Runs the tutorial stages for the selected level from TutorialParser data. Start shows the first
 * stage 2.5 s after launch when data exists. showTutorial disables board elements through
 * MatrixController and brings the stage's cells and elements forward. It also spawns the modal,
 * hand and bee. endTutorial advances the stage, destroys those objects, restores cell depth and
 * re-enables elements. showTutorial must be called again for each following stage, and once every
 * stage is done it clears tutorialEnable instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialController : MonoBehaviour
{

    public bool tutorialEnable;

    private GameObject modal;
    private GameObject hand;
    private GameObject bee;

    private int stagesCount;
    private int completedStagesCount;
    private TutorialData td;

    private List<int> indexesOfElementsForTutorial = new List<int>();
    private List<MatrixCell> cellsList = new List<MatrixCell>();
    private List<Element> elementsList = new List<Element>();

    private static TutorialController _instance;
    /// <summary>
    /// Cell z restored by endTutorial.
    /// </summary>
    private float defaultCellsLayer = -0.01f;
    private float defaultElementsLayer = -1f;

    public static TutorialController instance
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
    void Start ()
    {
        td = TutorialParser.instance.getDataForLevel(GameDataController.instance.selectedLevel);
        // getDataForLevel returns null for levels without a tutorial, leaving tutorialEnable
        // unchanged.
        if (td != null)
        {
            tutorialEnable = true;
            stagesCount = td.stages.Count;
            Invoke("showTutorial", 2.5f);
        }
    }

    private void getIndexes()
    {
        // Shares the stage's list from td rather than copying it.
        indexesOfElementsForTutorial = td.stages[completedStagesCount].indexes;
        getCellsAndElementsForTutrorial();
    }

    public void showTutorial()
    {
        // With two stages, two endTutorial calls bring the count to 2 and the tutorial ends.
        if (completedStagesCount == stagesCount)
        {
            tutorialEnable = false;
            return;
        }
        MatrixController.instance.turnElementsOnTutorial(false);
        getIndexes();

        modal = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/modal"));
        hand = (GameObject)Instantiate(Resources.Load("Prefabs/tutorialHand"));
        // Needs at least one index in the stage; the hand sits 1.5 units left of the first element
        // at z -8.
        hand.transform.localPosition = new Vector3(elementsList[0].transform.localPosition.x - 1.5f, elementsList[0].transform.localPosition.y, -8);
        bee = (GameObject)Instantiate(Resources.Load("Prefabs/tutorialBee"));
        bee.GetComponent<TutorialBee>().setDescription(td.stages[completedStagesCount].description);
    }

    public void endTutorial()
    {
        completedStagesCount++;
        Destroy(modal);
        Destroy(hand);
        Destroy(bee);
        for (int i = 0; i < cellsList.Count; i++)
        {
            // Only cells are moved back; elements keep the depth setNewLayer gave them.
            cellsList[i].transform.localPosition = new Vector3(cellsList[i].transform.localPosition.x, cellsList[i].transform.localPosition.y, defaultCellsLayer);
        }

        MatrixController.instance.turnElementsOnTutorial(true);

        cellsList.Clear();
        elementsList.Clear();
    }

    private void getCellsAndElementsForTutrorial()
    {
        for (int i = 0; i < indexesOfElementsForTutorial.Count; i++)
        {
            cellsList.Add(MatrixController.instance.getCellWithIndex(indexesOfElementsForTutorial[i]));
            elementsList.Add(MatrixController.instance.getElemetWithIndex(indexesOfElementsForTutorial[i]));
        }
        setNewLayer();
    }

    /// <summary>
    /// Elements at -7.2 end up in front of their cells at -7, and the hand at -8 in front of both.
    /// </summary>
    private void setNewLayer()
    {
        for (int i = 0; i < cellsList.Count; i++)
        {
            cellsList[i].transform.localPosition = new Vector3(cellsList[i].transform.localPosition.x, cellsList[i].transform.localPosition.y, -7f);
            elementsList[i].enableOnTutorial = true;
            elementsList[i].transform.localPosition = new Vector3(elementsList[i].transform.localPosition.x, elementsList[i].transform.localPosition.y, -7.2f);
        }
    }
}
