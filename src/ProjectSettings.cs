/*
 * Holds build flags set in the Inspector, exposes the latest instance globally, and caps the frame
 * rate at 60 in Start.
 */
using UnityEngine;
public class ProjectSettings : MonoBehaviour {

    public bool isAmazon = false;
    public bool isEditor = false;
    public bool isMapEditor = false;

    private static ProjectSettings _instance;
    
    public ProjectSettings() {

    }

    public static ProjectSettings instance {
        get { return _instance; }
    }

    void Awake() {
        // Unlike AudioManager, every new instance overwrites _instance.
        _instance = this;
        DontDestroyOnLoad(this);
    }

	// Use this for initialization
	void Start () {
        Application.targetFrameRate = 60;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
