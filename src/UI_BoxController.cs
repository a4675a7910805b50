/*
 * Runs one box in a word-choice round: Init labels the box, restores its closed sprite and raises
 * it, and Check handles the pick. Choosing the correct box opens it and starts the bandage drag
 * near the pointer. The manager is told right or wrong through HandleGame either way. isClick
 * belongs to each box, but downCount is shared by all boxes. MoveDown counts each box that has
 * returned, and the fourth one starts the next game.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// 被点击的词语
/// </summary>
public class UI_BoxController : MonoBehaviour {

    /// <summary>
    /// 箱子按钮
    /// </summary>
    public Button buttonCheck;
    /// <summary>
    /// 箱子上显示的词语
    /// </summary>
    public Text textWord;
    /// <summary>
    /// 词语对应的箱子
    /// </summary>
    public Image imageBox;
    /// <summary>
    /// 箱子的打开贴图
    /// </summary>
    public Sprite spriteOpenBox;
    /// <summary>
    /// 箱子未打开时的贴图
    /// </summary>
    private Sprite spriteDefaultBox;
    /// <summary>
    /// 是否真的正确
    /// </summary>
    public bool isReally;

    /// <summary>
    /// 是否已经点击
    /// </summary>
    private bool isClick;
    /// <summary>
    /// 初始位置
    /// </summary>
    private Vector2 startPos;
    /// <summary>
    /// 移动速度
    /// </summary>
    private float speed = 3f;

    private UI_AnimalQiongQiManager ui_Manager;

    /// <summary>
    /// Shared by all boxes. Check and Init reset it to zero.
    /// </summary>
    private static int downCount;

    private Word word;

    /// <summary>
    /// 记录箱子原有贴图
    /// </summary>
    private void Awake()
    {
        buttonCheck.onClick.AddListener(Check);
        // The default sprite is read once at Awake so Init can restore the closed box every round.
        spriteDefaultBox = imageBox.sprite;
        startPos = Vector2.zero;
        buttonCheck.enabled = false;
    }

    /// <summary>
    /// 点击选中
    /// </summary>
    private void Check()
    {
        // isClick belongs to this box only, so other boxes can still take a pick after this one is
        // chosen.
        if (Input.touchCount > 1 || isClick) return;
        downCount = 0;
        AudioManager.Play(Global.GlobalFolder, Global.AnimalClick);
        isClick = true;
        buttonCheck.enabled = false;
        //播放词语
        AudioManager.PlayWaitOrder(TreasureManager.instance.GetClip(word.sort), false, true);
        if (isReally){
            AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.AnimalRightSound, false, true);
            // The label is cleared so no text covers the open-box sprite.
            textWord.text = string.Empty;
            imageBox.sprite = spriteOpenBox;
            // The bandage is placed 30 units right of the pointer and 120 above the box before its
            // drag begins.
            ui_Manager.ui_Bandage.transform.position = new Vector3(Input.mousePosition.x+30, transform.position.y + 120f);
            ui_Manager.ui_Bandage.BeginDrag(ui_Manager);
        }else{
            AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.AnimalErrorSound, false, true);
         }
        ui_Manager.HandleGame(isReally);
    }

    /// <summary>
    /// 回到原位
    /// </summary>
    /// <returns></returns>
    public IEnumerator MoveDown()
    {
        buttonCheck.enabled = false;
        yield return new WaitForEndOfFrame();
        // The box stops once it is within 5 units of startPos, not exactly on it.
        while (Vector2.Distance(buttonCheck.transform.localPosition, startPos) > 5)
        {
            buttonCheck.transform.localPosition = Vector2.Lerp(buttonCheck.transform.localPosition, startPos, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        
        downCount++;
        // The round moves on only when the fourth return has been counted.
        if (downCount == 4)
            ui_Manager.NextGame();
    }

    /// <summary>
    /// 升起到可点击的位置
    /// </summary>
    /// <returns></returns>
    public IEnumerator MoveUp()
    {
        yield return new WaitForSeconds(0.1f);
        // The resting position is captured after the 0.1 s delay. Zero means it has not been
        // recorded yet.
        if (startPos == Vector2.zero)
        {
            startPos = buttonCheck.transform.localPosition;
        }
        // Boxes rise 210 units from their current position.
        Vector2 vec = new Vector2(buttonCheck.transform.localPosition.x, buttonCheck.transform.localPosition.y + 210);
        while (Vector2.Distance(buttonCheck.transform.localPosition, vec) > 5)
        {
            buttonCheck.transform.localPosition = Vector2.Lerp(buttonCheck.transform.localPosition, vec, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        // One second passes at the top before the box can be clicked.
        yield return new WaitForSeconds(1f);
        buttonCheck.enabled = true;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(UI_AnimalQiongQiManager ui_Manager,Word word, bool isReally)
    {
        this.word = word;
        if (startPos != Vector2.zero)
        {
            // Later rounds move the box back to the recorded start before it rises again.
            buttonCheck.transform.localPosition = startPos;
        }
        this.ui_Manager = ui_Manager;
        this.isReally = isReally;
        isClick = false;
        textWord.text = word.word;
        downCount = 0;
        imageBox.sprite = spriteDefaultBox;
        buttonCheck.enabled = false;
        StartCoroutine(MoveUp());
    }
}
