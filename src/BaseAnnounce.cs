/*
 * Slides an announcement to the centre on Start with a 0.6-second ease-out-back tween. After
 * showingTime seconds it slides ten units to the left, unregisters from DialogsController and
 * destroys itself. The z coordinate comes from DialogsController's layerOrder, so that controller
 * must exist before this object starts.
 */
using UnityEngine;
using Holoville.HOTween;

public class BaseAnnounce : MonoBehaviour 
{
	[Range(1, 10)]
	public float showingTime;
	
	void Start ()
	{
		playShowAnim();
		Invoke("playCloseAnim", showingTime);
	}
	
	private void playShowAnim ()
	{
		AudioManager.instance.playShowWindow();
		
		TweenParms parms = new TweenParms();
		parms.Prop ("localPosition", new Vector3 (0, 0, DialogsController.instance.layerOrder));
		parms.Ease (EaseType.EaseOutBack);
		parms.Delay (0.1f);
		HOTween.To (transform, 0.6f, parms);
	}
	
	private void playCloseAnim ()
	{
		AudioManager.instance.playShowWindow();
		TweenParms parms = new TweenParms();
		parms.Prop ("localPosition", new Vector3 (-10, 0, DialogsController.instance.layerOrder));
		parms.Ease (EaseType.EaseInBack);
		parms.OnComplete(deleteSelf);
		parms.Delay (0.1f);
		HOTween.To (transform, 0.6f, parms);
	}
	
	private void deleteSelf ()
	{
	 	DialogsController.instance.removeOpenedDialog(gameObject);
		Destroy (gameObject);
	}
}
