/*
 * Pulses a UI element's size by 8 pixels per frame, growing until the width passes 128 and then
 * shrinking until it drops below 64. The height copies the width, so the element stays square.
 */
using UnityEngine;

public class UI_StarShineController : MonoBehaviour {

    private RectTransform rect;
    private int starSpeed = 8;
    private bool isBig = false;
    private void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    private void Update()
    {
        if (isBig)
        {
            rect.sizeDelta = new Vector2(rect.sizeDelta.x + starSpeed, rect.sizeDelta.x + starSpeed);
            if (rect.sizeDelta.x > 128)
            {
                isBig = false;
            }
        }
        else
        {
            rect.sizeDelta = new Vector2(rect.sizeDelta.x - starSpeed, rect.sizeDelta.x - starSpeed);
            if (rect.sizeDelta.x < 64)
            {
                isBig = true;
            }
        } 
    }
} 
