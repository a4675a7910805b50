/*
 * Plays an animation only while a touch moves mostly vertically. OnMouseDown stores the first
 * touch. OnMouseOver, run each frame the pointer is over the collider, sets the Animator speed to
 * 1 for such movement and freezes it otherwise. The object hides once the current state's
 * normalizedTime reaches 1.
 */
using UnityEngine;

public class DownUP : MonoBehaviour
{
    private Vector3 mousePos;
    private Vector3 lastPos;

    public Animator animator;
    private AnimatorStateInfo animatorInfo;

    #region 初始化以及关闭回调
    void Start()
    {
        animator.speed = 0;
    }

    public void Init()
    {
        this.gameObject.SetActive(true);
        animator.speed = 0;
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
    #endregion

    public void OnMouseDown()
    {
        lastPos = Input.GetTouch(0).position;
    }

    public void OnMouseUp()
    {
    }

    public void OnMouseOver()
    {
        animatorInfo = animator.GetCurrentAnimatorStateInfo(0);
        if(animatorInfo.normalizedTime>=1)
        {
            this.gameObject.SetActive(false);
        }
        animator.speed = 0;
        if (Input.touchCount == 0) return;
        mousePos = Input.GetTouch(0).position;
        if (mousePos.y == lastPos.y) return;//手指没有移动的话立刻返回，防止后面被除数为0
        // Vertical means the x change is under a tenth of the y change. Example: dx 5 and dy 100
        // gives 0.05 and plays, while dx 20 and dy 100 gives 0.2 and freezes.
        if (Mathf.Abs(mousePos.x - lastPos.x) < Mathf.Abs(mousePos.y - lastPos.y) && Mathf.Abs(mousePos.x - lastPos.x) / Mathf.Abs(mousePos.y - lastPos.y) < 0.1f)
        {
            animator.speed = 1f;
            print("上下");
        }
        else
        {
            animator.speed = 0;
        }
            
        lastPos = mousePos;
    }
}
