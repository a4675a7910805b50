/*
 * Handles taps on a scene prop in one of three modes chosen by its flags, checked in order.
 * isChildView toggles the first child's visibility, isClickOnly replays a click animation, and
 * otherwise the prop toggles between open and closed. In the open/close mode the BoxCollider can
 * switch to the center and size in listChangeSize and back to the values recorded in Awake. A tap
 * counts only if the pointer moved at most Global.ClickOffset between press and release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainInteractionController : MonoBehaviour 
{
    //只执行点击动画
    public bool isClickOnly;
    //点击显示或隐藏子物体
    public bool isChildView;
    //检查鼠标起点
    private Vector3 clickPos;
    //物体是否开门状态
    private bool isOpen;
    //动画状态器
    private Animator anima;
    //点击音效
    public AudioClip clip;
    //点击后改变大小开启失效区域
    public bool isClickChangeSize;
    //点击后的size
    public List<Vector3> listChangeSize;

    private List<Vector3> listOldSize;
    private BoxCollider boxCollider;

    void Awake()
    {
        anima = GetComponent<Animator>();
        boxCollider = GetComponent<BoxCollider>();

        listOldSize = new List<Vector3>();
        // These are stored as center then size, the same order listChangeSize must follow. That
        // list needs at least two entries whenever isClickChangeSize is set.
        listOldSize.Add(boxCollider.center);
        listOldSize.Add(boxCollider.size);
    }

    void OnMouseDown()
    {
        clickPos = Input.mousePosition;
    }

    void OnMouseUp()
    {
        if (Global.isOpenUI || Global.isDragDragon) return;

        if (Vector2.Distance(clickPos, Input.mousePosition) <= Global.ClickOffset)
        {
            if (isChildView)
            {
                AudioManager.Play(Global.GlobalFolder, Global.Click4Sound);
              
                // Requires at least one child; each tap flips that child's active state.
                transform.GetChild(0).gameObject.SetActive(!transform.GetChild(0).gameObject.activeSelf);
            }
            else if (isClickOnly)
            {
                StartCoroutine(Click());
            }
            else
            {
                AudioManager.Play(clip);
                if (isOpen)
                {
                    //关门
                    if (isClickChangeSize)
                    {
                        boxCollider.center = listOldSize[0];
                        boxCollider.size = listOldSize[1];
                    }
                    anima.SetBool("isOpen", false);
                    isOpen = false;
                }
                else
                {
                    //开门
                    if (isClickChangeSize)
                    {
                        boxCollider.center = listChangeSize[0];
                        boxCollider.size = listChangeSize[1];
                    }
                    anima.SetBool("isOpen", true);
                    isOpen = true;
                }
            }
        }
    }

    IEnumerator Click()
    {
        // Clearing isClick for a frame first lets repeated taps restart the click animation.
        anima.SetBool("isClick", false);
        yield return new WaitForEndOfFrame();
       
        AudioManager.Play(clip);
        anima.SetBool("isClick", true);
    }


  
}
