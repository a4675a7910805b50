/*
 * Lets a UI element be dragged with the pointer and, in the derived class, dropped onto a 2D
 * collider that either accepts it or sends it back. TreasureDrag turns each pointer position into
 * a world point on the element's RectTransform plane. The begin handler stores the gap between the
 * element and that point, and OnDrag keeps the element at the pointer plus that gap.
 * TreasureGameDrag adds a drop check on pointer up: it raycasts at the mouse, and a collider whose
 * name equals the image's sprite name counts as the right target. Any other collider plays an up
 * or down animation, chosen by ID, before the element returns to its start parent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TreasureDrag : MonoBehaviour,IDragHandler
{
    // 判断是否拖拽 
    private bool isDrag;
    //定义一个射线层
    public LayerMask layerMask;
	//用于判断目标物体是否有中心点偏移
	private Vector3 offset = Vector3.zero;

	/// <summary>
	/// Marks the drag as active, so the shared helper moves the element instead of measuring the
	/// offset again.
	/// </summary>
	public void OnDrag(PointerEventData eventData)
    {
        isDrag = true;
        SetDragObjPostion(eventData);
    }
	
	/// <summary>
	/// Clears isDrag, so the helper records offset as element position minus pointer world point.
	/// For example, an element at (10,0,0) and a pointer at (4,0,0) give an offset of (6,0,0),
	/// which keeps the grab point under the pointer later.
	/// </summary>
	public void OnBeginDrag(PointerEventData eventData)
	{
		isDrag = false;
		SetDragObjPostion(eventData);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
        SetDragObjPostion(eventData);
    }

    /// <summary>
    /// Projects the screen point onto the element's own plane using the press camera. If the
    /// projection fails, neither the position nor the offset changes that frame.
    /// </summary>
    private void SetDragObjPostion(PointerEventData eventData)
    {
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        Vector3 worldPos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, eventData.position, eventData.pressEventCamera, out worldPos))
        {
            if (isDrag)
            {
				rect.position = worldPos + offset;
            }
            else
            {
				offset = rect.position - worldPos; 
            }
        }
    }
}

public class TreasureGameDrag : TreasureDrag,IPointerDownHandler,IPointerUpHandler
{
    //被拖物体本身不用Ruycast检测，为了解决碰撞问题取消勾选以下
    //Image组件的Ruycast Target
    //Text组件
    //Canvas上附带的GraphicRaycaster组件的Blocking Mask （以UI方式时）
    //和Collider 上层收到事件以后会向下层丢弃
    public Image m_image;
    public GameObject qiaobanUP;
    public GameObject qiaoDragParent;
    public GameObject chuiziUI;

    public Transform QiaobanAnimaTransform;
    public Transform QiaobanAnimaTransformparent;
    public Animator QiaobanAnima;

    public Transform startPosition;
    private int ID;
    /// <summary>
    /// Finds the shared scene objects by name. The Animator lookup throws if no object named
    /// QiaobanAnimator exists when this wakes.
    /// </summary>
    private void Awake()
    {
        m_image = GetComponent<Image>();
        qiaoDragParent = GameObject.Find("QiaoDrag");
        chuiziUI = GameObject.Find("chuiziUI");
        QiaobanAnima=GameObject.Find("QiaobanAnimator").GetComponent<Animator>();
        QiaobanAnimaTransform = GameObject.Find("QiaobanAnimator").transform;
    }
    void Start()
    {
        Init();
    }
    
    /// <summary>
    /// Resets the puzzle view and maps the object name to ID. Names other than 1D to 4D leave ID at
    /// its previous value, which is 0 on the first call. The current parent is saved as the home
    /// the wrong-answer coroutines send the element back to.
    /// </summary>
    public void Init()
    {
        qiaobanUP.SetActive(false);
        qiaoDragParent.SetActive(true);
        QiaobanAnimaTransform.parent = QiaobanAnimaTransformparent;
        QiaobanAnimaTransform.localPosition = Vector3.zero;
        if (transform.gameObject.name == "1D")
        {
            ID = 2;
        }
        else if (transform.gameObject.name == "2D")
        {
            ID = 0;
        }
        else if (transform.gameObject.name == "3D")
        {
            ID = 1;
        }
        else if (transform.gameObject.name == "4D")
        {
            ID = 3;
        }
        startPosition = gameObject.transform.parent;
    }

    public void OnPointerDown(PointerEventData data)
    {
        AudioManager.PlayConflict(Global.GlobalFolder, Global.DragQiaoSound, false);
    }
    public void OnPointerUp(PointerEventData data)
    {
        RectTransform rect = GetComponent<RectTransform>();
        // A zero direction means only colliders at the point are found, and the mouse position in
        // screen pixels is used directly as that world point.
        RaycastHit2D hit = Physics2D.Raycast(Input.mousePosition, Vector2.zero);
        if(hit.collider!=null)
        {
            // On a correct match, the animator goes back under its home parent, the hammer UI
            // shows attached to the hit target at local (50, 30), and the drag area is swapped for
            // the raised-board view.
            if (hit.collider.name == m_image.sprite.name)
            {
                AudioManager.PlayConflict(Global.GlobalFolder, Global.RightQiaoSound, false);
                QiaobanAnimaTransform.parent = QiaobanAnimaTransformparent;
                QiaobanAnimaTransform.localPosition=Vector3.zero;
                chuiziBlendTrans.Instance.UIShow();
                chuiziUI.transform.parent = hit.collider.transform;
                chuiziUI.transform.localPosition = new Vector2(50f, 30f);
                qiaoDragParent.SetActive(false);
                qiaobanUP.SetActive(true);
            }
            else
            {
                // On a wrong match, the animator moves onto the hit target and this element
                // becomes its child, so the animation carries the element before the coroutine
                // sends it home.
                QiaobanAnimaTransform.parent = hit.collider.transform ;
                QiaobanAnimaTransform.localPosition = Vector3.zero;
                gameObject.transform.parent = QiaobanAnimaTransform;
                gameObject.transform.localPosition = Vector3.zero;
                // IDs below UI_QiaoManager.number play the up animation with the first wrong
                // sound; all other IDs play the down animation with the second wrong sound.
                if (ID < UI_QiaoManager.number)
                {
                    StartCoroutine(PlayWrongAnima());
                    AudioManager.PlayConflict(Global.GlobalFolder, Global.wrongSound, false);
                }
                else
                {
                    StartCoroutine(PlayWrong1Anima());
                    AudioManager.PlayConflict(Global.GlobalFolder, Global.wrong1Sound, false);
                }
            }
        }
       
         // Snaps the element to local zero under whatever parent it has at this point, which is
         // the animator after a wrong hit.
         rect.localPosition = Vector2.zero;
    }

    /// <summary>
    /// Holds the up flag for 0.5 s, then clears it and puts the element back under the parent saved
    /// in Init with zero position and rotation.
    /// </summary>
    IEnumerator PlayWrongAnima()
    {
        QiaobanAnima.SetBool("up", true);
        yield return new WaitForSeconds(0.5f);
        QiaobanAnima.SetBool("up", false);
        transform.parent = startPosition;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }

    IEnumerator PlayWrong1Anima()
    {
        QiaobanAnima.SetBool("down", true);
        yield return new WaitForSeconds(0.5f);
        QiaobanAnima.SetBool("down", false);
        transform.parent = startPosition;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }
}
