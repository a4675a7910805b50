/*
 * Scales this object with a two-finger pinch while the pointer is over its collider, comparing the
 * finger spacing with the previous frame's.
 */
using UnityEngine;

public class Pinch : MonoBehaviour {

    private Touch oldTouch1;  //上次触摸点1(手指1)  
    private Touch oldTouch2;  //上次触摸点2(手指2)  
    // Update is called once per frame
    void Update () {
	}

    public void OnMouseEnter()
    {
    }

    public void OnMouseExit()
    {
    }

    public void OnMouseOver()
    {
        //双指触控开始之后才能缩放
        if (Input.touchCount >= 2)
        {
            Touch newTouch1 = Input.GetTouch(0);
            Touch newTouch2 = Input.GetTouch(1);
            // When the second finger has just landed there is no earlier pair to compare with, so
            // this frame only records the baseline.
            if (newTouch2.phase == TouchPhase.Began)
            {
                oldTouch2 = newTouch2;
                oldTouch1 = newTouch1;
                return;
            }
            //计算老的两点距离和新的两点间距离，变大要放大模型，变小要缩放模型  
            float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
            float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);
            //两个距离之差，为正表示放大手势， 为负表示缩小  
            float offset = newDistance - oldDistance;

            //放大因子， 一个像素按 0.01倍来算(100可调整)  
            float scaleFactor = offset / 100f;
            // Each pixel of spacing change adds 0.01 to every axis: fingers moving from 200 to 250
            // px apart add 0.5. A change that would take any axis below 0.05 is dropped.
            Vector3 v3 = transform.localScale;
            Vector3 newScale = new Vector3(v3.x + scaleFactor, v3.y + scaleFactor, v3.z + scaleFactor);

            //在什么情况下进行缩放  
            if (newScale.x >= 0.05f && newScale.y >= 0.05f && newScale.z >= 0.05f)
            {
                transform.localScale = newScale;
            }
            // The current touches become the baseline even when the scale change was refused.
            oldTouch1 = newTouch1;
            oldTouch2 = newTouch2;
        }
    }
}
