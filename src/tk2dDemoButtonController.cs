/*
 * Spins its object about the vertical axis at a rate that SpinLeft, SpinRight and StopSpinning set
 * and Update applies each frame.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/Demo/tk2dDemoButtonController")]
public class tk2dDemoButtonController : MonoBehaviour
{
    private float spinSpeed = 0.0f;
	
	// Update is called once per frame
	void Update () 
    {
        transform.Rotate(Vector3.up, spinSpeed * Time.deltaTime);
	}

    private void SpinLeft()
    {
        spinSpeed = 4.0f;
    }

    private void SpinRight()
    {
        spinSpeed = -4.0f;
    }

    private void StopSpinning()
    {
        spinSpeed = 0.0f;
    }
}
