/*
 * Shows the treasure island map. Init reads the current myth index and the learned word count and
 * passes both to each child UI_MainTreasureIsLand. Close hides the map and hands control back to
 * UI_MainManager. The map stays visible at start only after an ending plot, which UI_MainManager
 * opens through GoToTreasure.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MainTreasure : MonoBehaviour
{
    public Button buttonClose;
    public Transform transformIslandParent;
    private UI_MainTreasureIsLand[] ui_MainTreasureIsLandArr;
    public GameObject hintObj;
    public Button buttonCloseHint;
    public int currentIndex;
    public GameObject zhedang;
    // Use this for initialization
    void Awake()
    {
        zhedang.SetActive(false);
        buttonClose.onClick.AddListener(Close);
        buttonCloseHint.onClick.AddListener(HintClose);
        // Only allocated here, with one slot per island child. The slots are filled from the
        // children each time Init runs.
        ui_MainTreasureIsLandArr = new UI_MainTreasureIsLand[transformIslandParent.childCount];
       
    }
    void Start()
    {
        // When Global.isEndPlot is set, the object stays active, because UI_MainManager opens the
        // treasure in that case.
        if (!Global.isEndPlot)
        {
            gameObject.SetActive(false);
        }
    }
    #region common
    /// <summary>
    /// 关闭
    /// </summary>
    void Close()
    {
        // Clearing Global.isOpenUI and re-enabling the main camera lets the main screen accept
        // input again.
        zhedang.SetActive(false);
        AudioManager.Play(Global.GlobalFolder, Global.Click2Sound);
        AudioManager.StopAudio(true, true);
        Global.isOpenUI = false;
        gameObject.SetActive(false);

        UI_MainManager.instance.SetViewMainCam(true);
    }

    public void a()
    {

    }

    /// <summary>
    /// 关闭提示
    /// </summary>
    void HintClose()
    {
        hintObj.SetActive(false);
    }
    public void Init()
    {
        currentIndex = DataUserShenHua.GetNowShenhuaIndex();
        int learnWordCount = ServiceWord.GetLearnWordCount();
        for (int i = 0; i < transformIslandParent.childCount; i++)
        {
            ui_MainTreasureIsLandArr[i] = transformIslandParent.GetChild(i).GetComponent<UI_MainTreasureIsLand>();
            // Each island gets this screen, its 1-based number, a flag that is true when its
            // 0-based index is at or after currentIndex, the learned word count, and the index
            // itself.
            ui_MainTreasureIsLandArr[i].Init(this, i + 1, (i >= currentIndex), learnWordCount, currentIndex);

        }
        AudioManager.PlayConflict(Global.GlobalFolder, Global.StartTreasureSound, false);
       AudioManager.PlayBGM(Global.GlobalFolder, Global.BGMTreasureSelectSound);
        // currentIndex is reset to zero after the islands are initialised, so the value read at
        // the start of Init applies only during that call.
        currentIndex = 0;
        gameObject.SetActive(true);
    }
    #endregion
}
