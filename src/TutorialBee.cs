/*
 * Sets the tutorial stage text shown on the bee's label.
 */
using UnityEngine;

public class TutorialBee : MonoBehaviour
{
    public tk2dTextMesh descriptionLabel;

    public void setDescription(string str)
    {
        descriptionLabel.text = str;
    }
}
