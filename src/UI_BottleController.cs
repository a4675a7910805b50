/*
 * Runs one bottle in a word-choice round: Init labels it and raises it, Check handles the player's
 * pick, and MoveDown lowers it again. isClick and downCount are static, so all bottles share them.
 * The first pick locks every bottle for the round, and the round ends when four lowered bottles
 * have been counted. Picking the correct bottle hands the swab to UI_AnimalSwabController through
 * SwabOpen. startPos is captured on the first rise and reused by later rounds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// 被点击的瓶子
/// </summary>
public class UI_BottleController : MonoBehaviour {

    /// <summary>
    /// 瓶子按钮
    /// </summary>
    public Button buttonCheck;
    /// <summary>
    /// 瓶子上显示的词语
    /// </summary>
    public Text textWord;
    /// <summary>
    /// 打开后就将隐藏这个物体。展示拿起棉签
    /// </summary>
    public GameObject objSwab;
    /// <summary>
    /// 是否真的正确
    /// </summary>
    public bool isReally;

    /// <summary>
    /// 是否已经点击
    /// </summary>
    private static bool isClick;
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
    /// Shared by all bottles. Check and Init reset it, and each MoveDown adds one.
    /// </summary>
    private static int downCount;

    private Word word;

    private void Awake()
    {
        buttonCheck.onClick.AddListener(Check);
        startPos = Vector2.zero;
        buttonCheck.enabled = false;
    }

    /// <summary>
    /// 打开棉签的遮罩
    /// </summary>
    public void SwabOpen()
    {
        if (!isReally)
            return;
        // Check disables the button before it calls this method, so the guard only stops the swab
        // opening while the bottle is still clickable.
        if (buttonCheck.enabled == true) return;
        objSwab.SetActive(false);
        // The swab appears at the pointer's x, 120 units above the bottle, which is also where the
        // drag's first delta starts.
        ui_Manager.ui_Swab.transform.position = new Vector3(Input.mousePosition.x, transform.position.y + 120f);
        ui_Manager.ui_Swab.BeginDrag(ui_Manager);
        ui_Manager.ui_Swab.gameObject.SetActive(true);
    }

    /// <summary>
    /// 点击选中
    /// </summary>
    private void Check()
    {
        // Because isClick is static, only the first pick across all bottles in a round gets
        // through.
        if (Input.touchCount > 1 || isClick) return;
        downCount = 0;
        AudioManager.Play(Global.GlobalFolder, Global.AnimalClick);
        isClick = true;
        buttonCheck.enabled = false;
        //播放词语
        AudioManager.PlayWaitOrder(TreasureManager.instance.GetClip(word.sort),false,true);
        if (!isReally){
             AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.AnimalErrorSound, false, true);
        }else{
            AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.AnimalRightSound, false, true);
            SwabOpen();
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
        // The Lerp moves the bottle part of the remaining gap each frame and stops once it is
        // within 5 units, so it never lands exactly on startPos.
        while (Vector2.Distance(buttonCheck.transform.localPosition, startPos) > 5)
        {
            buttonCheck.transform.localPosition = Vector2.Lerp(buttonCheck.transform.localPosition, startPos, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        
        downCount++;
        // NextGame fires only when exactly four lowered bottles have been counted.
        if (downCount == 4)
            ui_Manager.NextGame();
    }

    /// <summary>
    /// 升起到可点击的位置
    /// </summary>
    /// <returns></returns>
    public IEnumerator MoveUp()
    {
        // The 0.1 s wait comes before the first capture of startPos, so the resting position is
        // read after that delay. Vector2.zero means the position has not been recorded yet.
        yield return new WaitForSeconds(0.1f);
        if (startPos == Vector2.zero)
        {
            startPos = buttonCheck.transform.localPosition;
        }
        // The target is 305 units above the current position. It is worked out from where the
        // bottle is, not from startPos.
        Vector2 vec = new Vector2(buttonCheck.transform.localPosition.x, buttonCheck.transform.localPosition.y + 305);
        while (Vector2.Distance(buttonCheck.transform.localPosition, vec) > 5)
        {
            buttonCheck.transform.localPosition = Vector2.Lerp(buttonCheck.transform.localPosition, vec, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        // The bottle becomes clickable one second after it reaches the top.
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
            // Later rounds move the bottle back to the recorded start before it rises, so each
            // rise begins from the same point.
            buttonCheck.transform.localPosition = startPos;
        }
        this.ui_Manager = ui_Manager;
        this.isReally = isReally;
        isClick = false;
        textWord.text = word.word;
        downCount = 0;
        buttonCheck.enabled = false;
        objSwab.SetActive(true);
        StartCoroutine(MoveUp());
    }
}
