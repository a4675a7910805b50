/*
 * Plays the animator only while a single touch over this object moves mostly sideways, and
 * otherwise holds it paused.
 */
using UnityEngine;

public class RightLeft : MonoBehaviour {

    private Vector3 mousePos;
    private Vector3 lastPos;

    public Animator animator;
    void Start () {
        animator.speed = 0;
    }
	
    public void OnMouseDown()
    {
        lastPos = Input.GetTouch(0).position;
    }

    public void OnMouseExit()
    {

    }
    public void OnMouseOver()
    {
        animator.speed = 0;
        if (Input.touchCount == 0)
        {
            return;
        }
        mousePos = Input.GetTouch(0).position;
        if (mousePos.x == lastPos.x)
        {
            return;//通过lastPos表示上次的点击位置,mousePos表示此次移动中鼠标的位置
        }
        var horDistance = Mathf.Abs(mousePos.x - lastPos.x);
        var verDistance = Mathf.Abs(mousePos.y - lastPos.y);
        // Sideways means vertical movement under a tenth of horizontal: 50 px across and 3 px down
        // gives 0.06 and plays. The equal-x return above also keeps horDistance from being zero
        // here.
        if(horDistance > verDistance && verDistance / horDistance < 0.1f)
        {
            animator.speed = 1;
            print("左右");
        }
        else
        {
            animator.speed = 0;
        }
        // Comparing against the last frame's point makes the test per frame.
        lastPos = mousePos;
    }
}
