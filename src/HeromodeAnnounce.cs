/*
 * Timed announcement: Start grows crownLight to full scale, and three seconds later hide shrinks
 * it to zero and destroys the whole object when that tween completes. Meanwhile, Update spins
 * lightSprite and enlarges and fades the title every frame.
 */
using UnityEngine;

public class HeromodeAnnounce : MonoBehaviour
{

	public tk2dSprite lightSprite;
	public tk2dTextMesh title;
	public GameObject crownLight;

	float rotation;

	float opacity = 1;
	float scale = 0.6f;

	void Start ()
		{
		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
		parms.Prop("localScale", new Vector3(1, 1, 1));
		parms.Ease(Holoville.HOTween.EaseType.EaseOutBack);
		parms.Delay(0.1f);

		Holoville.HOTween.HOTween.To(crownLight.transform, 0.8f, parms);

		Invoke("hide", 3);
		
		}

	void hide()
		{
		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
		parms.Prop("localScale", new Vector3(0, 0, 0));
		parms.Ease(Holoville.HOTween.EaseType.EaseInBack);
		parms.OnComplete(destroySelf);
		parms.Delay(0.1f);
		
		Holoville.HOTween.HOTween.To(crownLight.transform, 0.4f, parms);
		}

	void destroySelf()
		{
		Destroy(gameObject);
		}

	void Update ()
		{
		rotation = rotation+4.5f;
			lightSprite.transform.localRotation = Quaternion.Euler(new Vector3(0,0,lightSprite.transform.localRotation.z - rotation));

		// Scale grows by 0.07 per frame from 0.6 and is applied only while the title's x scale is
		// at most 20.2.
		if(title.transform.localScale.x <= 20.2f)
			{
			title.transform.localScale = new Vector3(scale,scale,scale);
			}

		title.color = new Color(1,1,1,opacity);
		// Alpha falls by 0.007 per frame, reaching zero after about 143 frames; the object is
		// removed by destroySelf, not by the fade.
		opacity = opacity-0.007f;
		scale = scale+0.07f;
		}
}
