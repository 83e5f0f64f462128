/*
 * Holds the parsed description of the current level as a singleton that survives scene loads: grid
 * size, move limit, star thresholds and several integer lists. LevelParser clears and refills it,
 * and board and UI code reads it back. Cells, covers, holders and matrix elements are kept as
 * pairs of parallel lists. The position returned by a get...ByIndex lookup is then used with the
 * matching get...Type call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelData : MonoBehaviour {
	public struct ActiveElements {
		public Element activeElement;
		public int chance;
	}

	/// <summary>
	/// Each list grows in XML order; clearData must run before a new level is loaded or entries
	/// from the previous level remain.
	/// </summary>
	List<int> inactiveCellsList =  new List<int>();
	List<int> elementsOnMatrixIndexList = new List<int>();
	List<int> elementsOnMatrixTypeList = new List<int>();
	List<int> holdersIndexList = new List<int>();
	List<int> holdersTypeList = new List<int>();
	List<int> coversIndexList = new List<int>();
	List<int> coversTypeList = new List<int>();
	List<int> elementsGoalTypeList = new List<int>();
	List<int> elementsGoalCountList = new List<int>();
	List<int> activeElementsType = new List<int>();
	List<int> activeElemetsChance = new List<int>();


	public int matrixWidth {
		get;
		set;
	}

	public int matrixHeight {
		get;
		set;
	}

	public int movesCount {
		get;
		set;
	}

	public int oneStarCount {
		get;
		set;
	}

	public int twoStarCount {
		get;
		set;
	}

	public int threeStarCount {
		get;
		set;
	}

	public int dirtyPercents {
		get;
		set;
	}

	private static LevelData _instance;
	
	public static LevelData instance {
		get {
			return _instance;
		}
	}

	void Awake () {
		// The last LevelData to wake becomes the instance; DontDestroyOnLoad keeps it alive when
		// scenes change.
		_instance = this;
		DontDestroyOnLoad(this);
	}

	void Start () {
	
	}

	public void clearData () {
		inactiveCellsList.Clear();
		elementsOnMatrixIndexList.Clear();
		elementsOnMatrixTypeList.Clear();
		holdersIndexList.Clear();
		holdersTypeList.Clear();
		coversIndexList.Clear();
		coversTypeList.Clear();
		elementsGoalTypeList.Clear();
		elementsGoalCountList.Clear();
		activeElementsType.Clear();
		activeElemetsChance.Clear();
	}

	public void addInactiveCells (int cellIndex) {
		inactiveCellsList.Add (cellIndex);
	}

	/// <summary>
	/// Linear search over the inactive cell indices; duplicate entries do not change the answer.
	/// </summary>
	public bool isCellInactive (int index) {
		if (inactiveCellsList.IndexOf(index) == -1)
			return false;
		return true;
	}

	public void addElementIndexOnMatrix (int index) {
		elementsOnMatrixIndexList.Add(index);
	}

	/// <summary>
	/// Returns the list position of a cell index, or -1 if none, not a type; pass a non-negative
	/// result to getElementOnMatrixType. For example, if index 12 was added second, this returns 1.
	/// </summary>
	public int getElementOnMatrix (int index) {
		return elementsOnMatrixIndexList.IndexOf (index);
	}

	public void addElementTypeOnMatrix (int type) {
		elementsOnMatrixTypeList.Add (type);
	}

	public int getElementOnMatrixType (int index) {
		return elementsOnMatrixTypeList[index];
	}

	public void addHolderIndex (int index) {
		holdersIndexList.Add (index);
	}

	public int getHolderByIndex (int index) {
		return holdersIndexList.IndexOf(index);
	}

	public void addHolderType (int type) {
		holdersTypeList.Add (type);
	}

	public int getHolderType (int index) {
		return holdersTypeList[index];
	}

	public void addCoverIndex (int index) {
		coversIndexList.Add (index);
	}
	
	public int getCoverByIndex (int index) {
		return coversIndexList.IndexOf(index);
	}

	public void addCoverType (int type) {
		coversTypeList.Add (type);
	}
	
	public int getCoverType (int index) {
		return coversTypeList[index];
	}

	public void addElementGoalType (int type) {
		elementsGoalTypeList.Add (type);
	}

	public void addElementGoalCount (int count) {
		elementsGoalCountList.Add (count);
	}

	public int getGoalElementsCount () {
		return elementsGoalTypeList.Count;
	}

	public int getGoalElementType (int index) {
		return elementsGoalTypeList [index];
	}

	/// <summary>
	/// Returns the goal's position for that type, or -1 when the type is not a goal.
	/// </summary>
	public int checTypeIsGoal (int type) {
		return elementsGoalTypeList.IndexOf (type);
	}

	public int getCountToGoal (int index) {
		return elementsGoalCountList[index];
	}

	public void addActiveElementType (int type) {
		activeElementsType.Add (type);
	}

	public List<int> getActiveElementsTypeList () {
		return activeElementsType;
	}

	public void addActiveElementChance (int chance) {
		activeElemetsChance.Add (chance);
	}

	/// <summary>
	/// True as soon as any active element type is 100, 101 or 102.
	/// </summary>
	public bool checkHaveNuts () {
		bool haveNuts = false;
		foreach (int i in activeElementsType) {
			if (i == 100 || i == 101 || i == 102) {
				haveNuts = true;
				break;
			}
		}
		return haveNuts;
	}
}
