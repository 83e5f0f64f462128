using UnityEngine;

public class HoldersPanelUI : MonoBehaviour
{
	public tk2dUIItem b_holder1;
	
	void OnEnable(){
		b_holder1.OnClick += holder1Clicked;
	}
	
	void OnDisable(){
		b_holder1.OnClick -= holder1Clicked;
	}
	
	void holder1Clicked(){
		LevelEditorManager.instance.selectedHolderType = 1;
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
