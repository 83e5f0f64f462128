/*
 * Once at start, stretches the attached 2D Toolkit sprite to fill the camera's screen extents and
 * scales an optional object uniformly by the width factor.
 */
using UnityEngine;
public class ScaleBackground : MonoBehaviour { 

    private tk2dSprite background;
    public GameObject go;
    public float pixelPerMeter;
    public float width;
    public float height;

    void Start() {
        background = GetComponent<tk2dSprite>();

        // Get screen's the width and height extent in world units
        float screenWidthWorldUnits = tk2dCamera.Instance.ScreenExtents.width / (width / pixelPerMeter);
        float screenHeightWorldUnits = tk2dCamera.Instance.ScreenExtents.height / (height / pixelPerMeter);

        if (background != null) {
            background.transform.localScale = new Vector3(screenWidthWorldUnits, screenHeightWorldUnits, 0);
        }
        
        if (go != null) {
            // The width factor is used on all axes, so go keeps its proportions.
            go.transform.localScale = new Vector3(screenWidthWorldUnits, screenWidthWorldUnits, screenWidthWorldUnits); 
        }
    }
}
