/*
 * Animates a dialog in and out. Start slides it to the centre after 0.3 seconds and shrinks the
 * listed buttons to zero scale. A tenth of a second later the buttons pop back with a bounce.
 * Closing slides the dialog left, removes it from DialogsController's open list and destroys it. A
 * close can come from the close button or from another script calling playCloseAnim.
 */
using UnityEngine;
using Holoville.HOTween;

public class BaseDialog : MonoBehaviour
{
	public tk2dUIItem closeButton;
	public tk2dUIItem[] buttonsToAnimate;
	
	/// <summary>
	/// Subscribing in OnEnable and unsubscribing in OnDisable keeps exactly one handler per enable,
	/// so enabling the dialog again never doubles the close action.
	/// </summary>
	void OnEnable ()
	{
		closeButton.OnClick += closeButtonClicked;
	}
	
	void OnDisable ()
	{
		closeButton.OnClick -= closeButtonClicked;
	}
	
	void closeButtonClicked ()
	{
	 	playCloseAnim();
	}
	
	void Start () 
	{
		playShowAnim();
		
		for (int i = 0; i < buttonsToAnimate.Length; i++) {
			buttonsToAnimate[i].transform.localScale = new Vector3(0, 0, 0);
		}
		
		Invoke("animateButtons", 0.1f);
	}
	
	private void playShowAnim ()
	{
		AudioManager.instance.playShowWindow();
		
		TweenParms parms = new TweenParms();
		parms.Prop ("localPosition", new Vector3 (0, 0, DialogsController.instance.layerOrder));
		parms.Ease (EaseType.EaseOutBack);
		parms.Delay (0.3f);
		HOTween.To (transform, 0.5f, parms);
	}
	
	public void playCloseAnim ()
	{
		AudioManager.instance.playShowWindow();
		
		TweenParms parms = new TweenParms();
		parms.Prop ("localPosition", new Vector3 (-10, 0, DialogsController.instance.layerOrder));
		parms.Ease (EaseType.EaseInBack);
		parms.OnComplete(deleteSelf);
		parms.Delay (0.1f);
		HOTween.To (transform, 0.3f, parms);
		
		
	}
	
	private void animateButtons ()
	{
		TweenParms parms = new TweenParms();
		parms.Prop ("localScale", new Vector3 (1, 1, 1));
		parms.Ease (EaseType.EaseOutBounce);
		for (int i = 0; i < buttonsToAnimate.Length; i++) {
			HOTween.To (buttonsToAnimate[i].transform, 0.7f, parms);
		}
	}
	
	private void deleteSelf ()
	{
	 	DialogsController.instance.removeOpenedDialog(gameObject);
		Destroy (gameObject);
	}
}
