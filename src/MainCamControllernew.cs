/*
 * Pans the main camera sideways when the user drags on screen, ignoring input while any UI is
 * open, a dragon or food item is being dragged, or more than one finger touches. A press records
 * the pointer and camera positions. Once the pointer has moved more than 10 pixels horizontally,
 * the target position is recomputed each frame from the total drag since the press. The camera
 * then eases toward that target every frame, even after release, until the next press clears
 * m_isCameraCanBeDraged.
 */
using UnityEngine;

public class MainCamControllernew : MonoBehaviour {
    public Camera      m_camera;
    private bool        m_isCameraCanBeDraged = false;  //用户的鼠标或手指正在拖动Camera

	
    //检测相机是否走到了边缘的相关参数
	public Transform m_limit_left;  //边缘的最左侧
    public Transform m_limit_right;  //边缘的最右侧
    public Transform m_limit_top;  //边缘的最上部
    public Transform m_limit_bottom;  //边缘的最下部

    public Transform  Up_Centre;      // 上下换视角的上界中点
    public Transform  Down_Centre;   //上下换视角的下届中点



	//每张景图最大的偏移量，用于控制Camera不要拖动的太甩
    public Vector3  m_maxOffset = new Vector3(1.0f, 1.0f, 0.0f);


    public float m_speed = 10f;         // 相机滑动速度

    Vector3     m_vposMouse2D_begin = Vector3.zero;
    Vector3     m_vposCamera_begin = Vector3.zero;

    Vector3     m_vposCamera_dest = Vector3.zero;                 //以此为终点 
    private bool m_isWaitingForDetectDragDirection = true;       // 判断是否是开始的起点
     bool m_isDragVectical = true;                               // 是否是垂直拖动

    void Update ()
	{

			if (Global.isOpenFuxiUI||Global.isOpenUI|| Global.isOpenVerificationUI|| Global.isDragDragon|| Global.isDragFood|| Input.touchCount > 1) return;
        //先保证camara不是空
		if (null == m_camera) return;
		Vector3 vposMouseWorld3D;
		//鼠标点击屏幕时，得到鼠标最初的位置
		if ( Input.GetMouseButtonDown(0))
		{
            vposMouseWorld3D = Input.mousePosition;

            m_vposMouse2D_begin = vposMouseWorld3D;

            m_vposCamera_begin = m_camera.transform.position;

            m_isCameraCanBeDraged = false;
            m_isWaitingForDetectDragDirection = true;
		}
			//鼠标在拖动时
		else if ( Input.GetMouseButton(0))
		{
                vposMouseWorld3D = Input.mousePosition;
			   
                if (m_isWaitingForDetectDragDirection)
			    {
                        /**********计算鼠标在x轴水平方向的位移***********/
				   float fDis = Mathf.Abs(vposMouseWorld3D.x - m_vposMouse2D_begin.x);
				   // Only a horizontal move past 10 pixels sets the direction; the target is first
				   // computed on the next frame the button is held.
				   if (fDis > 10)
				   {
					  m_isDragVectical = false;
					  m_isWaitingForDetectDragDirection = false;
				   }
			   } else
			   {	
      				// 第二次鼠标位置与第一次的做差
				   Vector3 unitvector3Distance = vposMouseWorld3D - m_vposMouse2D_begin;
					//  将差的x,y 轴做初始化
				   unitvector3Distance.x /= Screen.width;
				   unitvector3Distance.y /= Screen.height;
				   unitvector3Distance.z = 0;
				    //  将x,y轴取反
				   unitvector3Distance.x = -unitvector3Distance.x;
				   unitvector3Distance.y = -unitvector3Distance.y;
				    // 最终的偏移量
                   Vector3 vunitOffser = Vector3.zero;
				   // Example: dragging 192 pixels left on a 1920-pixel-wide screen gives -0.1,
				   // negated to 0.1, which times m_maxOffset.x of 1 moves the target 0.1 units
				   // right. The y offset is held at zero.
				   vunitOffser.x = m_maxOffset.x * unitvector3Distance.x;
				   vunitOffser.y = 0;
				   vunitOffser.z = m_maxOffset.z * unitvector3Distance.z;
					// 相机最终的目的地
				   m_vposCamera_dest = m_vposCamera_begin + vunitOffser;
				   m_isCameraCanBeDraged = true;
			   }
		}

        // m_limit_left acts as the largest allowed x and m_limit_right as the smallest, so the
        // left marker must sit at the higher x. The move lerps by m_speed * Time.deltaTime, about
        // 0.16 at 60 frames per second with the default speed of 10, covering that share of the
        // remaining gap each frame.
        if (m_isCameraCanBeDraged)
        {
    // 	检测用户滑动镜头不要超出边界（tag为border，bottle . right ）
    			if(m_isDragVectical){
	                if (m_vposCamera_dest.y <= m_limit_bottom.position.y)
	                    m_vposCamera_dest.y = m_limit_bottom.position.y;
	                else if (m_vposCamera_dest.y >= m_limit_top.position.y)
	                    m_vposCamera_dest.y = m_limit_top.position.y;
	                    
	   			}else if (m_vposCamera_dest.x >= m_limit_left.position.x)
	                m_vposCamera_dest.x = m_limit_left.position.x;
	            else  if (m_vposCamera_dest.x <= m_limit_right.position.x)
	                m_vposCamera_dest.x = m_limit_right.position.x;
	           //  是否可以滑动的镜头
	            m_camera.transform.position = Vector3.Lerp(m_camera.transform.position, m_vposCamera_dest, m_speed * Time.deltaTime);
		}
	}

    void OnTriggerEnter(Collider other)
    {
        //触碰到边界
        if (other.tag.Equals("CamBorder"))
        {
           
        }
    }
}
