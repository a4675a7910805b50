/*
 * Handles one myth card. Awake loads the card's data by shenhuaID, and Init stores the manager and
 * today's featured id. A frame later the card records its resting position and a spot 20 units
 * higher; the featured card then selects itself. Hovering enlarges and raises the card, shows its
 * border and makes it current on the manager. OnPointerExit, called by the manager, restores the
 * card. After ResetPostion the isClose flag ignores both until the next Init.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class UI_ShenhuaItemController : MonoBehaviour ,IPointerEnterHandler{
    public int shenhuaID;
 
    public SzShenHua shenhua;
    public AudioClip clip;
    private Image imageShenhuaItem;
    private Vector2 vecBig = new Vector2(1.2f, 1.2f);
    private Vector2 startPos;
    private Vector2 enterPos;
    private GameObject childBorder;
    private UI_ShenHuaManager ui_Manager;

    private bool isClose;

    private int randomIndex;

    void Awake() {
        imageShenhuaItem = this.GetComponent<Image>();
        childBorder = transform.GetChild(0).gameObject;
        shenhua = DataShenHua.GetShenHuaByID(shenhuaID);
        
    }

    public void Init(int index, UI_ShenHuaManager ui_Manager,int randomIndex) {
        isClose = false;
        this.ui_Manager = ui_Manager;
        this.randomIndex = randomIndex;
        childBorder.SetActive(false);
        imageShenhuaItem.color = Color.white;
        // The coroutine runs on UI_MainManager.instance rather than on this card.
        UI_MainManager.instance.StartCoroutine(WaitSetPotion());
    }

    IEnumerator WaitSetPotion() {
        // Waits a frame so the layout has placed the card before its positions are read.
        yield return new WaitForEndOfFrame();
        startPos = this.transform.localPosition;
        enterPos = new Vector2(this.transform.localPosition.x, this.transform.localPosition.y + 20);
        if (shenhuaID == randomIndex)
        {
            // A null event marks automatic selection, which skips the hover sound.
            OnPointerEnter(null);
        }      
    }

    public void ResetPostion() {
        isClose = true;
       
        transform.localScale = Vector2.one;
        transform.localPosition = startPos;
        
        childBorder.SetActive(false);
    }
   
    public void OnPointerEnter(PointerEventData eventData) {
        if (isClose) {
            return;
        }
        if (eventData != null) 
        {
            AudioManager.Play(clip);
        }
        
        ui_Manager.SetCurrent(this);
        transform.localScale = vecBig;
        transform.localPosition = enterPos;
       
        childBorder.SetActive(true);
        //非随机的时候不能看
        if (shenhuaID != randomIndex)
        {
            ui_Manager.dayUpdateObj.SetActive(false);
        }
    }

    public void OnPointerExit() {
        if (isClose) {
            return;
        }
        transform.localScale = Vector2.one;
        transform.localPosition = startPos;
        childBorder.SetActive(false);

    }
}
