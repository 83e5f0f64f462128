/*
 * Drives booster use on the board. boosterSelected clears the board selection and records the
 * booster type. For types 2 and 4 it also brackets a random target element and places a pointer
 * arrow above it. newElementSelected moves that target, and useBooster spends one booster and
 * applies its effect. cancelBooster clears the target and the arrow. The selected type and element
 * are state shared between these calls, so boosterSelected must run first.
 */
using UnityEngine;

public class BoostersController : MonoBehaviour
{
	public bool boosterActive {
		get;
		set;
	}
	
	private Element selectedElement;

	private static BoostersController _instance;
	public static BoostersController instance {
		get { return _instance; }
	}
	
	/// <summary>
	/// The value -1 means no booster has been chosen yet. cancelBooster resets only boosterActive,
	/// so the last type stays recorded here.
	/// </summary>
	private int selectedBoosterType = -1;
	private BoosterArrow bArrow;
	
	void Awake ()
	{
		_instance = this;
	}
	
	void Start ()
	{
	 		
	}
	
	public void boosterSelected (int type)
	{
		MatrixController.instance.removeSelectedElements ();

		boosterActive = true;
		selectedBoosterType = type;
		
		if (type == 2 || type == 4) {
			GameObject gO = (GameObject)Instantiate(Resources.Load("Prefabs/boosterArrow"));
			selectedElement = MatrixController.instance.getRandomElement ();
			selectedElement.showBracketsForBooster(true);
			
			bArrow = gO.GetComponent<BoosterArrow>();
			bArrow.setBoosterSprite(type);
			setArrowPosition ();
		} 
	}
	
	public void newElementSelected (Element el)
	{
	 	if (selectedBoosterType == 2 || selectedBoosterType == 4) {
			selectedElement.showBracketsForBooster(false);
			selectedElement = el;
			selectedElement.showBracketsForBooster(true);
			
			setArrowPosition ();
			bArrow.setNewPosition();
		}
	}
	
	private void setArrowPosition ()
	{
		// The arrow sits 0.3 to the right of the target and 1.3 above it, with z fixed at -5. For
		// example, a target at (1, 2) puts the arrow at (1.3, 3.3).
		bArrow.transform.localPosition = new Vector3 (selectedElement.transform.localPosition.x + 0.3f, selectedElement.transform.localPosition.y + 1.3f, -5);
	}
	
	public void cancelBooster ()
	{
		boosterActive = false;
		if (selectedBoosterType == 2 || selectedBoosterType == 4) {
			selectedElement.showBracketsForBooster(false);
			selectedElement = null;
			Destroy(bArrow.gameObject);
		} 
	}
	
	public void useBooster ()
	{
		if (selectedBoosterType == 2 || selectedBoosterType == 4) {
			// The booster count is lowered and the panel refreshed before the effect plays.
			GameDataController.instance.reduceBoosterType (selectedBoosterType);
			BottomPanelController.instance.reloadBooster(selectedBoosterType);
			
			switch (selectedBoosterType)
			{
				case 1:	
			 		if (selectedElement.type < 100) {
						selectedElement.deleteElement (0.5f);
					} else {
						selectedElement.addMultiplier();
					}		
					AudioManager.instance.playShovel();
				
					GameObject curShovel = (GameObject)Instantiate (Resources.Load ("Prefabs/shovelAnim"));
					curShovel.transform.localPosition = new Vector3 (selectedElement.transform.localPosition.x, selectedElement.transform.localPosition.y, -5);
					
					cancelBooster();
					break;
				case 2:
				
					AudioManager.instance.playLaserEffect();
				
					MatrixController.instance.removeElementsOnRow(selectedElement.rowId);
				
					GameObject curRiller = (GameObject)Instantiate (Resources.Load ("Prefabs/roller"));
					curRiller.transform.localPosition = new Vector3 (0, selectedElement.transform.localPosition.y + 0.5f, -5);
				
					cancelBooster();
					break;
					
				case 4:
				
					// The hummer effect waits 0.3 seconds while two bee animations start, one at x
					// 1.8 and one at x -1.8. Only then are elements of the target's type removed.
					// In this case cancelBooster runs from useHummerBooster, not here.
					Invoke("useHummerBooster", 0.3f);
					float xPos = 1.8f;
					for (int i = 0; i < 2; i++) {
						GameObject superBee = (GameObject)Instantiate (Resources.Load ("Prefabs/superBee"));
						superBee.transform.localPosition = new Vector3 (xPos, 2, -5);
						xPos = -1.8f;
					}
					break;
			}
		} else {
		}
	}
	
	private void useHummerBooster ()
	{
		MatrixController.instance.removeElementsWithType(selectedElement.type);
		 cancelBooster();
	}
}
