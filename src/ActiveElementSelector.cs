/*
 * One slot in the editor's element list. Its button opens a selector panel, which reports the
 * chosen type back through setType, and its remove button clears the slot. parseData reads the two
 * text inputs so LevelEditorManager can save the type, percentage and goal. All three values use
 * -1 to mean unset.
 */
using UnityEngine;

public class ActiveElementSelector : MonoBehaviour
{
	public tk2dUIItem button;
	public tk2dSprite sprite;
	public tk2dUITextInput percentsInput;
	public tk2dUITextInput goalInput;
	public tk2dUIItem removeButton;
	
	private int _type = -1;
	private int _percents = -1;
	private int _goal = -1;
	
	public int type{
		get { return _type; }	
	}
	public int percents{
		get {
			return _percents;
		}
	}
	public int goal{
		get {
			return _goal;
		}
	}
	
	void OnEnable()
	{
		button.OnClick += buttonClicked;
		removeButton.OnClick += removeCliked;
	}
	
	void OnDisable()
	{
		button.OnClick -= buttonClicked;
		removeButton.OnClick -= removeCliked;
	}
	
	void buttonClicked()
	{ 
		GameObject panel = Instantiate(Resources.Load("Prefabs/editor/elementsSelectorPanel")) as GameObject;
		ElementSelectorPanel selector = panel.GetComponent<ElementSelectorPanel>();
		selector.openedSelector = this;
		panel.transform.localPosition = new Vector3(-3.41f, 1.91f, -1f);
	}
	
	void removeCliked()
	{
		_type = -1;
		_goal = -1;
		_percents = -1;
		sprite.SetSprite("+1");
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	public void setType(int t){
		_type = t;
		sprite.SetSprite("type_"+_type.ToString());
	}
	
	/// <summary>
	/// int.TryParse writes 0 when the text is empty or not a number, so an empty field gives 0, not
	/// -1.
	/// </summary>
	public void parseData(){
		int.TryParse(percentsInput.Text, out _percents);
		int.TryParse(goalInput.Text, out _goal);		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
