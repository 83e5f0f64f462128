/*
 * Runs a match-three board. It builds a column-major grid of cells from LevelData, fills it with
 * random elements and turns taps and swipes into swaps of neighbouring elements. A successful swap
 * goes through switchCompleted, findMatches, addMultipliers and removeMatchedElements, which calls
 * deleteElement on the matched elements. removeElementFromMatrix counts pending deletions down
 * through _elementsToDeleteCount; at zero it drops the survivors with findPathForElement, spawns
 * new elements in columns that have creators, and polls until movement stops before calling
 * findMatches again for cascades. On a settled board input is re-enabled, checkForMoveEnable looks
 * for a possible move (shuffling if none) and checkForLevelEnd picks hero mode, completion or
 * failure. Cell occupancy (MatrixCell.isFree) and element position (Element.matrixCellIndex) must
 * be kept in step whenever an element moves, swaps or is removed.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville;
using Holoville.HOTween.Core;
using Random = UnityEngine.Random;

public class MatrixController : MonoBehaviour
{
    /// <summary>
    /// Used both to raycast clicks into the board in Update and as the object the Shake coroutine
    /// jitters.
    /// </summary>
    public Camera _camera;
    /// <summary>
    /// Started when the level enters hero mode in checkForLevelEnd.
    /// </summary>
    public ParticleSystem particles;

    /// <summary>
    /// Instantiated only for elements that LevelData places on the board in createMatrix; random
    /// fills and refills load Prefabs/testElement instead.
    /// </summary>
    public GameObject elementPrefab;

    public int matrixSize;

	/// <summary>
	/// The inspector range is only a default: Start overwrites columnsCount and rowsCount with the
	/// LevelData width and height, and in editor mode createMatrix overwrites them with its
	/// arguments.
	/// </summary>
	[Range(2,8)]
	public int columnsCount;

	[Range(2,8)]
	public int rowsCount;

	/// <summary>
	/// Distance between neighbouring cell centres in local units; createMatrix multiplies half of
	/// it by (count - 1) to centre the grid on this object.
	/// </summary>
	public float offsetX;
	public float offsetY;
	public int[] inactivesCells;

    /// <summary>
    /// Holds elements spawned by addNewElements until moveNewElements starts them all at once and
    /// empties it.
    /// </summary>
    private List<Element> tmpElementsList = new List<Element>();
    /// <summary>
    /// Cells in column-major order: the cell at column c, row r sits at position c * rowsCount + r
    /// and its index field equals that position, so code indexes this list by cell index directly.
    /// Row 0 is the top row, so index + 1 is the cell below and index + rowsCount the cell to the
    /// right.
    /// </summary>
    private List<MatrixCell> matrixCellsList = new List<MatrixCell>();
    /// <summary>
    /// Cells that got a cover from LevelData; checkForSpecialCellsTypes and
    /// checkForGrassMultipliers walk only these.
    /// </summary>
    private List<MatrixCell> specialMatrixCellsLIst = new List<MatrixCell>();
    /// <summary>
    /// Every live element on the board. Lookups by cell use Find on matrixCellIndex, so an
    /// element's index must be updated whenever it moves, or these lookups go stale.
    /// </summary>
    private List<Element> elementsOnMatrix = new List<Element>();
    /// <summary>
    /// Zero, one or two elements picked by the player; findMatches reads its count to tell a swap
    /// test (two selected) apart from a cascade or settle check.
    /// </summary>
    private List<Element> selectedElements = new List<Element>();
    /// <summary>
    /// Runs of three or more found by findMatches, each in its own list; an element where a row run
    /// crosses a column run appears in two of them.
    /// </summary>
    private List<List<Element>> matchesList = new List<List<Element>>();
    private List<Element> hintsElementsList = new List<Element>();
    /// <summary>
    /// Each entry is a triple of elements that checkHints found could be lined up by a single swap.
    /// </summary>
    private List<List<Element>> allHintsList = new List<List<Element>>();
    private List<MatchesData> matchesDataList = new List<MatchesData>();
    /// <summary>
    /// Element types that random spawning picks from, copied from LevelData in Start.
    /// </summary>
    private List<int> activeElementsTypeList = new List<int>();

    /// <summary>
    /// One entry per column: 1 if new elements can spawn into that column's top cell, 0 if that top
    /// cell is inactive.
    /// </summary>
    private int[] columnsWithCreators;

    /// <summary>
    /// Per-column spawn point above the grid; getNextStartPosForColumn raises it after each spawn,
    /// so elements spawned in the same column during one refill queue upwards instead of
    /// overlapping.
    /// </summary>
    private Vector3[] elementsStartPos;

	/// <summary>
	/// Number of deletions still outstanding. The refill in removeElementFromMatrix only runs when
	/// this falls to zero or below, so every increment needs a matching decrement.
	/// </summary>
	private int _elementsToDeleteCount;

    /// <summary>
    /// Raised once per refill in addNewElements and once per successful move in switchCompleted.
    /// </summary>
    public int multiplierStages;

    /// <summary>
    /// While false, Update ignores all board input. It is set false when a swap, removal or shuffle
    /// starts, and findMatches sets it true once it sees a settled board with no match.
    /// </summary>
    public bool canMakeMove = true;

    private bool allTargetsCompleted;

    /// <summary>
    /// Extra wait before removeMatchedElements runs. addMultipliers uses it and then resets it to
    /// 0, so a value set by checkForSpecialCellsTypes or setDelayToRemoveElements lasts for a
    /// single removal.
    /// </summary>
    private float delayToRemoveElements = 0.1f;

    /// <summary>
    /// Delay before merge tweens start: removeMatchedElements adds 1.5 seconds for each
    /// non-complicated run of four or more, so merges wait for those effects. Example: two runs of
    /// four give 3 seconds.
    /// </summary>
    private float delayToRemoveComplicatedElements;
    /// <summary>
    /// Shared by moveComplicatedElement and its completion callback: the element the others slide
    /// into, and the elements to destroy when the slide ends.
    /// </summary>
    private Element complicatedElementToMoveTo;
    private List<Element> complicatedElementsToDelete = new List<Element>();

    private int stance;

    /// <summary>
    /// Moves used so far; the remaining moves are always shown and tested as
    /// LevelData.instance.movesCount minus this value.
    /// </summary>
    private int _makedMovesCount;
    public int makedMovesCount { get { return _makedMovesCount; } }

    /// <summary>
    /// -1 when no booster is chosen; with type 4, getRandomElement and taps on the board skip
    /// elements whose type is 100 or more.
    /// </summary>
    private int _selectedBoosterType = -1;
    public int selectedBoosterType { get { return _selectedBoosterType; } set { _selectedBoosterType = value; } 
    }

    /// <summary>
    /// True only while startMatrixInit fills the board. findMatches then detects runs without
    /// flagging elements, skips removal and the move checks, and clears matchesList.
    /// </summary>
    private bool findForInit;

    /// <summary>
    /// Grows by 0.0001 in every frame where input is blocked.
    /// </summary>
    public float time;

    /// <summary>
    /// While true, removeMatchedElements skips light animations and switchCompleted skips resetting
    /// multipliers.
    /// </summary>
    public bool _heromode;
    /// <summary>
    /// Set when the level is failed in checkForLevelEnd.
    /// </summary>
    private bool _levelEnd;

    /// <summary>
    /// Swipe tracking: _touched is true from a press on an element until a swipe fires or the
    /// button is released; _swipeLenght is the drag distance in screen pixels that counts as a
    /// swipe.
    /// </summary>
    private bool _touched;
    private Vector3 _startTouchPos;
    private float _swipeLenght = 10f;

    /// <summary>
    /// Set in Awake with no check for an existing controller, so the most recently awakened
    /// MatrixController is the one returned.
    /// </summary>
    private static MatrixController _instance;
    public static MatrixController instance
    {
        get
        {
            return _instance;
        }
    }

	private void Awake() 
	{
		_instance = this;
	}

    /// <summary>
    /// Order matters: the per-column arrays are sized before createMatrix, fillStartPosWithDefaults
    /// needs the cells' positions, startMatrixInit needs the level's preplaced elements and
    /// inactive cells, and checkForMoveEnable then either schedules hints or shuffles. In editor
    /// mode only sizes and types are read, and no board is built here.
    /// </summary>
    private void Start()
    {
        if (!ProjectSettings.instance.isEditor)
        {
            AudioManager.instance.playGameplayTheme();
        }

        columnsWithCreators = new int[LevelData.instance.matrixWidth];
        elementsStartPos = new Vector3[LevelData.instance.matrixWidth];

        rowsCount = LevelData.instance.matrixHeight;
        columnsCount = LevelData.instance.matrixWidth;

        activeElementsTypeList.AddRange(LevelData.instance.getActiveElementsTypeList());

        if (!ProjectSettings.instance.isEditor)
        {
            createMatrix(columnsCount, rowsCount);
            fillStartPosWithDefaults();
            selectActiveCreators();
            startMatrixInit();
            checkForMoveEnable();
            DialogsController.instance.showGoalsAnnounce();
            // Random.Range with int arguments excludes the upper bound, so the delay is 2, 3 or 4
            // seconds.
            Invoke("selectRandomElementsToPlayActionAnim", Random.Range(2, 5));
        }
    }

    /// <summary>
    /// Lays out cells column by column, top to bottom, giving each its index, column and row.
    /// Outside editor mode it also applies LevelData's inactive cells, covers, preplaced elements
    /// and holders for each cell index. Cells alternate square types in a checkerboard: when column
    /// + row is even the type is 2, otherwise 1.
    /// </summary>
    public void createMatrix(int _columnsCount, int _rowsCount)
    {
        int matrixCellIndex = 0;

        // Centres the grid: with 8 columns and offsetX 0.5, posX starts at -7 * 0.25 = -1.75 and
        // the last column lands at +1.75. posY starts at the top row and decreases for each row.
        float posX = 0 - (columnsCount - 1) * (offsetX / 2);
        float posY = 0 + (rowsCount - 1) * (offsetY / 2);

        // In editor mode the grid is anchored at a fixed offset from this object instead, and the
        // sizes come from the arguments.
        if (ProjectSettings.instance.isEditor)
        {
            posX = gameObject.transform.localPosition.x - 0.2f;
            posY = gameObject.transform.localPosition.y + 2.18f;

            columnsCount = _columnsCount;
            rowsCount = _rowsCount;
        }

        GameObject batchObj  = new GameObject();
        tk2dStaticSpriteBatcher staticBatcher = batchObj.AddComponent<tk2dStaticSpriteBatcher>();
        staticBatcher.batchedSprites = new tk2dBatchedSprite[64];

        for (int i = 0; i < _columnsCount; i++)
        {
            for (int k = 0; k < _rowsCount; k++)
            {
                int type = 1;

                if ((i + k) % 2 == 0)
                {
                    type = 2;
                }
        
                GameObject cellObj = (GameObject)Instantiate(Resources.Load("Prefabs/matrixCell"));

                MatrixCell matrixCell = cellObj.GetComponent<MatrixCell>();

                matrixCell.transform.parent = gameObject.transform;

                matrixCell.index = matrixCellIndex;
                matrixCell.setSquareType(type);
                matrixCellIndex++;

                matrixCell.columnId = i;
                matrixCell.rowId = k;

                matrixCell.transform.localPosition = new Vector3(posX, posY, -0.01f);

                matrixCellsList.Add(matrixCell);

                // Level data is keyed by cell index, so these lookups depend on the column-major
                // numbering; -1 means the cell has no cover, element or holder.
                if (!ProjectSettings.instance.isEditor)
                {
                    if (LevelData.instance.isCellInactive(matrixCell.index))
                    {
                        matrixCell.isActive = false;
                    }

                    if (LevelData.instance.getCoverByIndex(matrixCell.index) != -1)
                    {
                        matrixCell.setCover(LevelData.instance.getCoverType(LevelData.instance.getCoverByIndex(matrixCell.index)));
                        specialMatrixCellsLIst.Add(matrixCell);
                    }

                    if (LevelData.instance.getElementOnMatrix(matrixCell.index) != -1)
                    {
                        GameObject elObj = Instantiate(elementPrefab);
                        Element el = elObj.GetComponent<Element>();

                        el.transform.parent = transform;

                        el.matrixCellIndex = matrixCell.index;
                        el.rowId = k;
                        el.columnId = i;
                        // Marking the cell occupied keeps startMatrixInit from placing a random
                        // element on top of the preplaced one.
                        matrixCell.isFree = false;

                        el.transform.localPosition = new Vector3(matrixCell.transform.localPosition.x, matrixCell.transform.localPosition.y, -1);
                        el.setType(LevelData.instance.getElementOnMatrixType(LevelData.instance.getElementOnMatrix(matrixCell.index)));

                        if (LevelData.instance.getHolderByIndex(matrixCell.index) != -1)
                        {
                            el.setHolder(LevelData.instance.getHolderType(LevelData.instance.getHolderByIndex(matrixCell.index)));
                        }

                        elementsOnMatrix.Add(el);
                    }
                }

                // Editor mode adds a BoxCollider to each cell so that cells can be hit by
                // raycasts.
                if (ProjectSettings.instance.isEditor)
                {
                    matrixCell.gameObject.AddComponent<BoxCollider>();
                }

                posY = posY - offsetY;
            }

            // Back to the top row for the next column.
            if (!ProjectSettings.instance.isEditor)
            {
                posY = 0+(rowsCount-1)*(offsetY/2);
            }
            else
            {
                posY = gameObject.transform.localPosition.y + 2.18f;
            }

            posX = posX + offsetX;
        }
    }

    /// <summary>
    /// Resets each column's spawn point to 1.18 units above its top cell (index column *
    /// rowsCount). Runs at start and again whenever a refill runs out of spawn columns, so the next
    /// refill starts from the lowest slot.
    /// </summary>
    private void fillStartPosWithDefaults()
    {
        for (int i = 0; i < columnsCount; i++)
        {
            elementsStartPos[i] = new Vector3(matrixCellsList[i * rowsCount].transform.localPosition.x, matrixCellsList[i * rowsCount].transform.localPosition.y + 1.18f, -1); 
        }
    }

    /// <summary>
    /// Returns the column's current spawn point and raises it by 1.18 for the next call. Example:
    /// with the top cell at y = 1.75, the first spawn gets 2.93 and the second in the same refill
    /// gets 4.11.
    /// </summary>
    private Vector3 getNextStartPosForColumn(int columnId)
    {
        Vector3 temp = elementsStartPos[columnId];
        elementsStartPos[columnId] = new Vector3(elementsStartPos[columnId].x, elementsStartPos[columnId].y + 1.18f, -1); 

        return temp;
    }

    /// <summary>
    /// Fills every active free cell with a random element and retries a cell until the new element
    /// forms no run of three. findForInit turns findMatches into a pure test here, and k-- with
    /// matrixCellIndex-- undo the loop's increments so the same cell is filled again.
    /// </summary>
    public void startMatrixInit()
    {
        int matrixCellIndex = 0;
        findForInit = true;

        for (int i = 0; i < columnsCount; i++)
        {
            for (int k = 0; k < rowsCount; k++)
            {
                if (isCellActive(matrixCellIndex) && isCellFree(matrixCellIndex))
                {
                    GameObject elObj = (GameObject)Instantiate(Resources.Load("Prefabs/testElement"));

                    Element element = elObj.GetComponent<Element>();

                    element.transform.parent = transform;

                    element.matrixCellIndex = matrixCellIndex;
                    element.rowId = k;
                    element.columnId = i;
                    matrixCellsList[matrixCellIndex].isFree = false;

                    element.transform.localPosition = new Vector3(matrixCellsList[matrixCellIndex].transform.localPosition.x, matrixCellsList[matrixCellIndex].transform.localPosition.y, -1);

                    // Random.Range(1, 7) yields 1 to 6; editor mode uses these fixed types instead
                    // of the level's list.
                    int elementType = Random.Range(1, 7);


                    if (ProjectSettings.instance.isEditor)
                    {
						element.setType(elementType);
                    }
                    else
                    {
                        element.setType(activeElementsTypeList[Random.Range(0, activeElementsTypeList.Count)]);
                    }

                    elementsOnMatrix.Add(element);

                    // Random.Range(1, 100) yields 1 to 99, so dirtyPercents 0 never makes an
                    // element dirty and 99 or more always does.
                    if (Random.Range(1, 100) <= LevelData.instance.dirtyPercents)
                    {
                        element.setDirty();
                    }

                    // The check covers the whole board, so any run present after this placement
                    // causes the retry.
                    if (findMatches())
                    {   
                        elementsOnMatrix.Remove(element);

                        matrixCellsList[matrixCellIndex].isFree = true;
                        Destroy(element.gameObject);

                        k--;
                        matrixCellIndex--;
                    }
                }

                matrixCellIndex++;
            }
        }

        // With findForInit cleared, the following findMatches call takes its normal path; on a
        // board with no runs that enables moves and runs the move and level-end checks.
        findForInit = false;

        if (!ProjectSettings.instance.isEditor)
            findMatches();
    }


    //add elements at top lines in column
    private void addNewElements()
    {
        // Counts this refill, then spawns one element per iteration. findPathForElement places
        // each one in the first spawn column whose top cell is free and drops it as far as it can
        // go. It returns false once no such column is left, which ends the loop, and
        // moveNewElements then starts the spawned elements together.
        multiplierStages++;

        bool needMove = true;
        do
        {
            GameObject elObj = (GameObject)Instantiate(Resources.Load("Prefabs/testElement"));

            Element element = elObj.GetComponent<Element>();
            element.transform.parent = transform;
            element.matrixCellIndex = -1;

            needMove = findPathForElement(element, true);
            element.setType(activeElementsTypeList[Random.Range(0, activeElementsTypeList.Count)]);
            if (Random.Range(1, 100) <= LevelData.instance.dirtyPercents)
            {
                element.setDirty();
            }

            tmpElementsList.Add(element);

        }
        while (needMove);

        moveNewElements();
    }

    /// <summary>
    /// Starts every spawned element on the path set by findPathForElement, then empties the holding
    /// list for the next refill.
    /// </summary>
    private void moveNewElements()
    {
        for (int i = 0; i < tmpElementsList.Count; i++)
        {
            tmpElementsList[i].startMoveElement();
        }

        tmpElementsList.Clear();
    }

    /// <summary>
    /// Works out where an element falls and stores the route via setPath, updating the element's
    /// cell index, row and column and the cells' isFree flags. Held or immovable elements stay put
    /// and return true. A new element (matrixCellIndex -1) starts in the first column with a
    /// creator and a free top cell; if there is none, the element is destroyed, spawn points are
    /// reset and false is returned. Otherwise the element moves straight down while it can, tries a
    /// diagonal slide left and then right when blocked, and stops where none of these works.
    /// </summary>
    private bool findPathForElement(Element el, bool addToList)
    {
        bool stopSearching = true;
        int startColumnId = -1;
        int startRowId = 0;
        List<Vector3> route = new List<Vector3>();

        if (el.holderActive || !el.canBeMoved)
            return true;

        int cellIndexToCheck = el.matrixCellIndex;

        //new element
        if (el.matrixCellIndex == -1)
        {
            // Columns are tried from left to right, so refills fill the leftmost open spawn column
            // first.
            for (int i = 0; i < columnsCount; i++)
            {
                if (columnsWithCreators[i] == 1 && matrixCellsList[i * rowsCount].isFree)
                {
                    startColumnId = i;
                    el.transform.localPosition = getNextStartPosForColumn(startColumnId);
                    cellIndexToCheck = i * rowsCount;
                    break;
                }
            }
        }
        else
        {
            startColumnId = getColumnId(cellIndexToCheck);
            startRowId = getRowId(cellIndexToCheck);
        }

        if (startColumnId == -1)
        {
            Destroy(el.gameObject);
            fillStartPosWithDefaults();
            return false;
        }

        Vector3 currentVector = getCellPos(cellIndexToCheck);

        // The route records only corners: straight drops add no point, each diagonal adds the cell
        // being left and the cell entered, and the stop cell is added last.
        do
        {
            //if reached bot we can start checking other column
            if (startRowId == rowsCount - 1)
            {
                route.Add(currentVector);
                // Only the stop cell is claimed; cells passed on the way were freed, so the next
                // element processed can fall into them.
                matrixCellsList[cellIndexToCheck].isFree = false;

                stopSearching = false;
                break;
            }

            //if bottom cell is free and active - move element to down (next)
            if (matrixCellsList[cellIndexToCheck + 1].isFree && matrixCellsList[cellIndexToCheck + 1].isActive)
            {
                //for route
                matrixCellsList[cellIndexToCheck].isFree = true;
                // Each step down frees the cell being left. cellIndexToCheck + 1 stays in the same
                // column because the bottom-row case has already left the loop.
                startRowId++;

                cellIndexToCheck++;

                el.matrixCellIndex = matrixCellsList[cellIndexToCheck].index;
                el.rowId = startRowId;
                el.columnId = startColumnId;

                currentVector = getCellPos(cellIndexToCheck);
            }
            else
            {
                //if left column cant fill its cell from top - try to find free cell on left bot
                if ((!isColumnActive(startColumnId - 1) || haveInactiveOnTop(cellIndexToCheck - rowsCount, startRowId)) && isCellFree(cellIndexToCheck - rowsCount + 1) && isCellActive(cellIndexToCheck - rowsCount + 1))
                {
                    //for route
                    matrixCellsList[cellIndexToCheck].isFree = true;

                    // The left slide (cell - rowsCount + 1) is taken only when the left column
                    // cannot refill that spot itself: it is off the board, has no creator, or has
                    // an inactive or unfillable cell at or above this row. The || short-circuits
                    // before haveInactiveOnTop for a missing column, and isCellFree rejects
                    // indices outside the list. Example with rowsCount 8: from cell 19 (column 2,
                    // row 3) the target is 12 (column 1, row 4).
                    startColumnId--;
                    startRowId++; //become same as we make cellIndex+1

                    cellIndexToCheck -= rowsCount - 1; //become same as we make cellIndex+1

                    route.Add(currentVector);
                    currentVector = getCellPos(cellIndexToCheck);
                    route.Add(getCellPos(cellIndexToCheck));

                    el.matrixCellIndex = matrixCellsList[cellIndexToCheck].index;
                    el.rowId = startRowId;
                    el.columnId = startColumnId;
                }
                else
                {
                    //try to find free cell on right bot
                    if (isCellFree(cellIndexToCheck + rowsCount + 1) && isCellActive(cellIndexToCheck + rowsCount + 1) && !canBeFilledByAnotherColumn(cellIndexToCheck + rowsCount, startColumnId + 1, startRowId))
                    {
                        //for route
                        matrixCellsList[cellIndexToCheck].isFree = true;

                        // The right slide (cell + rowsCount + 1) needs the target to be free and
                        // active and the right column to be blocked at or above this row, because
                        // canBeFilledByAnotherColumn returns false exactly when haveInactiveOnTop
                        // finds such a cell. Off-board targets fail isCellFree first. Example with
                        // rowsCount 8: from 19 the target is 28 (column 3, row 4).
                        startColumnId++;
                        startRowId++; //become same as we make cellIndex+1

                        cellIndexToCheck += rowsCount + 1; //become same as we make cellIndex+1

                        route.Add(currentVector);
                        currentVector = getCellPos(cellIndexToCheck);
                        route.Add(getCellPos(cellIndexToCheck));

                        el.matrixCellIndex = matrixCellsList[cellIndexToCheck].index;
                        el.rowId = startRowId;
                        el.columnId = startColumnId;
                    }
                    //enough moving, lets check other columns
                    else
                    {
                        // Blocked in all three directions, so the element stays in this cell and
                        // claims it.
                        route.Add(currentVector);
                        matrixCellsList[cellIndexToCheck].isFree = false;

                        el.matrixCellIndex = matrixCellsList[cellIndexToCheck].index;
                        el.rowId = startRowId;
                        el.columnId = startColumnId;

                        stopSearching = false;
                        break;
                    }
                }
            }
        }
        while (stopSearching);

        el.setPath(route);

        // addToList is true only for new elements; elements already on the board are in
        // elementsOnMatrix.
        if (addToList)
            elementsOnMatrix.Add(el);

        return true;
    }

    /// <summary>
    /// Gives every column a creator, then removes it from each column whose top cell (index column
    /// * rowsCount) LevelData marks inactive.
    /// </summary>
    private void selectActiveCreators()
    {
        int checkId = 0;

        for (int i = 0; i < columnsCount; i++)
        {
            columnsWithCreators[i] = 1;
        }

        for (int i = 0; i < columnsCount; i++)
        {
            if (LevelData.instance.isCellInactive(checkId))
            {
                columnsWithCreators[i] = 0;
            }

            checkId += rowsCount;
        }
    }

    /// <summary>
    /// Returns false for column -1 or columnsCount as well as for columns without a creator;
    /// findPathForElement only asks about direct neighbours, so these are the two out-of-range
    /// values it can pass.
    /// </summary>
    private bool isColumnActive(int columnId)
    {
        bool act = true;

        if (columnId == columnsCount || columnId < 0)
            return false;

        if (columnsWithCreators[columnId] == 0)
        {
            act = false;
        }

        return act;
    }

    /// <summary>
    /// Counts cells that are both free and active.
    /// </summary>
    private int getFreeCellsCount()
    {
        int _freeCellsCount = 0;

        for (int i = 0; i < matrixCellsList.Count; i++)
        {
            if (matrixCellsList[i].isFree && matrixCellsList[i].isActive)
                _freeCellsCount++;
        }

        return _freeCellsCount;
    }

    /// <summary>
    /// Returns the cell's position with z set to -1, the depth that elements use.
    /// </summary>
    private Vector3 getCellPos(int cellIndex)
    {
        Vector3 pos = new Vector3(matrixCellsList[cellIndex].transform.localPosition.x, matrixCellsList[cellIndex].transform.localPosition.y, -1);
        return pos;
    }

    private int getRowId(int cellIndex)
    {
        return matrixCellsList[cellIndex].rowId;
    }

    private int getColumnId(int cellIndex)
    {
        return matrixCellsList[cellIndex].columnId;
    }

    /// <summary>
    /// Out-of-range indices count as not free, so neighbour tests at the board edges can pass
    /// indices outside the list without range checks of their own.
    /// </summary>
    private bool isCellFree(int cellId)
    {
        if (cellId >= matrixCellsList.Count || cellId < 0)
            return false;

        return matrixCellsList[cellId].isFree;
    }

    /// <summary>
    /// Out-of-range indices count as inactive, for the same edge tests.
    /// </summary>
    private bool isCellActive(int cellId)
    {
        if (cellId >= matrixCellsList.Count || cellId < 0)
            return false;

        return matrixCellsList[cellId].isActive;
    }

    /// <summary>
    /// Walks upwards from cellId through rows rowId to 0 of its column and reports whether any of
    /// those cells is inactive or has canBeFilled false. Example with rowsCount 8: cellId 11 with
    /// rowId 3 checks cells 11, 10, 9 and 8, which are rows 3 to 0 of column 1.
    /// </summary>
    private bool haveInactiveOnTop(int cellId, int rowId)
    {
        bool retVal = false;

        for (int i = rowId; i >= 0; i --)
        {
            if (!matrixCellsList[cellId].isActive || !matrixCellsList[cellId].canBeFilled)
            {
                retVal = true;
            }

            cellId--;
        }

        return retVal;
    }

    /// <summary>
    /// Returns true when nothing at or above rowId in that column blocks filling from the top, so
    /// the column can fill cellIndex on its own.
    /// </summary>
    private bool canBeFilledByAnotherColumn(int cellIndex, int columnId, int rowId)
    {
        bool val = true;

        if (haveInactiveOnTop(cellIndex, rowId))
        {
            val = false;
        }

        return val;
    }

    //if make match - return TRUE
    private bool findMatches()
    {
        // Scans every row and then every column for runs of three or more of the same type and
        // queues each run with addMathes. Outside init, a match hands over to addMultipliers
        // (which schedules removal) and blocks input. No match with fewer than two selected
        // elements means the board has settled, so moves are re-enabled and the possible-move and
        // level-end checks run; with two selected, switchCompleted handles the no-match case
        // itself. Dirty elements on cover type 1 cells are cleaned first.
        checkForSpecialCellsTypes();

        bool madeMatch = false;
        int lastElemetType = -1;
        int indexToChek = 0;
        int countInLine = 0;
        List<Element> matchesListHorizontal = new List<Element>();

        // Row pass: for row i the cells are i, i + rowsCount, i + 2 * rowsCount and so on, one per
        // column. A run's first element is taken as it is; each later element extends the run only
        // if it has the same type and isMatched is true. A run is flushed when it breaks, at an
        // empty cell, at the start of the next row for the previous row's end, and after the loop
        // for the last row. Example: types 3, 3, 3, 5 queue the first three and start a new run at
        // the 5.
        for (int i = 0; i < rowsCount; i++)
        {
            if (countInLine >= 3)
            {
                addMathes(matchesListHorizontal);
                madeMatch = true;
            }

            indexToChek = i;
            lastElemetType = -1;
            countInLine = 0;
            matchesListHorizontal.Clear();

            for (int k = 0; k < columnsCount; k++)
            {
                // Find is a linear search of elementsOnMatrix, so each pass costs cells times
                // elements.
                if (elementsOnMatrix.Find(x => x._matrixCellIndex == indexToChek) != null)
                {
                    Element curEl = elementsOnMatrix.Find(x => x._matrixCellIndex == indexToChek);

                    if (lastElemetType == -1)
                    {
                        lastElemetType = curEl.type;
                        matchesListHorizontal.Add(curEl);
                        countInLine++;
                    }
                    else
                    {
                        if (lastElemetType == curEl.type && curEl.isMatched)
                        {
                            matchesListHorizontal.Add(curEl);
                            countInLine++;
                        }
                        else
                        {
                            if (countInLine >= 3)
                            {
                                addMathes(matchesListHorizontal);
                                madeMatch = true;
                            }

                            matchesListHorizontal.Clear();
                            matchesListHorizontal.Add(curEl);
                            lastElemetType = curEl.type;

                            countInLine = 1;
                        }
                    }
                }
                else
                {
                    if (countInLine >= 3)
                    {
                        addMathes(matchesListHorizontal);
                        madeMatch = true;
                    }
                    countInLine = 0;

                    matchesListHorizontal.Clear();
                    lastElemetType = -1;
                }

                indexToChek += rowsCount;
            }
        }

        if (countInLine >= 3)
        {
            addMathes(matchesListHorizontal);
            madeMatch = true;
        }

        indexToChek = 0;
        lastElemetType = -1;
        countInLine = 0;
        matchesListHorizontal.Clear();

        // Column pass over cells i * rowsCount to i * rowsCount + rowsCount - 1, top to bottom,
        // with the same run rules; the list named Horizontal is reused for vertical runs.
        for (int i = 0; i < columnsCount; i++)
        {
            if (countInLine >= 3)
            {
                addMathes(matchesListHorizontal);
                madeMatch = true;
            }

            indexToChek = i * rowsCount;

            lastElemetType = -1;
            countInLine = 0;
            matchesListHorizontal.Clear();

            for (int k = 0; k < rowsCount; k++)
            {
                if (elementsOnMatrix.Find(x => x._matrixCellIndex == indexToChek) != null)
                {
                    Element curEl = elementsOnMatrix.Find(x => x._matrixCellIndex == indexToChek);

                    if (lastElemetType == -1)
                    {
                        lastElemetType = curEl.type;
                        matchesListHorizontal.Add(curEl);
                        countInLine++;
                    }
                    else
                    {
                        if (lastElemetType == curEl.type && curEl.isMatched)
                        {
                            matchesListHorizontal.Add(curEl);
                            countInLine++;
                        }
                        else
                        {
                            if (countInLine >= 3)
                            {
                                addMathes(matchesListHorizontal);
                                madeMatch = true;
                            }

                            matchesListHorizontal.Clear();
                            matchesListHorizontal.Add(curEl);
                            lastElemetType = curEl.type;

                            countInLine = 1;
                        }
                    }
                }
                else
                {
                    if (countInLine >= 3)
                    {
                        addMathes(matchesListHorizontal);
                        madeMatch = true;
                    }
                    countInLine = 0;

                    matchesListHorizontal.Clear();
                    lastElemetType = -1;
                }

                indexToChek++;
            }
        }

        if (countInLine >= 3)
        {
            addMathes(matchesListHorizontal);
            madeMatch = true;
        }

        if (!findForInit)
        {
            if (madeMatch)
            {
                addMultipliers();
                // Two selected elements means this check is for the swap itself, so the chain
                // sound plays only for the cascades that follow it; chainCount runs from 1 to 8
                // and then wraps back to 1.
                if (selectedElements.Count == 0)
                {
                    AudioManager.instance.playChain(chainCount);
                    chainCount++;

                    if (chainCount > 8)
                    {
                        chainCount = 1;
                    }
                }

                canMakeMove = false;
            }
            else
            {
                if (selectedElements.Count != 2)
                {
                    if (TutorialController.instance.tutorialEnable)
                    {
                        TutorialController.instance.showTutorial();
                    }

                    checkForGrassMultipliers();

                    canMakeMove = true;
                    // In hero mode with moves left, the chain sound restarts from 1 at each
                    // settle.
                    if (_heromode)
                    {
                        if (LevelData.instance.movesCount - _makedMovesCount > 0)
                            chainCount = 1;
                        
                    }
                    checkForMoveEnable();
                    checkForLevelEnd();
                }
            }
        }
        else
        {
            // During init only the result matters, so queued runs are dropped.
            matchesList.Clear();
        }

        return madeMatch;
    }

    /// <summary>
    /// Marks the level's targets as done; checkForLevelEnd reads it at the next settled board.
    /// </summary>
    public void setLevelFinished()
    {
        allTargetsCompleted = true;
    }

    /// <summary>
    /// Runs only on a settled board. Targets done with moves left turns on hero mode once. Targets
    /// done with no moves left completes the level, recording it with 100 and the star count from
    /// UpperPanelController. Targets not done with no moves left fails it. Example: movesCount 20
    /// with 17 made and targets done turns on hero mode; at 20 made the level completes. In hero
    /// mode with moves left, nothing happens here.
    /// </summary>
    private void checkForLevelEnd()
    {
        if (allTargetsCompleted)
        {
            if (LevelData.instance.movesCount - _makedMovesCount > 0 && !_heromode)
            {
                _heromode = true;
                particles.Play();
                AudioManager.instance.playHeroTitle();
                DialogsController.instance.showHeroModeAnnounce();
                FXManager.instance.addRockets();
            }
            else
            {
                if (LevelData.instance.movesCount - _makedMovesCount == 0)
                {
                    AudioManager.instance.playLevelCompletedTitle();
                    GameDataController.instance.addCompletedLevel(GameDataController.instance.selectedLevel, 100, UpperPanelController.instance.previewStarsCount);
                    DialogsController.instance.showLevelCompletedDialog();
                }
            }
        }
        else
        {
            if (LevelData.instance.movesCount - _makedMovesCount == 0)
            {
                _levelEnd = true;
                AudioManager.instance.playLevelFailedTheme();
                DialogsController.instance.showLevelFailedLevelDialog();
            }
        }
    }

    /// <summary>
    /// Collects every triple that one swap could line up into allHintsList and schedules the hint
    /// animation if any exist; otherwise it shuffles the board. Any pending hint invoke is
    /// cancelled first, so hints restart after each settle.
    /// </summary>
    private void checkForMoveEnable()
    {
        CancelInvoke("playHintAnim");

        int cellIndexToCheck = 0;

        allHintsList.Clear();

        List<Element> hintsList = new List<Element>();

        int[] allIndexesToCheck = new int[3];

        //check horizontals
        for (int i = 0; i < rowsCount; i++)
        {
            cellIndexToCheck = i;

            for (int k = 0; k < columnsCount; k++)
            {
                // Each pattern c names three cells relative to the base cell (row i, column k),
                // where +rowsCount is one column right and +1 one row down. Example with rowsCount
                // 8, case 0 at base 0: cells 0, 9 and 16, where moving the middle one up would
                // complete the row. Cases 0 to 5 use the row below and assign their cells only
                // when i < rowsCount - 1. Cases 6 and 7 are the base plus cells in one row with
                // one gap, at columns k, k+1, k+3 and k, k+2, k+3. Column offsets never wrap:
                // indices past the last column exceed the list and indices before column 0 are
                // negative, so Find returns null.
                for (int c = 0; c < 8; c++)
                {
                    hintsList.Clear();
                    allIndexesToCheck[0] = cellIndexToCheck;

                    switch (c)
                    {
                        case 0:

                            if (i < rowsCount - 1)
                            {
                                allIndexesToCheck[1] = cellIndexToCheck + (rowsCount + 1);
                                allIndexesToCheck[2] = cellIndexToCheck + rowsCount * 2;
                            }

                            break;

                        case 1:

                            if (i < rowsCount - 1)
                            {
                                allIndexesToCheck[1] = cellIndexToCheck - rowsCount + 1;
                                allIndexesToCheck[2] = cellIndexToCheck + rowsCount + 1;
                            }

                            break;

                        case 2:

                            if (i < rowsCount - 1)
                            {
                                allIndexesToCheck[1] = cellIndexToCheck + rowsCount;
                                allIndexesToCheck[2] = cellIndexToCheck + rowsCount * 2 + 1;
                            }

                            break;

                        case 3:

                            if (i < rowsCount - 1)
                            {
                                allIndexesToCheck[1] = cellIndexToCheck - rowsCount + 1; 
                                allIndexesToCheck[2] = cellIndexToCheck + rowsCount;
                            }

                            break;

                        case 4:

                            if (i < rowsCount - 1)
                            {
                                allIndexesToCheck[1] = cellIndexToCheck + rowsCount + 1;
                                allIndexesToCheck[2] = cellIndexToCheck + rowsCount * 2 + 1;
                            }

                            break;

                        case 5:

                            if (i < rowsCount - 1)
                            {
                                allIndexesToCheck[1] = cellIndexToCheck - rowsCount * 2 + 1;
                                allIndexesToCheck[2] = cellIndexToCheck - rowsCount + 1;
                            }

                            break;

                        case 6:

                            allIndexesToCheck[1] = cellIndexToCheck + rowsCount;
                            allIndexesToCheck[2] = cellIndexToCheck + rowsCount * 3;

                            break;

                        case 7:

                            allIndexesToCheck[1] = cellIndexToCheck + rowsCount * 2;
                            allIndexesToCheck[2] = cellIndexToCheck + rowsCount * 3;

                            break;
                    }

                    // A triple counts only if all three cells hold an element; the first empty
                    // cell clears the list and ends the check.
                    for (int b = 0; b < 3; b++)
                    {
                        if (elementsOnMatrix.Find(x => x._matrixCellIndex == allIndexesToCheck[b]) != null)
                        {
                            hintsList.Add(elementsOnMatrix.Find(x => x._matrixCellIndex == allIndexesToCheck[b]));
                        }
                        else
                        {
                            hintsList.Clear();
                            break;
                        }
                    }

                    if (hintsList.Count == 3)
                    {
                        // checkHints may sort hintsList in place, so the stored copy keeps that
                        // order.
                        if (checkHints(hintsList, true))
                        {
                            List<Element> tmp = new List<Element>(hintsList);
                            allHintsList.Add(tmp);
                        }
                    }
                }

                hintsList.Clear();
                cellIndexToCheck += rowsCount;
            }
        }

        //check verticals
        for (int i = 0; i < columnsCount; i++)
        {
            cellIndexToCheck = i * rowsCount;

            // k stops at rowsCount - 3, so base + 2 stays in the same column, and cases 6 and 7,
            // which reach base + 3, are assigned only when k < rowsCount - 3. Sideways offsets of
            // ±rowsCount stay on the board as in the row pass.
            for (int k = 0; k < rowsCount - 2; k++)
            {
                for (int c = 0; c < 8; c++)
                {
                    hintsList.Clear();
                    allIndexesToCheck[0] = cellIndexToCheck;

                    switch (c)
                    {
                        case 0:

                            allIndexesToCheck[1] = cellIndexToCheck + rowsCount + 1;
                            allIndexesToCheck[2] = cellIndexToCheck + rowsCount + 2;

                            break;

                        case 1: 

                            allIndexesToCheck[1] = cellIndexToCheck - rowsCount + 1;
                            allIndexesToCheck[2] = cellIndexToCheck + 2;

                            break;

                        case 2:

                            allIndexesToCheck[1] = cellIndexToCheck + rowsCount + 1;    
                            allIndexesToCheck[2] = cellIndexToCheck + 2;

                            break;

                        case 3:

                            allIndexesToCheck[1] = cellIndexToCheck + 1;                    
                            allIndexesToCheck[2] = cellIndexToCheck + rowsCount + 2;

                            break;

                        case 4:

                            allIndexesToCheck[1] = cellIndexToCheck + 1;    
                            allIndexesToCheck[2] = cellIndexToCheck - rowsCount + 2;

                            break;

                        case 5:

                            allIndexesToCheck[1] = cellIndexToCheck - rowsCount + 1;
                            allIndexesToCheck[2] = cellIndexToCheck - rowsCount + 2;

                            break;

                        case 6:

                            if (k < rowsCount - 3)
                            {
                                allIndexesToCheck[1] = cellIndexToCheck + 1;
                                allIndexesToCheck[2] = cellIndexToCheck + 3;
                            }

                            break;

                        case 7:

                            if (k < rowsCount - 3)
                            {
                                allIndexesToCheck[1] = cellIndexToCheck + 2;
                                allIndexesToCheck[2] = cellIndexToCheck + 3;
                            }

                            break;
                    }

                    for (int b = 0; b < 3; b++)
                    {
                        if (elementsOnMatrix.Find(x => x._matrixCellIndex == allIndexesToCheck[b]) != null)
                        {
                            hintsList.Add(elementsOnMatrix.Find(x => x._matrixCellIndex == allIndexesToCheck[b]));
                        }
                        else
                        {
                            hintsList.Clear();
                            break;
                        }
                    }

                    if (hintsList.Count == 3)
                    {
                        if (checkHints(hintsList, false))
                        {
                            List<Element> tmp = new List<Element>(hintsList);
                            allHintsList.Add(tmp);
                        }
                    }
                }

                hintsList.Clear();
                cellIndexToCheck++;
            }
        }

        // Starts repeating playHintAnim every 5 seconds after a first 5-second wait. With no
        // possible move the board is shuffled, and shuffle calls findMatches again, which comes
        // back here on a settled board.
        if (allHintsList.Count != 0)
        {
            if (!IsInvoking("playHintAnim"))
            {
                InvokeRepeating("playHintAnim", 5, 5);
            }
        }
        else
        {
            shuffle();
        }
    }

    /// <summary>
    /// Confirms that one swap turns the triple into a run. All three elements must share a type and
    /// be movable with isMatched, and the cell the odd element would swap with must hold a movable
    /// element with isMatched. For a horizontal triple in one row (patterns 6 and 7) that cell is
    /// the gap. Otherwise the triple is sorted by row, the element alone in its row is found, and
    /// the cell directly below it (if it is above the others) or above it is the one checked.
    /// Vertical triples mirror this with columns and ±rowsCount.
    /// </summary>
    private bool checkHints(List<Element> elsList, bool horizontal)
    {
        int lastType = elsList[0].type;

        if (horizontal)
        {
            bool sameRows = true;

            int rId = elsList[0].rowId;

            for (int k = 1; k < elsList.Count; k++)
            {
                if (elsList[k].rowId != rId)
                {
                    sameRows = false;
                }
            }

            if (sameRows)
            {
                Element elmentForCheck;

                // Example with rowsCount 8: cells 0, 16, 24 leave the gap at 8, right of the first
                // element; cells 0, 8, 24 leave it at 16, left of the last.
                if (elsList[0].matrixCellIndex + rowsCount != elsList[1].matrixCellIndex)
                {
                    elmentForCheck = elementsOnMatrix.Find(x => x.matrixCellIndex == (elsList[0].matrixCellIndex + rowsCount));

                    if (elmentForCheck == null || !elmentForCheck.canBeMoved || !elmentForCheck.isMatched)
                        return false;
                }
                else
                {
                    elmentForCheck = elementsOnMatrix.Find(x => x.matrixCellIndex == ((elsList[2].matrixCellIndex) - rowsCount));

                    if (elmentForCheck == null || !elmentForCheck.canBeMoved || !elmentForCheck.isMatched)
                        return false;
                }
            }
            else
            {
                Element elementWithDifferentRowId;

                // Sorting by row puts the lone element first or last. Example: rows 4, 5, 5 make
                // the first element the odd one; it is above the others, so the cell below it
                // (index + 1) must hold the element it would swap with.
                elsList.Sort((x, y) => x.rowId.CompareTo(y.rowId));

                bool isDifferentElementOnTop = false;

                if (elsList[0].rowId == elsList[1].rowId)
                {
                    elementWithDifferentRowId = elsList[2];

                    if (elsList[2].rowId < elsList[0].rowId)
                        isDifferentElementOnTop = true; 
                    else
                        isDifferentElementOnTop = false;
                }
                else
                {
                    elementWithDifferentRowId = elsList[0];

                    if (elsList[0].rowId < elsList[1].rowId)
                        isDifferentElementOnTop = true;
                    else
                        isDifferentElementOnTop = false;
                }

                Element forChecking;

                if (isDifferentElementOnTop)
                {
                    forChecking = elementsOnMatrix.Find(x => x.matrixCellIndex == (elementWithDifferentRowId.matrixCellIndex + 1));
                }
                else
                {
                    forChecking = elementsOnMatrix.Find(x => x.matrixCellIndex == (elementWithDifferentRowId.matrixCellIndex - 1));
                }

                if (forChecking == null || !forChecking.canBeMoved || !forChecking.isMatched)
                    return false;
            }
        }
        else
        {
            bool sameColumns = true;

            int cId = elsList[0].columnId;

            for (int k = 1; k < elsList.Count; k++)
            {
                if (elsList[k].columnId != cId)
                {
                    sameColumns = false;
                }
            }

            if (sameColumns)
            {
                Element elmentForCheck;

                if (elsList[0].matrixCellIndex + 1 != elsList[1].matrixCellIndex)
                {
                    elmentForCheck = elementsOnMatrix.Find(x => x.matrixCellIndex == (elsList[0].matrixCellIndex + 1));

                    if (elmentForCheck == null || !elmentForCheck.canBeMoved || !elmentForCheck.isMatched) 
                        return false;
                }
                else
                {
                    elmentForCheck = elementsOnMatrix.Find(x => x.matrixCellIndex == ((elsList[2].matrixCellIndex) - 1));

                    if (elmentForCheck == null || !elmentForCheck.canBeMoved || !elmentForCheck.isMatched) 
                        return false;
                }
            }
            else
            {
                Element elementWithDifferentColumnId;

                elsList.Sort((x, y) => x.columnId.CompareTo(y.columnId));

                bool isDifferentElementLeft = false;

                if (elsList[0].columnId == elsList[1].columnId)
                {
                    elementWithDifferentColumnId = elsList[2];

                    if (elsList[2].columnId < elsList[0].columnId)
                        isDifferentElementLeft = true; 
                    else
                        isDifferentElementLeft = false;
                }
                else
                {
                    elementWithDifferentColumnId = elsList[0];

                    if (elsList[0].columnId < elsList[1].columnId)
                        isDifferentElementLeft = true;
                    else
                        isDifferentElementLeft = false;
                }

                Element forChecking;

                if (isDifferentElementLeft)
                {
                    forChecking = elementsOnMatrix.Find(x => x.matrixCellIndex == (elementWithDifferentColumnId.matrixCellIndex + rowsCount));
                }
                else
                {
                    forChecking = elementsOnMatrix.Find(x => x.matrixCellIndex == (elementWithDifferentColumnId.matrixCellIndex - rowsCount));
                }

                if (forChecking == null || !forChecking.canBeMoved || !forChecking.isMatched) 
                    return false;
            }
        }

        // The type test uses the first element's type read before any sort, which is the same for
        // all three when they match.
        for (int i = 0; i < elsList.Count; i++)
        {
            if (lastType != elsList[i].type || !elsList[i].canBeMoved || !elsList[i].isMatched)
            {
                return false;
            }
        }

        return true;
    }

    #region shuffle
    /// <summary>
    /// Blocks input, pulls every movable element without an active holder to the board's centre,
    /// then gives each one a random free active cell and animates it there; held and immovable
    /// elements keep their cells. The first loop frees one cell per element it collects, and the
    /// do-while draws random cells until it hits a free active one. findMatches runs after 1.2
    /// seconds and either clears runs the shuffle created or checks for a move again, shuffling
    /// once more if there is none.
    /// </summary>
    public void shuffle()
    {
        canMakeMove = false;

        List<Element> freeElementsList = new List<Element>();

        for (int i = 0; i < elementsOnMatrix.Count; i++)
        {
            Element el = elementsOnMatrix[i];

            if (el.canBeMoved && !el.holderActive)
            {
                matrixCellsList[el.matrixCellIndex].isFree = true;

                freeElementsList.Add(el);

                TweenParms parms = new TweenParms();

                parms.Prop("localPosition", new Vector3(0, 0, el.transform.localPosition.z));
                parms.Ease(EaseType.EaseInBack);

                HOTween.To(el.transform, 0.8f, parms);
            }
        }

        for (int i = 0; i < freeElementsList.Count; i++)
        {
            Element el = freeElementsList[i];
            MatrixCell mCell;

            do
            {
                mCell = matrixCellsList[Random.Range(0, matrixCellsList.Count)];
            }
            while (!mCell.isFree || !mCell.isActive);

            el.rowId = mCell.rowId;
            el.columnId = mCell.columnId;
            el.matrixCellIndex = mCell.index;
            mCell.isFree = false;

            TweenParms parms = new TweenParms();

            parms.Prop("localPosition", new Vector3(mCell.transform.localPosition.x, mCell.transform.localPosition.y, el.transform.localPosition.z));
            parms.Ease(EaseType.EaseOutBack);

            HOTween.To(el.transform, 0.8f, parms);
        }

        freeElementsList.Clear();

        Invoke("findMatches", 1.2f);
    }

    #endregion
    #region destroy matches
    /// <summary>
    /// Stores a copy, because findMatches clears and reuses the list it passes in. Elements are
    /// flagged shoudBeRemoved only outside init, so the init test leaves no flags behind.
    /// </summary>
    private void addMathes(List<Element> elsList)
    {
        List<Element> mcList = new List<Element>(elsList);

        foreach(Element l in mcList)
        {
            l.shoudBeRemoved = !findForInit;
        }

        matchesList.Add(mcList);
    }

    /// <summary>
    /// Frees the element's cell, removes it from the board and decrements the counter; a null
    /// argument only tests the counter again. When nothing is pending, the survivors fall and the
    /// refill runs. Elements are sorted by row and processed from the last, the lowest on the
    /// board, so each one settles onto cells already claimed below it. checkToElementsStopped then
    /// waits for movement to finish before checking for cascades.
    /// </summary>
    public void removeElementFromMatrix(Element el)
    {
        if (el != null)
        {
            matrixCellsList[el.matrixCellIndex].isFree = true;
            elementsOnMatrix.Remove(el);
            _elementsToDeleteCount--;
        }

        if (_elementsToDeleteCount <= 0)
        {
            elementsOnMatrix.Sort((x, y) => x.rowId.CompareTo(y.rowId));

            for (int i = elementsOnMatrix.Count - 1; i >= 0; i--)
            {
                findPathForElement(elementsOnMatrix[i], false);
            }

            moveElementsOnMatrix();
            addNewElements();

            // Reset to 0, which also clears any negative value left by extra decrements.
            _elementsToDeleteCount = 0;

            Invoke("checkToElementsStopped", 0.5f);
        }
    }

    /// <summary>
    /// Polls twice a second until no element reports isMoving, then runs findMatches, which either
    /// starts the next cascade or settles the board.
    /// </summary>
    private void checkToElementsStopped()
    {
        if (elementsOnMatrix.Find(x => x.isMoving == true) != null)
        {
            Invoke("checkToElementsStopped", 0.5f);
        }
        else
        {
            findMatches();
        }
    }

    /// <summary>
    /// Lets other code add a pending deletion, so the refill in removeElementFromMatrix waits for
    /// it.
    /// </summary>
    public void reaseElementsToDeleteCount()
    {
        _elementsToDeleteCount++;
    }

    /// <summary>
    /// Lets other code cancel a pending deletion it added.
    /// </summary>
    public void decreaseElementsToDeleteCount()
    {
        _elementsToDeleteCount--;
    }

    /// <summary>
    /// Processes matchesList after the multiplier delay. A crossing of two runs (L or T shape) is
    /// handled first and alone. Otherwise each run is removed by size: five or more also clears
    /// every other element of its type when no member is dirty, four and five trigger light
    /// effects, and runs of complicated elements merge through moveComplicatedElement instead. The
    /// delay grows by 0.5 seconds per run of four or more and by 1 per dirty run of three, so the
    /// effects play one after another.
    /// </summary>
    private void removeMatchedElements()
    {
        float delay = 0;
        int angleIndex = -1;
        List<Element> elementsWithClearTarget = new List<Element>();

        delayToRemoveComplicatedElements = 0;

        for (int i = 0; i < matchesList.Count; i++)
        {
            if (matchesList[i].Count >= 4 && !matchesList[i][0].isComplicated)
            {
                delayToRemoveComplicatedElements += 1.5f;
            }
        }

        // Finds the first cell shared by run i and a later run c. The shared element is dropped
        // from run i so it is counted and deleted only once; both runs are then removed together,
        // matchesList is cleared and the method returns, so only this crossing is processed in
        // this call. Example: a row run of 3 and a column run of 3 sharing a corner delete 5
        // elements and add 2 + 3 to the counter.
        for (int i = 0; i < matchesList.Count; i++)
        {
            for (int k = 0; k < matchesList[i].Count; k++)
            {
                angleIndex = matchesList[i][k].matrixCellIndex;

                for (int c = i + 1; c < matchesList.Count; c++)
                {
                    for (int g = 0; g < matchesList[c].Count; g++)
                    {
                        if (angleIndex == matchesList[c][g].matrixCellIndex)
                        {
                            if (!matchesList[i][0].isComplicated)
                            {
                                Element alreadyChecked = matchesList[i].Find(x => x.matrixCellIndex == angleIndex);
                                List<Element> listToRemove = new List<Element>();

                                matchesList[i].Remove(alreadyChecked);
                                listToRemove.AddRange(matchesList[i]);
                                listToRemove.AddRange(matchesList[c]);

                                checkForDirtyElements(listToRemove);

                                removeElementsWithDelay(delay, listToRemove);

                                _elementsToDeleteCount+= (matchesList[i].Count + matchesList[c].Count);

                                matchesList[i].Clear();
                                matchesList[c].Clear();
                                matchesList.Clear();

                                return;
                            }
                            else
                            {
                                // For complicated elements the combined crossing elements are
                                // merged into one element instead of being deleted.
                                Element alreadyChecked = matchesList[i].Find(x => x.matrixCellIndex == angleIndex);

                                matchesList[i].Remove(alreadyChecked);

                                List<Element> listToRemove = new List<Element>();

                                listToRemove.AddRange(matchesList[i]);
                                listToRemove.AddRange(matchesList[c]);

                                matchesList[i].Clear();
                                matchesList[c].Clear();
                                matchesList.Clear();

                                moveComplicatedElement(listToRemove);
                                return;
                            }
                        }
                    }
                }
            }
        }

        for (int i = 0; i < matchesList.Count; i++)
        {
            // Run of five or more: its members are deleted with the final delay, after every run's
            // delay has been added.
            if (matchesList[i].Count >= 5)
            {   
                if (!matchesList[i][0].isComplicated)
                {
                    checkForDirtyElements(matchesList[i]);

                    List<Element> matchesPackToAddMultiplier = matchesList[i];

                    delay += 0.5f;

                    bool rowBomb = false;

                    // True for a row run, judged by the first two elements sharing a row, and
                    // passed on to playLightAnim.
                    if (matchesList[i][0].rowId == matchesList[i][1].rowId)
                        rowBomb = true;
				
                    // Only when no member is dirty does the run also clear every other element of
                    // its type that is not already flagged; each of those adds one pending
                    // deletion.
                    if (!checkForDirtyElements(matchesList[i]))
                    {
                        AudioManager.instance.playStarsEffect();

                        if (!_heromode)
                        {
                            for (int k = 0; k < matchesList[i].Count; k++)
                            {
                                matchesList[i][k].playLightAnim(rowBomb);
                            }
                        }

                        int type = matchesPackToAddMultiplier[0].type;

                        for (int c = 0; c < elementsOnMatrix.Count; c++)
                        {
                            if (elementsOnMatrix[c].type == type && !elementsOnMatrix[c].shoudBeRemoved)
                            {
                                elementsWithClearTarget.Add(elementsOnMatrix[c]);
                                _elementsToDeleteCount++;
                            }
                        }
                    }

                    elementsWithClearTarget.AddRange(matchesList[i]);
                    _elementsToDeleteCount += matchesList[i].Count;
                }
                else
                {
                    moveComplicatedElement(matchesList[i]);
                }
            }

            // Run of four: adds 4 pending deletions and removes after the accumulated delay. For
            // complicated elements the counter drops by 1 here and rises by 3 in
            // moveComplicatedElement, and continue skips the size-three test.
            if (matchesList[i].Count == 4)
            {
                bool rowBomb = false;

                if (matchesList[i][0].rowId == matchesList[i][1].rowId)
                    rowBomb = true;
                
                if (!matchesList[i][0].isComplicated)
                {
                    _elementsToDeleteCount += 4;

                    delay += 0.5f;

                    if (!checkForDirtyElements(matchesList[i]))
                    {
                        AudioManager.instance.playStarsEffect();

                        if (!_heromode)
                        {
                            for (int k = 0; k < 4; k++)
                            {
                                matchesList[i][k].playLightAnim(rowBomb);
                            }
                        }
                    }
				
                    removeElementsWithDelay(delay, matchesList[i]);
                }
                else
                {
                    _elementsToDeleteCount--;
                    moveComplicatedElement(matchesList[i]);
                    continue;
                }
            }


            // Run of three: a dirty member adds one second of delay. For complicated runs the
            // counter drops by 1 here and rises by 2 in moveComplicatedElement.
            if (matchesList[i].Count == 3)
            {
                if (!matchesList[i][0].isComplicated)
                {
                    _elementsToDeleteCount += 3;

                    if (checkForDirtyElements(matchesList[i]))
                    {
                        delay += 1;
                    }

                    removeElementsWithDelay(delay, matchesList[i]);
                }
                else
                {
                    _elementsToDeleteCount--;
                    moveComplicatedElement(matchesList[i]);
                }
            }
        }

        // Elements cleared by type are deleted last, with the delay reached after all runs.
        if (elementsWithClearTarget.Count != 0)
        {
            foreach(Element l in elementsWithClearTarget)
            {
                l.deleteElement(delay);
            }
        }

        int targetsCount = 0;

        targetsCount += elementsWithClearTarget.Count;

        elementsWithClearTarget.Clear();

        // For each run whose first element is a target, announces the sum of the run's multipliers
        // at a middle element: index 2 for a run of five, otherwise index 1. Example: a run of
        // three with multipliers 1, 2, 1 shows 4 at its second element.
        for (int i = 0; i < matchesList.Count; i++)
        {
            int elementIntoMathes = 1;

            if (matchesList[i].Count == 3)
                elementIntoMathes = 1;

            if (matchesList[i].Count == 5)
                elementIntoMathes = 2;
            
            Vector3 newPos = new Vector3(matchesList[i][elementIntoMathes].transform.localPosition.x, matchesList[i][elementIntoMathes].transform.localPosition.y, matchesList[i][elementIntoMathes].transform.localPosition.z);

            if (matchesList[i][0].targetElement)
            {
                int totalMatches = 0;

                for (int k = 0; k < matchesList[i].Count; k++)
                {
                    totalMatches += matchesList[i][k].multiplier;
                }

                DialogsController.instance.showElementCountAnnounce(totalMatches, newPos);
            }
        }

        matchesList.Clear();
    }

    /// <summary>
    /// Returns whether any element in the list is dirty. A mixed list plays the transform-to-dirty
    /// animation on every member; an all-dirty or all-clean list plays nothing. Example: 1 dirty of
    /// 3 transforms all 3 and returns true; 3 of 3 returns true with no animation.
    /// </summary>
    private bool checkForDirtyElements(List<Element> elsList)
    {
        int dirtyCount = 0;
        bool haveDirty = false;

        for (int i = 0; i < elsList.Count; i++)
        {
            if (elsList[i].isDirty)
            {
                dirtyCount++;
                haveDirty = true;
            }
        }

        if (dirtyCount < elsList.Count && dirtyCount != 0)
        {
            foreach (Element l in elsList)
            {
                l.playTransformToDirty();
            }
        }

        return haveDirty;
    }

    /// <summary>
    /// Merges a run into the element with the largest stopTime. That element stays; every other
    /// element is removed from the board bookkeeping at once and slides linearly to it over 0.7
    /// seconds after delayToRemoveComplicatedElements. The last slide's completion calls
    /// moveComplicatedCompleted. Holders on all members are removed first. Adds Count - 1 pending
    /// deletions, matched by one decrement per destroyed element in the callback.
    /// </summary>
    private void moveComplicatedElement(List<Element> elsList)
    {
        _elementsToDeleteCount += elsList.Count - 1;

        elsList.Sort((x, y) => y.stopTime.CompareTo(x.stopTime));

        // These fields are shared across calls: a second call before the first slide ends replaces
        // the target, while the delete list keeps growing until the first completion callback
        // empties it.
        complicatedElementToMoveTo = elsList[0];

        foreach (Element l in elsList)
        {
            if (l.holderActive)
            {
                l.removeHolderFromNut();
            }
        }

        for (int i = 1; i < elsList.Count;i++)
        {
            Element mElement = elsList[i];

            complicatedElementsToDelete.Add(mElement);
           

            matrixCellsList[mElement.matrixCellIndex].isFree = true;
            elementsOnMatrix.Remove(mElement);

            TweenParms parms = new TweenParms();

            parms.Prop("localPosition", elsList[0].transform.localPosition);
            parms.Ease(EaseType.Linear);

            if (i == elsList.Count - 1)
            {
                parms.OnComplete(moveComplicatedCompleted);
            }

            parms.Delay(delayToRemoveComplicatedElements);

            HOTween.To(mElement.transform, 0.7f, parms);
        }
    }


    /// <summary>
    /// Destroys the merged elements, decrements the counter once for each, empties the list and
    /// lets the target element try its own removal after 0.1 seconds.
    /// </summary>
    private void moveComplicatedCompleted()
    {
        foreach (Element l in complicatedElementsToDelete)
        {
            matrixCellsList[l.matrixCellIndex].isFree = true;
            elementsOnMatrix.Remove(l);
            Destroy(l.gameObject);
            _elementsToDeleteCount--;
        }

        complicatedElementsToDelete.Clear();
        complicatedElementToMoveTo.tryToRemoveComplicatedElement(0.1f);
    }

    /// <summary>
    /// Sets the extra wait before the next removeMatchedElements; addMultipliers resets it to 0
    /// after using it.
    /// </summary>
    public void setDelayToRemoveElements(float delay)
    {
        delayToRemoveElements = delay;
    }

    #endregion

    #region multiplier
    /// <summary>
    /// Raises the multiplier of each element directly above, below, left or right of a matched
    /// element, unless it is in the same run. Up and down are guarded by rowId so that index ± 1
    /// does not wrap into the neighbouring column; left and right use ± rowsCount, which finds
    /// nothing off the board. A neighbour touching several matched elements gets one raise per
    /// contact.
    /// </summary>
    private void addMultipliers()
    {
        for (int k = 0; k < matchesList.Count; k++)
        {
            foreach (Element el in matchesList[k])
            {
                Element elToCheck = el;
                if (elToCheck.rowId !=0)
                {
                    if (elementsOnMatrix.Find(x => x.matrixCellIndex == elToCheck.matrixCellIndex - 1) != null)
                    {
                        if (matchesList[k].Find(x => x.matrixCellIndex == elToCheck.matrixCellIndex - 1) == null)
                        {
                            elementsOnMatrix.Find(x => x.matrixCellIndex == elToCheck.matrixCellIndex - 1).addMultiplier();
                        }
                    }
                }

                if (elToCheck.rowId < rowsCount - 1)
                {
                    if (elementsOnMatrix.Find(x => x.matrixCellIndex == elToCheck.matrixCellIndex + 1) != null)
                    {
                        if (matchesList[k].Find(x => x.matrixCellIndex == elToCheck.matrixCellIndex + 1) == null)
                        {
                            elementsOnMatrix.Find(x => x.matrixCellIndex == elToCheck.matrixCellIndex + 1).addMultiplier();
                        }
                    }
                }

                if (elementsOnMatrix.Find(x => x.matrixCellIndex == elToCheck.matrixCellIndex + rowsCount) != null)
                {
                    if (matchesList[k].Find(x => x.matrixCellIndex == elToCheck.matrixCellIndex + rowsCount) == null)
                    {
                        elementsOnMatrix.Find(x => x.matrixCellIndex == elToCheck.matrixCellIndex + rowsCount).addMultiplier();
                    }
                }

                if (elementsOnMatrix.Find(x => x.matrixCellIndex == elToCheck.matrixCellIndex - rowsCount) != null)
                {
                    if (matchesList[k].Find(x => x.matrixCellIndex == elToCheck.matrixCellIndex - rowsCount) == null)
                    {
                        elementsOnMatrix.Find(x => x.matrixCellIndex == elToCheck.matrixCellIndex - rowsCount).addMultiplier();
                    }
                }
            }
        }

        // Removal waits delayToRemoveElements seconds; resetting it afterwards makes any extra
        // delay apply to this removal only.
        Invoke("removeMatchedElements", delayToRemoveElements);

        delayToRemoveElements = 0;
    }
    #endregion

    #region move and delete
    /// <summary>
    /// Every element in the list gets the same delay.
    /// </summary>
    private void removeElementsWithDelay(float delay, List<Element> elsList)
    {  
        foreach(Element el in elsList)
        {
            el.deleteElement(delay);
        }   
    }

    private void addFx()
    {

    }

    /// <summary>
    /// Starts every element on the board, including those that findPathForElement left in place.
    /// </summary>
    private void moveElementsOnMatrix()
    {
       for (int i = 0; i < elementsOnMatrix.Count; i++)
        {
            elementsOnMatrix[i].startMoveElement();
        }
    }
    #endregion

    #region moves
    /// <summary>
    /// Checks a swipe's target cell: it must be in range and hold a movable element enabled for the
    /// tutorial. Direction 1 (cell + 1) is refused from the bottom row and direction 2 (cell - 1)
    /// from the top row, because in column-major order those indices belong to the next or previous
    /// column; ± rowsCount needs only the range test.
    /// </summary>
    private bool canBeSwithedWithElement(int elementId, int direction)
    {
        bool can = true;

        if (elementId < 0 || elementId > ((rowsCount * columnsCount) - 1) || elementsOnMatrix.Find(x => x.matrixCellIndex == elementId) == null || !elementsOnMatrix.Find(x => x.matrixCellIndex == elementId).canBeMoved || !elementsOnMatrix.Find(x => x.matrixCellIndex == elementId).enableOnTutorial)        
        {
            return false;
        }

        if (direction == 1)
        {
            if (selectedElements[0].rowId == rowsCount - 1)
                return false;
        }

        if (direction == 2)
        {
            if (selectedElements[0].rowId == 0)
                return false;
        }

        return can;
    }

    /// <summary>
    /// Direction 0 handles two taps. The second element must be one of the first element's four
    /// index neighbours, and both must be movable and enabled for the tutorial; otherwise the first
    /// is dropped and the second becomes the only selection, ready to swipe. Directions 1 to 4 come
    /// from swipes (down, up, left, right) and look up the neighbour cell; an invalid target clears
    /// the selection.
    /// </summary>
    private void tryToSwithElements(int direction)
    {
        if (direction == 0)
        {
            if (
                (selectedElements[0].matrixCellIndex - rowsCount == selectedElements[1].matrixCellIndex ||
                selectedElements[0].matrixCellIndex + rowsCount == selectedElements[1].matrixCellIndex ||
                selectedElements[0].matrixCellIndex - 1 == selectedElements[1].matrixCellIndex ||
                selectedElements[0].matrixCellIndex + 1 == selectedElements[1].matrixCellIndex) &&
                selectedElements[0].canBeMoved && selectedElements[1].canBeMoved && selectedElements[0].enableOnTutorial && selectedElements[1].enableOnTutorial
            )
            {
                swithElements();
            }
            else
            {
                selectedElements[0].setSelected(false);

                selectedElements.RemoveAt(0);
                selectedElements[0].setSelected(true);

                _touched = true;
            }
        }
        else
        {
            int elementId = -1;

            switch (direction)
            {
                case 1:
                    elementId = selectedElements[0].matrixCellIndex + 1;
                    break;
                case 2:
                    elementId = selectedElements[0].matrixCellIndex - 1;
                    break;
                case 3:
                    elementId = selectedElements[0].matrixCellIndex - rowsCount;
                    break;
                case 4:
                    elementId = selectedElements[0].matrixCellIndex + rowsCount;
                    break;
            }

            if (canBeSwithedWithElement(elementId, direction))
            {
                selectedElements.Add(elementsOnMatrix.Find(x => x.matrixCellIndex == elementId));
                swithElements();
            }
            else
            {
                selectedElements[0].setSelected(false);
                selectedElements.Clear();
            }
        }
    }

    private void clearSelectedElements()
    {
        selectedElements[0].isSelected = false;
        selectedElements[1].isSelected = false;

        selectedElements.Clear();
    }


    /// <summary>
    /// State of the first selected element saved before the swap, so switchCompleted can restore
    /// indices and positions if the swap makes no run.
    /// </summary>
    private int tmpCellIndex;
    private int tmpColumnId;
    private int tmpRowId;

    private Vector3 tmpFirstPos;
    private Vector3 tmpSecondPos;

    /// <summary>
    /// Chain sound step from 1 to 8, advanced by findMatches on each cascade.
    /// </summary>
    private int chainCount = 1;

    /// <summary>
    /// Swaps the two elements' cell index, column and row before any animation, so findMatches, run
    /// from switchCompleted, already sees the swapped board. Input is blocked from here on.
    /// </summary>
    private void swithElements()
    {
        canMakeMove = false;

        tmpCellIndex = selectedElements[0].matrixCellIndex;
        tmpColumnId = selectedElements[0].columnId;
        tmpRowId = selectedElements[0].rowId;

        selectedElements[0].matrixCellIndex = selectedElements[1].matrixCellIndex;
        selectedElements[0].columnId = selectedElements[1].columnId;
        selectedElements[0].rowId = selectedElements[1].rowId;

        selectedElements[1].matrixCellIndex = tmpCellIndex;
        selectedElements[1].columnId = tmpColumnId;
        selectedElements[1].rowId = tmpRowId;

        tmpFirstPos = selectedElements[0].transform.localPosition;
        tmpSecondPos = selectedElements[1].transform.localPosition;

        selectedElements[0].switchMove(tmpSecondPos, true, false);
        selectedElements[1].switchMove(tmpFirstPos, false, false);
    }

	
	/// <summary>
	/// Lets other code switch board input on or off.
	/// </summary>
	public void setCanMove(bool can)
	{
		canMakeMove = can;
	}

    /// <summary>
    /// Judges the swap. With a run, the move is counted and the moves display updated, and the
    /// multipliers of elements not flagged for removal are reset unless hero mode is on. Without a
    /// run, findMatches has skipped its settle branch because two elements are still selected, so
    /// here both elements are animated back and their indices restored. The selection is cleared in
    /// both cases.
    /// </summary>
    public void switchCompleted()
    {
        if (findMatches())
        {
            if (!_heromode)
            {
                resetAllMultipliers();
            }

            canMakeMove = false;

            _makedMovesCount++;
            multiplierStages++;

            if (TutorialController.instance.tutorialEnable)
            {
                TutorialController.instance.endTutorial();
            }

            UpperPanelController.instance.setMovesCount(LevelData.instance.movesCount - _makedMovesCount);
        } 
        else
        {
            selectedElements[0].switchMove(tmpFirstPos, false, false);
            selectedElements[1].switchMove(tmpSecondPos, false, true);

            // selectedElements[0] currently holds the second element's original cell, which goes
            // back to the second element; the first gets the saved values.
            selectedElements[1].matrixCellIndex = selectedElements[0].matrixCellIndex;
            selectedElements[1].columnId = selectedElements[0].columnId;
            selectedElements[1].rowId = selectedElements[0].rowId;

            selectedElements[0].matrixCellIndex = tmpCellIndex;
            selectedElements[0].columnId = tmpColumnId;
            selectedElements[0].rowId = tmpRowId;
        }

        clearSelectedElements();
    }

    /// <summary>
    /// Flagged elements keep their multipliers, which removeMatchedElements sums for the
    /// announcement.
    /// </summary>
    private void resetAllMultipliers()
    {
        foreach (Element el in elementsOnMatrix)
        {
            if (!el.shoudBeRemoved)
            {
                el.resetMultiplier();
            }
        }
    }
    #endregion


    /// <summary>
    /// On Android the back key opens the lose-life dialog. Outside editor mode, board input is read
    /// only while canMakeMove is true. A press on an element either goes to an active booster or
    /// selects the element and starts swipe tracking, and a second selection tries a tap swap.
    /// While tracking, the first direction whose drag exceeds _swipeLenght pixels fires a swipe.
    /// </summary>
    private void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                DialogsController.instance.showLooseLifeDialog();
            }
        }

        if (!ProjectSettings.instance.isEditor)
        {
            if (!canMakeMove)
            {  
                time += 0.0001f;
                return;
            }

            if (Input.GetButtonDown("Fire1"))
            {
                Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
                RaycastHit mHit = new RaycastHit();
                if (Physics.Raycast(ray, out mHit))
                {
                    foreach (Element mElement in elementsOnMatrix)
                    {
                        if (mElement.transform == mHit.transform)
                        {
                            // With a booster active the tap goes to BoostersController and never
                            // selects; booster 4 ignores elements of type 100 or more.
                            if (BoostersController.instance.boosterActive)
                            {
                                if (_selectedBoosterType == 4 && mElement.type >= 100)
                                    return;
                                
                                BoostersController.instance.newElementSelected(mElement);  

                                return;
                            }

                            if (!mElement.canBeMoved)
                                return;

                            _touched = true;

                            _startTouchPos = Input.mousePosition;

                            // Tapping the element that is already selected adds nothing, so
                            // repeated taps on one element keep a single selection.
                            if (!mElement.isSelected)
                            {
                                selectedElements.Add(mElement);
                            }

                            selectedElements[0].setSelected(true);

                            if (selectedElements.Count == 2)
                            {
                                _touched = false;
                                tryToSwithElements(0);
                            }
                        }
                    }
                }
            }

            if (Input.GetButtonUp("Fire1"))
            {
                _touched = false;
            }

            if (_touched)
            {
                // Vertical drags are tested before horizontal ones. Example: dragging from (100,
                // 200) to (120, 185) moves 20 pixels right and 15 down; since 15 > 10, the swipe
                // fires as down (direction 1).
                if (_startTouchPos.y > Input.mousePosition.y)
                {
                    if (_startTouchPos.y - Input.mousePosition.y > _swipeLenght)
                    {
                        _touched = false;

                        tryToSwithElements(1);
                        return;
                    }
                }

                if (_startTouchPos.y < Input.mousePosition.y)
                {
                    if (Input.mousePosition.y - _startTouchPos.y > _swipeLenght)
                    {
                        _touched = false;
                        tryToSwithElements(2);
                        return;
                    }
                }


                if (_startTouchPos.x > Input.mousePosition.x)
                {
                    if (_startTouchPos.x - Input.mousePosition.x > _swipeLenght)
                    {
                        _touched = false;
                        tryToSwithElements(3);
                        return;
                    }
                }

                if (_startTouchPos.x < Input.mousePosition.x)
                {
                    if (Input.mousePosition.x - _startTouchPos.x > _swipeLenght)
                    {
                        _touched = false;
                        tryToSwithElements(4);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Deselects and clears the selection. With fewer than two entries the indexer throws partway
    /// through and the empty catch skips the rest, but the final Clear still runs.
    /// </summary>
    public void removeSelectedElements()
    {
        try
        {
            selectedElements[0].setSelected(false);
            selectedElements[1].setSelected(false);

            selectedElements[0] = null;
            selectedElements[1] = null;
        }
        catch
        {

        }

        selectedElements.Clear();
    }

    /// <summary>
    /// Spawns three type-4 elements at a world position and flies each onto a random movable
    /// element that is not type 4 and not flagged for removal. The new element takes that cell's
    /// index, row and column at once, and the replaced element leaves elementsOnMatrix, so later
    /// draws cannot pick it again. The replaced objects are destroyed when the third tween
    /// finishes.
    /// </summary>
    public void changeElementsTypeToBee(Vector3 startPos)
    {
        for (int hi = 0; hi < 3; hi++)
        {
            GameObject elObj = (GameObject)Instantiate(Resources.Load("Prefabs/testElement"));
            Element el = elObj.GetComponent<Element>();
            el.transform.parent = transform;
            el.transform.position = startPos;

            el.setType(4);
            Element toRemove;
            do
            {
                toRemove = elementsOnMatrix[UnityEngine.Random.Range(0, elementsOnMatrix.Count)];
            } 
            while (toRemove.type == 4 || !toRemove.canBeMoved || toRemove.shoudBeRemoved);

            TweenParms parms = new TweenParms();

            parms.Prop("localPosition", toRemove.transform.localPosition);
            parms.Ease(EaseType.Linear);

            if (hi == 2)
            {
                parms.OnComplete(changeCompleted);
            }

            parms.Delay(0.01f);

            HOTween.To(el.transform, 0.9f, parms);

            el.matrixCellIndex = toRemove.matrixCellIndex;
            el.rowId = toRemove.rowId;
            el.columnId = toRemove.columnId;


            elementsOnMatrix.Remove(toRemove);
            goToDestroy.Add(toRemove.gameObject);

            elementsOnMatrix.Add(el);
        }
    }

    /// <summary>
    /// Objects replaced by changeElementsTypeToBee, kept until its last tween completes.
    /// </summary>
    private List<GameObject> goToDestroy = new List<GameObject>();

    private void changeCompleted()
    {
        for (int i = 0; i < goToDestroy.Count; i++)
        {
            Destroy(goToDestroy[i]);
        }

        goToDestroy.Clear();
    }

    /// <summary>
    /// Changes a cell's canBeFilled flag, which haveInactiveOnTop reads, so it changes where
    /// falling elements may slide diagonally.
    /// </summary>
    public void setCellCanBeFilled(int cellId, bool can)
    {
        matrixCellsList.Find(x => x.index == cellId).canBeFilled = can;
    }

    /// <summary>
    /// Cleans any dirty element sitting on a cover type 1 cell and sets a 1-second removal delay.
    /// Find returns null for an empty cell, and the exception that follows is caught by the empty
    /// catch, so empty covered cells are skipped.
    /// </summary>
    private void checkForSpecialCellsTypes()
    {
        for (int i = 0; i < specialMatrixCellsLIst.Count; i++ )
        {
            if (specialMatrixCellsLIst[i].coverType == 1)
            {
                try
                {
                    Element el = elementsOnMatrix.Find(x => x.matrixCellIndex == specialMatrixCellsLIst[i].index);
                    if (el.isDirty)
                    {
                        delayToRemoveElements = 1f;
                        el.setClean();
                    }
                }
                catch
                {

                }
                
            }
        }
    }

    /// <summary>
    /// At each settle, every element on a covered cell of any cover type has its multiplier reset
    /// and then raised twice.
    /// </summary>
    private void checkForGrassMultipliers()
    {
        for (int i = 0; i < specialMatrixCellsLIst.Count; i++)
        {
            Element el = elementsOnMatrix.Find(x => x.matrixCellIndex == specialMatrixCellsLIst[i].index);

            if (el != null)
            {
                el.resetMultiplier();
                el.addMultiplier();
                el.addMultiplier();
            }
        }
    }

    private void selectRandomElementsToPlayActionAnim()
    {
    }

    /// <summary>
    /// Target of the repeating invoke set up in checkForMoveEnable.
    /// </summary>
    private void playHintAnim()
    {
    }

    #region editor returner
    /// <summary>
    /// Returns the live list, not a copy, so changes made through it affect the board.
    /// </summary>
    public List<MatrixCell> editor_getCells()
    {
        return matrixCellsList;
    }

    public List<Element> editor_getElements()
    {
        return elementsOnMatrix;
    }

    /// <summary>
    /// Adds an element only to a free cell; an occupied cell is left as it is.
    /// </summary>
    public void editor_addElemetOnCell(MatrixCell cell, int elemetType)
    {
        if (cell.isFree)
        {
            GameObject elObj = (GameObject)Instantiate(Resources.Load("Prefabs/testElement"));
            Element element = elObj.GetComponent<Element>();
            element.transform.parent = transform;

            element.matrixCellIndex = cell.index;
            element.rowId = cell.rowId;
            element.columnId = cell.columnId;
            matrixCellsList[cell.index].isFree = false;

            element.transform.localPosition = new Vector3(matrixCellsList[cell.index].transform.localPosition.x, matrixCellsList[cell.index].transform.localPosition.y, -1);
            element.setType(elemetType);

            elementsOnMatrix.Add(element);
        }
    }

    public void editor_removeElementFromCell(Element el)
    {
        matrixCellsList[el.matrixCellIndex].isFree = true;
        elementsOnMatrix.Remove(el);
        Destroy(el.gameObject);
    }
    #endregion

    #region BOOSTERS
    /// <summary>
    /// With booster 4, draws until it finds an element of type below 100; otherwise any element is
    /// returned.
    /// </summary>
    public Element getRandomElement()
    {
        if (_selectedBoosterType == 4)
        {
            Element el;
            do
            {
                el = elementsOnMatrix[UnityEngine.Random.Range(0, elementsOnMatrix.Count)];
            } 
            while (el.type >= 100);

            return el;
        }

        return elementsOnMatrix[UnityEngine.Random.Range(0, elementsOnMatrix.Count)];
    }

    /// <summary>
    /// Deletes every element of type below 100 in row id, staggered in cell index order. The delay
    /// advances 0.013 for every element in the list, deleted or not, so the element at sorted
    /// position 10 gets 0.2 + 10 * 0.013 = 0.33 seconds. Each deletion is counted so the refill
    /// waits for it.
    /// </summary>
    public void removeElementsOnRow(int id)
    {
        elementsOnMatrix.Sort((x, y) => x.matrixCellIndex.CompareTo(y.matrixCellIndex));

        canMakeMove = false;
        
        float delay = 0.2f;
        for (int i = 0; i < elementsOnMatrix.Count; i++)
        {
            if (elementsOnMatrix[i].type < 100)
            {
                if (elementsOnMatrix[i].rowId == id)
                {
                    elementsOnMatrix[i].deleteElement(delay);
                    _elementsToDeleteCount++;
                }
            }

            delay += 0.013f;
        }
    }

    /// <summary>
    /// Vibrates the device, shakes the camera and deletes every element of the given type with the
    /// same 0.3-second delay, counting each deletion.
    /// </summary>
    public void removeElementsWithType(int elType)
    {
        Handheld.Vibrate();
        StartCoroutine("Shake");

        elementsOnMatrix.Sort((x, y) => x.matrixCellIndex.CompareTo(y.matrixCellIndex));

        canMakeMove = false;

        float delay = 0.3f;
        for (int i = 0; i < elementsOnMatrix.Count; i++)
        { 
                if (elementsOnMatrix[i].type == elType)
                {
                    elementsOnMatrix[i].deleteElement(delay);
                    _elementsToDeleteCount++;
            }
        }
    }

    /// <summary>
    /// Shake settings: total seconds and the largest offset in world units.
    /// </summary>
    private float duration = 0.5f;
    private float magnitude = 0.2f;
    private float damper = 4.9f;

    /// <summary>
    /// Offsets the camera by a random amount each frame for duration seconds, then puts it back
    /// where it started. The local damper keeps full strength for the first 75 percent and then
    /// fades linearly to zero: at 87.5 percent, 4 * 0.875 - 3 = 0.5, so offsets are at most 0.5 *
    /// 0.2 = 0.1.
    /// </summary>
    private IEnumerator Shake()
    {
        float elapsed = 0.0f;

        Vector3 originalCamPos = _camera.transform.position;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;          

            float percentComplete = elapsed / duration;         
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            _camera.transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);

            yield return null;
        }

        _camera.transform.position = originalCamPos;
    }

    /// <summary>
    /// Increments the moves used, so the remaining count shown drops by one.
    /// </summary>
    public void booster_addMoveCount()
    {
        _makedMovesCount ++;
        UpperPanelController.instance.setMovesCount(LevelData.instance.movesCount - _makedMovesCount);
    }

    /// <summary>
    /// Gives a booster multiplier to movable target elements of type below 100.
    /// </summary>
    public void booster_addMultiplier()
    {
        foreach (Element el in elementsOnMatrix)
        {
            if (el.type < 100 && el.targetElement && el.canBeMoved)
            {
                el.addBoosterMultiplier();
            }
        }
    }

    #endregion

    /// <summary>
    /// Sets enableOnTutorial on all current elements; both tap and swipe swaps require it.
    /// </summary>
    public void turnElementsOnTutorial(bool turnOn)
    {
        foreach (Element el in elementsOnMatrix)
        {
            el.enableOnTutorial = turnOn;
        }
    }

    /// <summary>
    /// Direct indexing works because a cell's list position equals its index.
    /// </summary>
    public MatrixCell getCellWithIndex(int index)
    {
        return matrixCellsList[index];
    }

    /// <summary>
    /// Returns null when the cell holds no element.
    /// </summary>
    public Element getElemetWithIndex(int index)
    {
        return elementsOnMatrix.Find(x => x.matrixCellIndex == index);
    }

    /// <summary>
    /// Draws random elements until it hits a target element of type below 100.
    /// </summary>
    public Element fx_getElementForFirework()
    {
        Element el;

        do
        {
             el = elementsOnMatrix[UnityEngine.Random.Range(0, elementsOnMatrix.Count)];
        } 
        while (el.type >= 100 || !el.targetElement);

        return el;
    }

    /// <summary>
    /// Same effect as setCanMove.
    /// </summary>
    public void fx_setCanMakeMove(bool canMake)
    {
        canMakeMove = canMake;
    }
}
