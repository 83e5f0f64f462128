/*
 * Popup spawned by an ActiveElementSelector. Each of its ten buttons passes a fixed element type
 * to that selector's setType and then destroys the panel. openedSelector must be assigned before
 * any click, and ActiveElementSelector.buttonClicked assigns it right after instantiating the
 * prefab.
 */
using UnityEngine;

public class ElementSelectorPanel : MonoBehaviour {

	public tk2dUIItem bType_1;
	public tk2dUIItem bType_2;
	public tk2dUIItem bType_3;
	public tk2dUIItem bType_4;
	public tk2dUIItem bType_5;
	public tk2dUIItem bType_6;
	public tk2dUIItem bType_100;
	public tk2dUIItem bType_101;
	public tk2dUIItem bType_102;
	public tk2dUIItem bType_501;
	
	/// <summary>
	/// Only one selector is tracked, so a panel serves just the slot that opened it.
	/// </summary>
	private ActiveElementSelector _openedSelector;
	public ActiveElementSelector openedSelector{
		set { _openedSelector = value; }
		get { return _openedSelector;  }
	}
	void OnEnable(){
		bType_1.OnClick += bType1Clicked;
		bType_2.OnClick += bType2Clicked;
		bType_3.OnClick += bType3Clicked;
		bType_4.OnClick += bType4Clicked;
		bType_5.OnClick += bType5Clicked;
		bType_6.OnClick += bType6Clicked;
		bType_100.OnClick += bType100Clicked;
		bType_101.OnClick += bType101Clicked;
		bType_102.OnClick += bType102Clicked;
		bType_501.OnClick += bType501Clicked;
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
		bType_102.OnClick -= bType102Clicked;
		bType_501.OnClick -= bType501Clicked;
	}
	
	/// <summary>
	/// Every handler keeps the same order: it sets the type first and then destroys the panel, so
	/// the selector's sprite is updated before this panel goes away.
	/// </summary>
	void bType1Clicked(){
		_openedSelector.setType(1);
		destroySelf();
	}
	
	void bType2Clicked(){
		_openedSelector.setType(2);
		destroySelf();
	}
	
	void bType3Clicked(){
		_openedSelector.setType(3);
		destroySelf();
	}
	
	void bType4Clicked(){
		_openedSelector.setType(4);
		destroySelf();
	}
	
	void bType5Clicked(){
		_openedSelector.setType(5);
		destroySelf();
	}
	
	void bType6Clicked(){
		_openedSelector.setType(6);
		destroySelf();
	}
	void bType100Clicked(){
		_openedSelector.setType(100);
		destroySelf();
	}
	
	void bType101Clicked(){
		_openedSelector.setType(101);
		destroySelf();
	}
	void bType102Clicked(){
		_openedSelector.setType(102);
		destroySelf();
	}
	void bType501Clicked(){
		_openedSelector.setType(501);
		destroySelf();
	}
	
	/// <summary>
	/// Destroying the GameObject disables this component, so OnDisable removes all ten click
	/// handlers.
	/// </summary>
	void destroySelf(){
		Destroy(gameObject);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
