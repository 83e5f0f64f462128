/*
 * Singleton that starts match effects. Each play method instantiates a prefab from Resources and
 * hands its component the element and delay, and that component plays and then destroys itself.
 * addRockets blocks board moves and spawns three rockets, one per 0.2 s tick, each aimed at an
 * element chosen by MatrixController.
 */
using UnityEngine;

public class FXManager : MonoBehaviour {

	private int rocketsCount;
	
	private static FXManager _instance;
	public static FXManager instance
	{
		get {return _instance;}
	}
	
	private void Awake()
	{
		_instance=this;
	}
	
	public void playFourInRow(float delay,Element el,bool horizontal)
	{
		GameObject fx=(GameObject)Instantiate(Resources.Load("Prefabs/4_InRow"));
		fx.GetComponent<FXAnimation>().setData(el,delay,horizontal);
	}

	public void playFiveInRow(float delay,Element el,bool horizontal)
	{
		GameObject fx=(GameObject)Instantiate(Resources.Load("Prefabs/5_InRow"));
		fx.GetComponent<FiveInRowAnimation>().setData(el,delay,horizontal);
	}

	public void playAngle(float delay,Element el)
	{
		GameObject fx=(GameObject)Instantiate(Resources.Load("Prefabs/angleFX"));
		fx.GetComponent<AngleAnimation>().setData(el,delay);
	}
	
	public void addRockets()
	{
		MatrixController.instance.fx_setCanMakeMove(false);
		InvokeRepeating("addRocket",0.1f,0.2f);
	}
	
	private void addRocket()
	{
		// The fourth tick finds the count at 3, stops repeating and resets the count, so the next
		// addRockets again numbers its rockets 1 to 3.
		if (rocketsCount==3) {
			CancelInvoke("addRocket");
			rocketsCount=0;
			return;
		}
			
		GameObject rocket=(GameObject)Instantiate(Resources.Load("Prefabs/rocket"));
		// The number passed is 1-based, and the rocket numbered 3 re-enables moves when it is
		// destroyed.
		rocket.GetComponent<Rocket>().setElement(MatrixController.instance.fx_getElementForFirework(),rocketsCount+1);
		
		rocketsCount++;
	}
	
	private void add()
	{
	}
	
	private void Start () {
	
	}
	
	private void Update () {
	
	}
}
