/*
 * Shared win panel that a game manager opens by passing itself to one of the Init overloads. Init
 * stores that caller and shows one of three layouts: the word with its pinyin, the qiaoWin object
 * or the boxWin object. Each layout plays the win sound. When the close button is pressed, Close
 * resets the global UI flags and hands control back to the stored caller through its Done or Close
 * method. It then hides the panel and turns the main camera back on.
 */
using UnityEngine;
using UnityEngine.UI;
using Solretor.XingLin.Hatch;

public class UI_GameWin : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so callers reach the panel through UI_GameWin.instance; a later Awake on
    /// another copy replaces it.
    /// </summary>
    public static UI_GameWin instance;

    public Button buttonClose;
    public Text textWord;
    public Text textPinyin;

    public GameObject qiaoWin;
    public GameObject boxWin;

    /// <summary>
    /// Cached in Start and re-enabled in Close, because opening code such as
    /// UI_OpenWordUIController turns the main camera off before this panel appears.
    /// </summary>
    private Camera camMain;
    /// <summary>
    /// Caller references: each Init overload sets exactly one of them, and Close finishes and
    /// clears whichever it finds first.
    /// </summary>
    private UI_AnimalQiongQiManager ui_Animal;
    private UI_AnimalJiGameManager ui_AnimalJi;
    private UI_ReviewStoneController ui_Stone;
    private UI_ChestCageController ui_Cage;
    private UI_AnimalHuanGameManager ui_AnimalHuan;
    private UI_AnimalChenghuangManager ui_AnimalChenghuang;
    private UI_QiaoManager ui_QiaoManager;
    private UI_UnknownBoxManager ui_UnknowBox;

    private void Awake()
    {
        instance = this;

        buttonClose.onClick.AddListener(Close);
    }

    private void Start()
    {
        gameObject.SetActive(false);

        camMain = Camera.main;
    }

    /// <summary>
    /// Checks the callers in a fixed order (QiongQi, Ji, stone, cage, Huan, Chenghuang, Qiao,
    /// unknown box). Only the first non-null one is finished and set to null, so any others still
    /// set stay in place for a later Close.
    /// </summary>
    private void Close()
    {
        Global.isCanRest = true;
        Global.isOpenUI = false;
        if (ui_Animal != null)
        {
            ui_Animal.Done();
            ui_Animal = null;
        }
        else if (ui_AnimalJi != null)
        {
            ui_AnimalJi.Done();
            ui_AnimalJi = null;
        }
        else if (ui_Stone != null)
        {
            ui_Stone.Done();
            ui_Stone = null;
        }
        else if (ui_Cage != null)
        {
            ui_Cage.Done();
            ui_Cage = null;
        }
        else if (ui_AnimalHuan != null)
        {
            ui_AnimalHuan.Done();
            ui_AnimalHuan = null;
        }
        else if (ui_AnimalChenghuang != null)
        {
            ui_AnimalChenghuang.Done();
            ui_AnimalChenghuang = null;
        }
        else if (ui_QiaoManager != null)
        {
            ui_QiaoManager.Close();
            ui_QiaoManager = null;
        }
        else if (ui_UnknowBox != null)
        {
            ui_UnknowBox.Close(true);
            ui_UnknowBox = null;
        }

        // The panel hides and the camera comes back whether or not any caller was stored.
        gameObject.SetActive(false);
        camMain.enabled = true;
    }

    /// <summary>
    /// The word-based overloads all share WinInit; they differ only in which caller field they
    /// fill.
    /// </summary>
    public void Init(Word word, UI_AnimalQiongQiManager ui_Animal)
    {
        this.ui_Animal = ui_Animal;
        WinInit(word);
    }

    public void Init(Word word, UI_AnimalJiGameManager ui_AnimalJi)
    {
        this.ui_AnimalJi = ui_AnimalJi;
        WinInit(word);
    }

    public void Init(Word word, UI_AnimalHuanGameManager ui_AnimalHuan)
    {
        this.ui_AnimalHuan = ui_AnimalHuan;
        WinInit(word);
    }
    public void Init(Word word, UI_AnimalChenghuangManager ui_AnimalChenghuang)
    {
        this.ui_AnimalChenghuang = ui_AnimalChenghuang;
        WinInit(word);
    }

    public void Init(Word word, UI_ReviewStoneController ui_Stone)
    {
        this.ui_Stone = ui_Stone;
        WinInit(word);
    }

    public void Init(Word word, UI_ChestCageController ui_Cage)
    {
        this.ui_Cage = ui_Cage;
        WinInit(word);
    }

    /// <summary>
    /// Qiao and unknown-box wins carry no Word, so they use their own layouts instead of WinInit.
    /// </summary>
    public void Init(UI_QiaoManager ui_QiaoManager)
    {
        this.ui_QiaoManager = ui_QiaoManager;
        WinInitQiao();
    }
    public void Init(UI_UnknownBoxManager ui_UnknowBox)
    {
        this.ui_UnknowBox = ui_UnknowBox;
        WinInitBox();
    }

    /// <summary>
    /// Shows the word and pinyin texts and hides both alternative layouts before activating the
    /// panel, so a previous Qiao or box layout never shows through.
    /// </summary>
    private void WinInit(Word word)
    {
        textWord.gameObject.SetActive(true);
        textPinyin.gameObject.SetActive(true);
        qiaoWin.SetActive(false);
        boxWin.SetActive(false);

        // Displays the Word's word and pinyin fields exactly as stored.
        textWord.text = word.word;
        textPinyin.text = word.pinyin;
        AudioManager.Play(Global.GlobalFolder, Global.WinSound);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides both word texts and boxWin so that only qiaoWin is visible.
    /// </summary>
    private void WinInitQiao()
    {
        textWord.gameObject.SetActive(false);
        textPinyin.gameObject.SetActive(false);
        boxWin.SetActive(false);

        qiaoWin.SetActive(true);
        AudioManager.Play(Global.GlobalFolder, Global.WinSound);
        gameObject.SetActive(true);
    }
    private void WinInitBox()
    {
        ///打开未知宝箱后  获得物品展示
        textWord.gameObject.SetActive(false);
        textPinyin.gameObject.SetActive(false);
        qiaoWin.SetActive(false);

        boxWin.SetActive(true);
        AudioManager.Play(Global.GlobalFolder, Global.WinSound);
        gameObject.SetActive(true);
    }
}
