/*
 * A draggable UI piece follows the pointer while held, and on release it snaps to the first child
 * of transformParentPostions within 80 units. It locks in place only when that slot's name equals
 * its rightID as text; otherwise it goes back to its start position. Init must run before any
 * pointer event, because it supplies the owning UI_UnKnownBox_First, the slot parent and the start
 * position. OnPointerDown arms the drag, Update moves the piece by each frame's pointer delta, and
 * OnPointerUp resolves the drop, calling ui_First.Next on a correct placement.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_JigsawDragController : MonoBehaviour , IPointerDownHandler , IPointerUpHandler {

    private UI_UnKnownBox_First ui_First;
    public int rightID;
    private Transform transformParentPostions;
    
    private Vector3 mousePos;
    private Vector3 lastPos;
    private Vector3 offsetPos;

    private Vector2 startPos;

    public Image imageSelf;
    public Text textWord;
    public Sprite spriteClick;
    private Sprite spriteDefault;
    private bool isDown;
    public bool isDone;
    /// <summary>
    /// Snap radius compared with Vector2.Distance: a drop 79 units from a slot snaps, one at 80
    /// does not.
    /// </summary>
    private float disOffset = 80;
	
    private void Awake()
    {
        startPos = transform.position;
        imageSelf = GetComponent<Image>();
        // The word Text must sit on the first child of the first child; any other hierarchy makes
        // this lookup fail.
        textWord = transform.GetChild(0).GetChild(0).GetComponent<Text>();
        // Captured before any click so OnPointerUp can restore the normal look after spriteClick.
        spriteDefault = imageSelf.sprite;
    }

    /// <summary>
    /// 初始化拼图
    /// </summary>
    /// <param name="rightID">对应位置编号</param>
    /// <param name="transformParentPostions">对应位置的父物体</param>
    /// <param name="word">文字</param>
    /// <param name="startPos">初始位置</param>
    public void Init(UI_UnKnownBox_First ui_First, int rightID, Transform transformParentPostions, string word, Vector2 startPos)
    {
        // A placed piece had raycasts turned off in OnPointerUp, so a reused piece must get them
        // back to be grabbable again.
        this.imageSelf.raycastTarget = true;
        this.ui_First = ui_First;
        this.rightID = rightID;
        this.transformParentPostions = transformParentPostions;
        this.textWord.text = word;
        this.startPos = startPos;
        this.transform.localPosition = startPos;
        isDown = false;
        isDone = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isDone||Input.touchCount>1)
            return;
        UI_HintHandController.instance.Close();
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        isDown = true;
        // Seeding lastPos with the current pointer makes the first Update delta zero instead of a
        // jump.
        mousePos = Input.mousePosition;
        lastPos = mousePos;
        imageSelf.sprite = spriteClick;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (isDone)
            return;
        isDown = false;
        imageSelf.sprite = spriteDefault;
        // The loop stops at the first slot in range, so when ranges overlap the child order
        // decides.
        for (int i = 0; i < transformParentPostions.childCount; i++)
        {
            if (Vector2.Distance(transformParentPostions.GetChild(i).position, transform.position) < disOffset)
            {
                AudioManager.Play(Global.GlobalFolder, Global.JagsawLockSound);
                transform.position = transformParentPostions.GetChild(i).position;
                // For example, rightID 2 matches only a slot named "2".
                if (rightID.ToString().Equals(transformParentPostions.GetChild(i).name))
                {
                    imageSelf.raycastTarget = false;
                    isDone = true;
                    ui_First.Next();
                }
                else
                {
                    // A wrong slot snaps the piece and plays the lock sound, then returns it to
                    // startPos within the same call, so only the return is seen.
                    transform.localPosition = startPos;
                }
                break;
            }
        }
    }

    private void Update()
    {
        if (isDone)
            return;
        if (!isDown)
            return;
        // Press handling rejects multi-touch, but if a second finger lands mid-drag the piece
        // follows touch 0 instead.
        if (Input.touchCount > 1)
        {
            mousePos = Input.GetTouch(0).position;
        }
        else 
        {
            mousePos = Input.mousePosition;
        } 
        if (mousePos == lastPos)
            return;
        // The screen-space delta is added straight to the world position: a pointer moving from
        // (100,200) to (130,190) shifts the piece by (30,-10).
        offsetPos = mousePos - lastPos;
        transform.position += offsetPos;
        lastPos = mousePos; 
    } 
}
