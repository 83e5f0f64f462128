/*
 * Floating "+count" label that grows and fades every frame, then destroys itself; setCount must be
 * called before the first Update, because that is where the label is fetched.
 */
using UnityEngine;

public class ElementCountAnnouncer : MonoBehaviour {

	tk2dTextMesh label;

	float opacity = 1;
	float scale = 0.6f;

	void Start () {
	}

	public void setCount(int count, Vector3 pos)
		{
		transform.localPosition = new Vector3(pos.x,pos.y, -5);
		label = GetComponent<tk2dTextMesh>();
		label.text = "+"+count.ToString();
		}

	void Update () {

		// Opacity drops by 0.018 per frame from 1, so the label lives about 56 frames.
		if(opacity<=0)
			{
			Destroy(gameObject);
			}

		if(transform.localScale.x <= 1.2f)
			{
			transform.localScale = new Vector3(scale,scale,scale);
			}

		label.color = new Color(1,1,1,opacity);
		opacity = opacity-0.018f;
		scale = scale+0.05f;
		}
}
