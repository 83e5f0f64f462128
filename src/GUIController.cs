/*
 * Gives scene code one handle to the boosters panel, set in Awake; the panel is hidden from Start
 * and is shown or hidden on request.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {

	public GameObject boostersPanel;

	private static GUIController _instance;
	public static GUIController instance {
		get { return _instance; }
	}

	void Awake() {
		_instance = this;
	}

	void Start() {
		hideBoostersPanel();
	}

	public void showBoostersPanel() {
		boostersPanel.SetActive(true);
	}

	public void hideBoostersPanel() {
		boostersPanel.SetActive(false);
	}
}
