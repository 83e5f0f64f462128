/*
 * Stores a holder's type and forwards it to HolderAnimation; removal plays the animation, then
 * destroys the object one second later.
 */
using UnityEngine;

public class Holder : MonoBehaviour {
	public int holderType {
		get;
		set;
	}

	void Start () {
	
	}

	public void setType (int type) {
		holderType = type;
		gameObject.GetComponent<HolderAnimation>().setAnimation(holderType);
	}
	
	public void removeHolder () {
		gameObject.GetComponent<HolderAnimation>().playAction();
		Invoke("deleteSelf", 1f);
	}

	void deleteSelf () {
		Destroy(gameObject);
	}
}
