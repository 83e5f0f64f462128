/*
 * Reloads the current scene by loading it again by its own build index.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/Demo/tk2dDemoReloadController")]
public class tk2dDemoReloadController : MonoBehaviour
{ 	
    private void Reload()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
}
