/*
 * On start, loads the first real scene based on ProjectSettings flags: isEditor takes priority
 * over isMapEditor, otherwise MainMenu.
 */
using UnityEngine;

public class SplashSceneController : MonoBehaviour
{
    void Start()
    {
        changeScene();
    }

    private void changeScene()
    {
        if (ProjectSettings.instance.isEditor)
        {
            Application.LoadLevel("LevelEditor");
        }
        else
        {
            if (ProjectSettings.instance.isMapEditor)
            {
                Application.LoadLevel("MapEditor");
            }
            else
            {
                Application.LoadLevel("MainMenu");
            }          
        }
    }

    // Update is called once per frame
    void Update ()
    {
	
	}
}
