/*
 * Central state of the level editor, reached through the static instance set in Awake. It creates
 * ten ActiveElementSelector slots at start and builds the matrix through MatrixController, keeping
 * its cells and elements. A left click selects a cell and adds an element, sets a cover, or
 * applies a holder. A right click toggles a cell or removes an element. saveDataToXml writes
 * everything to a level file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class LevelEditorManager : MonoBehaviour
{
	public int width
	{
		get;set;
	}
	
	public int height
	{
		get;set;
	}
	
	public int movesCount
	{
		get;set;
	}
	
	public int star_1Count
	{
		get;set;
	}
	
	public int star_2Count
	{
		get;set;
	}
	
	public int star_3Count
	{
		get;set;
	}
	
	public int dirtyPercents
	{
		get;
		set;
	}
	
	public int isBoss
	{
		get;set;
	}
	
	public int bossLifeCount
	{
		get;set;
	}
	
	public int levelIndex
	{
		get;set;
	}
	
	public int elementsCount;
	
	/// <summary>
	/// Cell picked by the last left click. addElement uses it and then clears it to null.
	/// </summary>
	private MatrixCell selectedCell;
	
	/// <summary>
	/// The three selection setters keep the modes apart: cover and holder clear each other, and an
	/// element choice clears both. A value of -1 means nothing is selected.
	/// </summary>
	private int _selectedCoverType = -1;
	public int selectedCoverType{
		set { 
			_selectedCoverType = value;
			_selectedHolderType = -1;
		}
	}
	
	private int _selectedHolderType = -1;
	public int selectedHolderType{
		set { 
			_selectedHolderType = value;
			_selectedCoverType = -1;
		}
	}
	
	private int _selectedElemetType = -1;
	public int selectedElemetType{
		set { 
			_selectedElemetType = value;
			_selectedHolderType = -1;
			_selectedCoverType = -1;
		}
	}

	private static LevelEditorManager _instance;	
	public static LevelEditorManager instance{
		get {
			return _instance;
		}
	}

	
	private List<ActiveElementSelector> activeElementsList = new List<ActiveElementSelector>();
	private List<MatrixCell> cellsList = new List<MatrixCell>();
	private List<Element> elementsList = new List<Element>();
	
	void Awake(){
		_instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		addActiveElementsSelectors();
	}
	
	void addActiveElementsSelectors()
	{
		
		// Ten slots are placed in a row 0.5 apart, so x runs -5.64, -5.14 and so on up to -1.14,
		// all at y 2.73.
		float tempX = -5.64f;
		float tempY = 2.73f;
		
		for(int i = 0; i < 10; i++)
		{
			GameObject go = Instantiate(Resources.Load("Prefabs/editor/activeElementsSelector")) as GameObject;
			go.transform.localPosition = new Vector3(tempX, tempY, -0.01f);
			activeElementsList.Add(go.GetComponent<ActiveElementSelector>());
			tempX += 0.5f;
		}
	}
	
	public void fillMatrix()
	{
		MatrixController.instance.startMatrixInit();
		getElements();
	}
	
	public void createMatrix(int width, int height)
	{
		MatrixController.instance.createMatrix(width, height);
		// The cell list is replaced with the controller's list. Before createMatrix it is empty,
		// so clicks find no cell.
		cellsList = MatrixController.instance.editor_getCells();
	}
	
	void getElements()
	{
		elementsList = MatrixController.instance.editor_getElements();
	}
	
	/// <summary>
	/// Must follow a left click that set selectedCell. The element list is fetched again
	/// afterwards, so later clicks and saving see the new element.
	/// </summary>
	public void addElement(int type){
		MatrixController.instance.editor_addElemetOnCell(selectedCell, type);
		selectedCell = null;
		getElements();
	}
	
	
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetButtonDown("Fire1"))
		{
			Ray ray = MatrixController.instance._camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			

			if(Physics.Raycast(ray, out hit)){
				foreach(MatrixCell cell in cellsList){
					if(cell.transform == hit.transform){
						// With no cover chosen, the click selects the cell and places an element
						// if an element type is chosen and the cell is active. With a cover
						// chosen, it only covers active cells.
						if(_selectedCoverType == -1){
							selectedCell = cell;
							if(_selectedElemetType != -1 && selectedCell.isActive)
								addElement(_selectedElemetType);
						}
						else if(cell.isActive)
							cell.setCover(_selectedCoverType);
					}
				}
				
				// Holder placement is checked separately, after the cell loop, against the
				// elements hit by the same ray.
				if(_selectedHolderType != -1){
					foreach(Element el in elementsList){
						if(el.transform == hit.transform){
						el.setHolder(_selectedHolderType);
						}
					}
				}
			}
		}
		
		if(Input.GetButtonDown("Fire2"))
		{
			Ray ray = MatrixController.instance._camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			

			if(Physics.Raycast(ray, out hit)){
				foreach(MatrixCell cell in cellsList){
					if(cell.transform == hit.transform){
						// A right click flips the active flag of the cell that was hit.
						if(cell.isActive)
							cell.isActive = false;
						else
							cell.isActive = true;
					}
				}
				
				// Only the first element whose transform was hit is removed.
				foreach(Element el in elementsList){
					if(el.transform == hit.transform){
						MatrixController.instance.editor_removeElementFromCell(el);
						break;
					}
				}
			}
		}
	}
	
	public void saveDataToXml()
	{
		XmlDocument xmlDoc = new XmlDocument();
		XmlElement root = (XmlElement)xmlDoc.AppendChild(xmlDoc.CreateElement("document"));
		
		XmlElement settings = (XmlElement)root.AppendChild(xmlDoc.CreateElement("settings"));
		settings.SetAttribute("width", width.ToString());
		settings.SetAttribute("height", height.ToString());
		settings.SetAttribute("movesCount", movesCount.ToString());
		settings.SetAttribute("oneStarCount", star_1Count.ToString());
		settings.SetAttribute("twoStarCount", star_2Count.ToString());
		settings.SetAttribute("threeStarCount", star_3Count.ToString());
		settings.SetAttribute("dirtyPercents", dirtyPercents.ToString());
		settings.SetAttribute("isBoss", isBoss.ToString());
		settings.SetAttribute("bossLife", bossLifeCount.ToString());
		
		XmlElement activeElements = (XmlElement)root.AppendChild(xmlDoc.CreateElement("activeElements"));
		XmlElement goalElements = (XmlElement)root.AppendChild(xmlDoc.CreateElement("goalElements"));
		// parseData runs first so the values from the text inputs are current. A slot is written
		// to activeElements when it has a type and a chance of 0 or more. It is written to
		// goalElements when it has a type and a goal of 0 or more, so one slot can appear in both.
		for(int i = 0; i < activeElementsList.Count; i++)
		{
			ActiveElementSelector el = activeElementsList[i];
			el.parseData();
			if(el.type != -1 && el.percents > -1)
			{
				XmlElement element = (XmlElement)activeElements.AppendChild(xmlDoc.CreateElement("element"));
				element.AppendChild(xmlDoc.CreateElement("type")).InnerText = el.type.ToString();
				element.AppendChild(xmlDoc.CreateElement("chance")).InnerText = el.percents.ToString();
			}
			
			if(el.type != -1 && el.goal > -1)
			{
				XmlElement element = (XmlElement)goalElements.AppendChild(xmlDoc.CreateElement("element"));
				element.AppendChild(xmlDoc.CreateElement("type")).InnerText = el.type.ToString();
				element.AppendChild(xmlDoc.CreateElement("goalCount")).InnerText = el.goal.ToString();
			}
		}
		
		XmlElement inactiveCells = (XmlElement)root.AppendChild(xmlDoc.CreateElement("inactiveCells"));
		XmlElement cellsCover = (XmlElement)root.AppendChild(xmlDoc.CreateElement("cellsCover"));
		// Each inactive cell is listed by its index. Each cell with a cover gets a cover entry
		// holding its index and cover type.
		for(int i = 0; i < cellsList.Count; i++)
		{
			MatrixCell cell = cellsList[i];
			if(!cell.isActive){
				XmlElement ce = (XmlElement)inactiveCells.AppendChild(xmlDoc.CreateElement("cell"));
				ce.AppendChild(xmlDoc.CreateElement("index")).InnerText = cell.index.ToString();
			}
			
			if(cell.coverType != -1){
				XmlElement ce = (XmlElement)cellsCover.AppendChild(xmlDoc.CreateElement("cover"));
				ce.AppendChild(xmlDoc.CreateElement("index")).InnerText = cell.index.ToString();
				ce.AppendChild(xmlDoc.CreateElement("coverType")).InnerText = cell.coverType.ToString();
			}
		}
		
		XmlElement elementsOnMatrix = (XmlElement)root.AppendChild(xmlDoc.CreateElement("elementsOnMatrix"));
		XmlElement elementsHolders = (XmlElement)root.AppendChild(xmlDoc.CreateElement("elementsHolders"));
		// Every element is written with its type and cell index. A holder entry keyed by the same
		// cell index is added only when holderType is set.
		for(int i = 0; i < elementsList.Count; i++)
		{
			Element el = elementsList[i];
			XmlElement element = (XmlElement)elementsOnMatrix.AppendChild(xmlDoc.CreateElement("element"));
			element.AppendChild(xmlDoc.CreateElement("type")).InnerText = el.type.ToString();
			element.AppendChild(xmlDoc.CreateElement("index")).InnerText = el.matrixCellIndex.ToString();
			
			if(el.holderType != -1){
				XmlElement ce = (XmlElement)elementsHolders.AppendChild(xmlDoc.CreateElement("holder"));
				ce.AppendChild(xmlDoc.CreateElement("index")).InnerText = el.matrixCellIndex.ToString();
				ce.AppendChild(xmlDoc.CreateElement("holderType")).InnerText = el.holderType.ToString();
			}
		}
		// For levelIndex 3 the path is dataPath/Resources/Levels/level_3.xml, and saving replaces
		// any file with that name.
		xmlDoc.Save(Application.dataPath + "/Resources/Levels/level_" + levelIndex + ".xml");
	}
	
}
