/*
 * Three buttons that pick cover type 1, 2 or 3 in LevelEditorManager. Each pick clears the holder
 * selection, so the next left click on an active cell applies that cover instead of selecting the
 * cell.
 */
using UnityEngine;

public class CoversPanelUI : MonoBehaviour
{
	public tk2dUIItem b_cover1;
	public tk2dUIItem b_cover2;
	public tk2dUIItem b_cover3;
	
	void OnEnable()
	{
		b_cover1.OnClick += cover1Clicked;
		b_cover2.OnClick += cover2Clicked;
		b_cover3.OnClick += cover3Clicked;
	}
	
	void OnDisable()
	{
		b_cover1.OnClick -= cover1Clicked;
		b_cover2.OnClick -= cover2Clicked;
		b_cover3.OnClick -= cover3Clicked;
	}
	
	void cover1Clicked()
	{
		LevelEditorManager.instance.selectedCoverType = 1;
	}
	void cover2Clicked()
	{
		LevelEditorManager.instance.selectedCoverType = 2;
	}
	void cover3Clicked()
	{
		LevelEditorManager.instance.selectedCoverType = 3;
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
