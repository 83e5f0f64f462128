/*
 * Bobs a booster-pointer arrow up and down forever using a HOTween yoyo sequence. Each cycle rises
 * half a unit and comes back, with each leg taking half a second. When the arrow moves,
 * setNewPosition kills the running sequence and rebuilds it so the bounce starts from the new
 * position.
 */
using UnityEngine;
using Holoville.HOTween;

public class BoosterArrow : MonoBehaviour
{
	public tk2dSprite boosterSprite;
	private Sequence seq;
	
	void Start ()
	{
		moveArrow ();
	}
	
	private void moveArrow ()
	{
		seq = new Sequence (new SequenceParms ().Loops (-1, LoopType.Yoyo));
			seq.Append (HOTween.To (gameObject.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y + 0.5f, gameObject.transform.position.z)).Ease (EaseType.Linear)));
			seq.Append (HOTween.To (gameObject.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y , gameObject.transform.position.z)).Ease (EaseType.Linear)));
		seq.Play ();
	}
	
	public void setNewPosition ()
	{
		seq.Kill ();
		moveArrow ();
	}
	
	public void setBoosterSprite (int type)
	{
		boosterSprite.SetSprite("booster_"+ type);
	}
}
