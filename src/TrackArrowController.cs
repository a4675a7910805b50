/*
 * A pooled path arrow that, on each enable, becomes opaque, then faces its target point and fades
 * out over about one second before deactivating itself, which frees it for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 寻路线路上的绿色箭头
/// </summary>
public class TrackArrowController : MonoBehaviour
{
    //运动轨迹
    Vector3 trackPos;
    Material material;
    private void Awake()
    {
        material = GetComponent<MeshRenderer>().material;
    }
    public void Init(Vector3 trackPos)
    {
        this.trackPos = trackPos;
    }
    private void OnEnable()
    {
        material.color = new Color(material.color.r, material.color.g, material.color.b, 1);
        // Restarts the fade each time the pool reactivates this object.
        StartCoroutine(Scale());
    }
    IEnumerator Scale()
    {
        ///当绿色箭头的透明度不为0时
        while (material.color.a > 0)
        {
            //面向寻路目标点
            transform.LookAt(trackPos);
            //逐步减小绿色箭头的透明度
            material.color = new Color(material.color.r, material.color.g, material.color.b, material.color.a - Time.deltaTime);
            // Alpha drops by deltaTime each frame, so from 1 it reaches 0 after about 1 s
            // regardless of frame rate.
            yield return new WaitForEndOfFrame();
        }
        gameObject.SetActive(false);
    }
}
