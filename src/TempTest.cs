/*
 * Rotates this object 10 degrees around its z axis every frame, so at 60 frames per second it
 * turns 600 degrees a second.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TempTest : MonoBehaviour
{
    void Update()
    {
        transform.Rotate(Vector3.forward*10);
    }
}
