/*
 * Places a star at a given local position and shows it; Update returns at once while isCanMove is
 * false.
 */
using UnityEngine;

public class UI_ClayDoneStar : MonoBehaviour
{
    private bool isCanMove;
    private bool isTop;

    private bool xSpeed;
    private bool ySpeed;

    public void Show(Vector2 vecPos)
    {
        transform.localPosition = vecPos;
        gameObject.SetActive(true);
    }

    private void Update()
    {
        if (!isCanMove)
            return;

    }
}
