/*
 * Singleton lose popup shared by six mini-game controllers. Each Init overload stores its caller
 * in that caller's own field and shows the word, its pinyin and the lose sound. Close resets the
 * global UI flags, calls Done on the stored controller, clears that field, hides the popup and
 * re-enables the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GameLose : MonoBehaviour
{
    public static UI_GameLose instance;

    public Button buttonClose;
    public Text textWord;
    public Text textPinyin;

    /// <summary>
    /// Cached in Start, so Close depends on Start having run.
    /// </summary>
    private Camera camMain;

    private UI_AnimalQiongQiManager ui_Animal;
    private UI_AnimalJiGameManager ui_AnimalJi;
    private UI_ReviewStoneController ui_Stone;
    private UI_ChestCageController ui_Cage;
    private UI_AnimalHuanGameManager ui_AnimalHuan;
    private UI_AnimalChenghuangManager ui_AnimalChenghuang;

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

    private void Close()
    {
        Global.isCanRest = true;
        Global.isOpenUI = false;

        // Fields are checked in a fixed order and only the first non-null one is handled; if two
        // overloads ran before one Close, only the earlier field in this order gets Done on that
        // close.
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

        gameObject.SetActive(false);
        camMain.enabled = true;
    }

    public void Init(Word word, UI_AnimalQiongQiManager ui_Animal)
    {
        this.ui_Animal = ui_Animal;
        LoseInit(word);
    }

    public void Init(Word word, UI_AnimalJiGameManager ui_AnimalJi)
    {
        this.ui_AnimalJi = ui_AnimalJi;
        LoseInit(word);
    }

    public void Init(Word word, UI_ReviewStoneController ui_Stone)
    {
        this.ui_Stone = ui_Stone;
        LoseInit(word);
    }

    public void Init(Word word, UI_AnimalHuanGameManager ui_AnimalHuan)
    {
        this.ui_AnimalHuan = ui_AnimalHuan;
        LoseInit(word);
    }

    public void Init(Word word, UI_AnimalChenghuangManager ui_AnimalChenghuang)
    {
        this.ui_AnimalChenghuang = ui_AnimalChenghuang;
        LoseInit(word);
    }

    public void Init(Word word, UI_ChestCageController ui_Cage)
    {
        this.ui_Cage = ui_Cage;
        LoseInit(word);
    }

    /// <summary>
    /// Shared by every Init overload; the popup is activated only after its text is set.
    /// </summary>
    private void LoseInit(Word word)
    {
        textWord.text = word.word;
        textPinyin.text = word.pinyin;
        AudioManager.Play(Global.GlobalFolder, Global.LoseSound);
        gameObject.SetActive(true);
    }
}
