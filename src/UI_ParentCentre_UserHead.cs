/*
 * An empty component: its Start and Update bodies contain no code.
 */
using UnityEngine;
public class UI_ParentCentre_UserHead : MonoBehaviour
{
    void Start ()
    {
	
	}

	void Update ()
    {
	
	}
}
