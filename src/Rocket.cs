/*
 * Flies a firework rocket along the element's row to that element, then bursts there. The tween is
 * linear and lasts distance/27, a speed of 27 units per second. On arrival it plays a sound, gives
 * the element a multiplier, swaps the sprite for the burst animation and destroys itself 0.8 s
 * later.
 */
using UnityEngine;

public class Rocket : MonoBehaviour
{
	public tk2dSprite rocketSprite;

	public GameObject anim;
	
	private int _numberForSfx;
	
	private Element el;
	
	private void Start () {
	}
	
	
	/// <summary>
	/// numberForSFX, from 1 to 3, picks the sounds, and the number 3 marks the final rocket.
	/// </summary>
	public void setElement(Element element,int numberForSFX)
	{
		_numberForSfx=numberForSFX;
		el=element;
		
		gameObject.transform.localPosition=new Vector3(gameObject.transform.localPosition.x,el.transform.localPosition.y,-5);
		
		moveToElement();
	}
	
	private void moveToElement()
	{
		Holoville.HOTween.TweenParms p=new Holoville.HOTween.TweenParms();
		
		float duration=Vector3.Distance(transform.localPosition,el.transform.localPosition);
		
		p.Prop("localPosition",new Vector3(el.transform.localPosition.x,gameObject.transform.localPosition.y,-5));
		p.Ease(Holoville.HOTween.EaseType.Linear);
		p.OnComplete(playFireworkAnim);
		Holoville.HOTween.HOTween.To(transform,(duration/27f),p);
		
		AudioManager.instance.playFireworkFly(_numberForSfx);
	}
	
	private void playFireworkAnim()
	{
		AudioManager.instance.playFirework(_numberForSfx);
		
		el.addMultiplier();
		
		rocketSprite.gameObject.SetActive(false);

		anim.GetComponent<FireworkAnim>().attachMovie();
		
		Invoke("destroySelf",0.8f);
	}
	
	private void destroySelf()
	{
		// Rocket 3 is the last one FXManager spawns, so its removal re-enables board moves.
		if (_numberForSfx==3) {
			MatrixController.instance.fx_setCanMakeMove(true);
		}
		
		Destroy(gameObject);
	}
}
