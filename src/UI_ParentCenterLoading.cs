/*
 * Spins the circle image 10 degrees about z every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ParentCenterLoading : MonoBehaviour
{
    public Image circle;
	
	void Update ()
    {
        circle.transform.localEulerAngles += new Vector3(0, 0, 10);
	}

}
