/*
 * Moves the hand 0.5 units right and back in an endless yoyo loop, each leg taking 0.5 s.
 */
using UnityEngine;
using Holoville.HOTween;

public class TutorialHand : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        Sequence s = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
        // Targets are built from the world position but applied to localPosition, so they match
        // only when the hand's parent sits at the origin or it has none.
        s.Append(HOTween.To(gameObject.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(gameObject.transform.position.x + 0.5f, gameObject.transform.position.y, gameObject.transform.position.z)).Ease(EaseType.Linear)));
        s.Append(HOTween.To(gameObject.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z)).Ease(EaseType.Linear)));
        s.Play();
    }
}
