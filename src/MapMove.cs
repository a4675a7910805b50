/*
 * Drags the map camera with the mouse or a single touch and reports to MapManager whether the
 * dragon marker is on screen. On press it records the pointer and camera start positions. While
 * the button is held, it first waits until the pointer has moved more than 10 pixels horizontally,
 * then sets a destination offset from the start by the dragged fraction of the screen width times
 * m_maxOffset.x. After that, each frame clamps the destination to the limit transforms and eases
 * the camera toward it. MapManager.Update calls IsInView for the active map.
 */
using UnityEngine;

public class MapMove : MonoBehaviour {
    public Camera camMap;
    public Transform m_camera;     //摄像机

    private bool m_isCameraCanBeDraged = false;
    //摄像机移动范围的边界
    public Transform m_limit_left;
    public Transform m_limit_right;
    public Transform m_limit_top;
    public Transform m_limit_bottom;

    /// <summary>
    /// Only x is used: the offset's y is forced to 0 and z is multiplied by a difference that is
    /// set to zero.
    /// </summary>
    public Vector3 m_maxOffset = new Vector3(1, 1, 0);       //摄像机能偏离的，最大的 x,y  范围
    public float m_speed = 10;
    private Vector3 m_vposMouse2D_begin = Vector3.zero;
    private Vector3 m_vposCamera_begin = Vector3.zero;
    private Vector3 m_vposCamera_dest = Vector3.zero;

    // 拖动开始后，在拖动幅度没有超过 10个像素时，都处于  "等待判断拖动方向的"
    private bool m_isWaitingForDetectDragDirection = true;
    /// <summary>
    /// Starts true and is set to false only by the horizontal check, so until a horizontal drag is
    /// detected the clamp works on y.
    /// </summary>
    private bool m_isDragVectical = true;   // 默认  认为是“垂直方向拖动”，若检查到水平方向拖动超过10个像素，则认定为 “水平方向拖动”

    // Update is called once per frame
    void Update()
    {

        // Input is ignored while Global.isOpenFuxiUI is set.
        if (Global.isOpenFuxiUI)
            return;
        //相机要拖动的情况下，必须有 运动目标 
        if (null == m_camera)
        {
            return;
        }
        Vector3 vposMouse2D_current = Input.mousePosition;

        if (Input.GetMouseButtonDown(0))
        {
            m_vposMouse2D_begin = vposMouse2D_current;
            m_vposCamera_begin = m_camera.transform.position;
            // Dragging stays off until the direction is decided, so a tap never moves the camera.
            m_isCameraCanBeDraged = false;

            m_isWaitingForDetectDragDirection = true;   //刚按下鼠标时，就进入 “检测拖动方向” 状态
        }
        else if (Input.GetMouseButton(0))
        {
            // 如果处于检测拖动方向状态
            if (m_isWaitingForDetectDragDirection)
            {
                float diff_x = Mathf.Abs(vposMouse2D_current.x - m_vposMouse2D_begin.x);    //判断水平方向的拖动距离
                // A press that stays within 10 horizontal pixels leaves the camera in place for
                // its whole length.
                if (diff_x > 10)
                {
                    m_isDragVectical = false;     //超过 10个像素，就认为是水平方向的拖动
                    m_isWaitingForDetectDragDirection = false;    //  转换到已完成检测拖动方向
                }
            }
            else
            {
               

                Vector3 v_diff = vposMouse2D_current - m_vposMouse2D_begin;     //计算 鼠标移动的 各方向
                // Example: dragging 480 px on a 1920 px wide screen gives 0.25, and with
                // m_maxOffset.x at 1 the destination is 0.25 units from the camera's start, in the
                // drag's direction.
                v_diff.x /= Screen.width;  // 计算鼠标移动的 水平方向 百分比
                v_diff.y /= Screen.height; // 计算鼠标移动的 垂直方向 百分比  
                v_diff.z = 0;




                Vector3 vDestOffset = Vector3.zero;
                vDestOffset.x = m_maxOffset.x * v_diff.x;  // 总位移量 = 百分比 * 总长度
                vDestOffset.y = 0;
                vDestOffset.z = m_maxOffset.z * v_diff.z;  // 总位移量 = 百分比 * 总长度
                m_vposCamera_dest = m_vposCamera_begin + vDestOffset;
                m_isCameraCanBeDraged = true;

            }
        }

        // The flag is cleared only on the next press, so after release the camera keeps easing
        // toward the last destination, moving m_speed × deltaTime of the remaining gap each frame
        // (about 16% at 10 and 60 fps).
        if (m_isCameraCanBeDraged)
        {
            //判断移动的方向
            if (m_isDragVectical)
            {
                // The bottom limit is a floor and the top limit a ceiling for y.
                if (m_vposCamera_dest.y <= m_limit_bottom.position.y)
                {
                    m_vposCamera_dest.y = m_limit_bottom.position.y;
                }
                else if (m_vposCamera_dest.y >= m_limit_top.position.y)
                {
                    m_vposCamera_dest.y = m_limit_top.position.y;
                }
                
            }
            else
            {
                // The left limit acts as the largest allowed x and the right limit as the
                // smallest, so the left limit must lie at a larger x than the right.
                if (m_vposCamera_dest.x >= m_limit_left.position.x)
                {
                    m_vposCamera_dest.x = m_limit_left.position.x;
                }
                else if (m_vposCamera_dest.x <= m_limit_right.position.x)
                {
                    m_vposCamera_dest.x = m_limit_right.position.x;
                }
            }

            //// 驱使他（摄像机）移动到屏幕边缘
            m_camera.transform.position = Vector3.Lerp(m_camera.transform.position, m_vposCamera_dest, m_speed * Time.deltaTime);
        }

    }



    /// <summary>
    /// The dragon counts as on screen when it is in front of the camera (positive dot product) and
    /// its viewport point lies within 0–1 on both axes; then both MapManager flags are set true.
    /// Off screen, only the flag for the side it lies on, judged by x against the camera, is
    /// cleared, and the other keeps its last value.
    /// </summary>
    public void IsInView(Transform viewTransform)
    {
        Transform camTransform = camMap.transform;
        Vector2 viewPos = camMap.WorldToViewportPoint(viewTransform.position);
        Vector3 dir = (viewTransform.position - camTransform.position).normalized;

        float dot = Vector3.Dot(camTransform.forward, dir);
        if (dot > 0 && viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1)
        {
            MapManager.instance.xiaolongIsInLeftView = true;
            MapManager.instance.xiaolongIsInRightView = true;
            //没超出视口
        }
        else
        {
            if (camTransform.position.x < viewTransform.position.x)
            {
                MapManager.instance.xiaolongIsInRightView = false;
            }
            else if (camTransform.position.x > viewTransform.position.x)
            {
                MapManager.instance.xiaolongIsInLeftView = false;
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (!other.tag.Equals("CamBorder"))
        {
            return;
        }
    }
}
