/*
 * Drives the whole card sequence for one word as a step machine on the public index. Update runs
 * One, Two and Three in that order, so a step set by an earlier method can be handled by a later
 * one in the same frame. Init or InitMap loads the word, deals four cards, prepares the writing
 * and song panels, and sets index to -2, or to 2 in AR. An index value that no branch handles
 * pauses the sequence until index is changed from outside this class, as UI_WordCardWrite does
 * after the last stroke.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_WordManager : MonoBehaviour {

    public Word word;
    private WordCard[] wordCards;
    //拖动开卡的卡
    private Transform transformReallyCard;

    public Button button_Close;
    public Button button_Word;
    public Button button_JGWord;
    public Text text_Word;
    public Text text_WordEffect;
    //特效文字起始位置
    private Vector2 wordEffectStartPos;
    public Text text_Pinyin;
    public Text text_PinyinEffect;
    public Image text_JGWord;

    public Image image_JGBackground;

    public Image image_BG;
    public Sprite spriteBGAR;
    private Sprite spriteBGDefault;

    public Image imageWriteBG;

    //播放铺牌 翻牌的transform
    public Transform[] rebackTransformArrs;
    public Transform imageEffect;

    public UI_Word_1_Ren[] ui_word_1_RenArrs;
    public UI_Word_3_Xie ui_word_3_xie;
    public UI_Word_4_Chang ui_word_4_chang;
    public int index = 0;
    /// <summary>
    /// Set in Awake, so it refers to the last manager to wake. UI_WordCardWrite reads word and
    /// index through it.
    /// </summary>
    public static UI_WordManager instance;
    //动效变化参数
    private float _time_1_WordEffectTime = 0.8f;
    private float _time_1_WaitWordEffectTime = 3f;
    private float _time_1_WaitTime = 0.2f;
    private float _time_1_WaitCloseTime =3f;
    private float _time_1_WaitMergeTime = 0.1f;
    private float speed = 80f;
    /// <summary>
    /// Target scale for the effect text as it shrinks toward the word button in step 0.
    /// </summary>
    private Vector2 small = new Vector2(0.4f,0.4f);
    public Quaternion quaternionBack;
    public Quaternion quaternionDefault;
    private UI_OpenWordUIController ui_Open;
    public UI_BookShelfWord uiBook;
    public WordItem wordItem;
    private Canvas canvas;
    public float _time = 0f;
    public float _time2 = 0f;
    
    /// <summary>
    /// Computed in step -2 as the word button's position lowered by Screen.height / 36 in integer
    /// division, so a 1080-pixel screen gives 30 pixels.
    /// </summary>
    private Vector2 TopPos;

    /// <summary>
    /// Ensures the word audio plays only once during the flashing in step -1.
    /// </summary>
    private bool isRed = false;
    //是否是AR模式
    [HideInInspector]
    public bool isAR;
    //保存AR右下角动画的管理器
    [HideInInspector]
    public ARAnimaManager arManager;

    void Awake()
    {
        Application.targetFrameRate = Global.Fps;
        button_Close.onClick.AddListener(Close);
        button_Word.onClick.AddListener(ReadWord);
        button_JGWord.onClick.AddListener(ReadJGWord);
        // Kept so that Init and InitMap can turn the flip effect back after step 1 has rotated it
        // to quaternionBack.
        quaternionDefault = imageEffect.transform.rotation;

        ui_Open = FindObjectOfType<UI_OpenWordUIController>();
        instance = this;
        // Captured in Awake, before Start hides the object, so each Init can put the effect text
        // back at its laid-out position.
        wordEffectStartPos = text_WordEffect.transform.position;
        spriteBGDefault = image_BG.sprite;
    }

    void Start()
    {
        // Start runs only once per object, so later Init calls that reactivate the panel are not
        // hidden again.
        gameObject.SetActive(false);
    }

    void Update()
    {
        // Because of this order, when Two moves index from 26 to 40, Three starts the writing
        // panel in that same frame.
        One();
        Two();
        Three();
    }

    private void One()
    {
        // Step -2 lasts one frame. It shows both effect texts in black, fixes the target position
        // and moves to the flashing step.
        if (index == -2)
        {
            text_WordEffect.gameObject.SetActive(true);
            text_PinyinEffect.gameObject.SetActive(true);
            text_WordEffect.color = Color.black;
            text_PinyinEffect.color = Color.black;

            TopPos = new Vector2(button_Word.transform.position.x, button_Word.transform.position.y - Screen.height / 36);

            isRed = false;
            index++;
        }
        else if (index == -1)
        {
            // _time2 paces colour changes every 0.8 s, and _time ends the step after 3 s. At 0.8 s
            // the texts turn red and the word audio plays; at 1.6 s they go back to black. At 2.4
            // s isRed is already set, so they stay black, and after 3 s index moves to 0.
            _time += Time.deltaTime;
            _time2 += Time.deltaTime;
            //设置文字颜色 红黑黑
            if (_time2 > _time_1_WordEffectTime)
            {
                _time2 = 0;
                if (text_WordEffect.color == Color.red)
                {
                    text_WordEffect.color = Color.black;
                    text_PinyinEffect.color = Color.black;
                }
                else
                {
                    if (isRed)
                    {
                        // This return also skips the 3-second check, but only for this frame,
                        // because _time2 has already been reset.
                        return;
                    }
                    isRed = true;
                    AudioManager.Play(GlobalResourcesPath.GetWordAudioPath(word.id,Global.WordFolder),word.id.ToString());
                    text_WordEffect.color = Color.red;
                    text_PinyinEffect.color = Color.red;
                }
            }
            if (_time > _time_1_WaitWordEffectTime)
            {
                _time = 0;
                text_WordEffect.color = Color.black;
                text_PinyinEffect.color = Color.black;
                index++;
            }
        }
        else if (index == 0) //文字移动缩小
        {
            // A lerp by 5 × deltaTime closes a fixed share of the remaining gap each frame, so the
            // text eases in. The step ends once the text is within one unit of TopPos.
            text_WordEffect.transform.position = Vector2.Lerp(text_WordEffect.transform.position, TopPos, 5 * Time.deltaTime);
            text_WordEffect.transform.localScale = Vector2.Lerp(text_WordEffect.transform.localScale, small, 5 * Time.deltaTime);
            if (Vector2.Distance(text_WordEffect.transform.position, TopPos) < 1)
            {
                button_Word.gameObject.SetActive(true);
                button_JGWord.gameObject.SetActive(true);
                text_WordEffect.gameObject.SetActive(false);
                text_PinyinEffect.gameObject.SetActive(false);
                index++;
                imageEffect.gameObject.SetActive(true);
                AudioManager.Play(Global.GlobalFolder,Global.RotationCardSound);
            }
        }
        else if (index == 1) //翻牌动效
        {

            // Eases toward quaternionBack, but the step ends only when the quaternion's y
            // component drops below -0.999, so quaternionBack needs a y below that. It then snaps
            // to the exact target.
            imageEffect.transform.rotation = Quaternion.Lerp(imageEffect.rotation, quaternionBack, Time.deltaTime * 3);
            if (imageEffect.rotation.y < -0.999f)
            {
                imageEffect.transform.rotation = quaternionBack;
                index++;
            }
        }
        else if (index == 2) //等待0.2秒
        {

            _time += Time.deltaTime;
            if (_time > _time_1_WaitTime)
            {
                _time = 0;
                index++;
                AudioManager.Play(Global.GlobalFolder, Global.PushCardSound);
            }
        }
        else if (index == 3) //铺牌开卡
        {
            // Each of the four slots is reset to full scale and sent toward the matching entry in
            // rebackTransformArrs, so both arrays need at least four entries.
            for (int i = 0; i < 4; i++)
            {
                ui_word_1_RenArrs[i].transform.localScale = Vector3.one;
                ui_word_1_RenArrs[i].BeginPush(rebackTransformArrs[i].position);
            }
            imageEffect.gameObject.SetActive(false);
            // Steps 4 to 7 are not handled here, so the sequence waits until index reaches 8 from
            // elsewhere.
            index++;
        }
        else if (index == 8) //一张卡切换图片
        {
            // Step 8 plays a sound for one frame and moves to 9, another value no branch here
            // handles.
            AudioManager.Play(Global.GlobalFolder,Global.OneSound);
            index++;
        }
        else if (index == 13) //延迟3秒
        {
            _time += Time.deltaTime;
            if (_time > _time_1_WaitCloseTime)
            {
                _time = 0;
                index++;
            }
        }
        else if (index == 14) //卡片对象收合
        {
            AudioManager.Play(Global.GlobalFolder, Global.RotationCardSound);
            for (int i = 0; i < 4; i++)
            {
                ui_word_1_RenArrs[i].BeginClose();
            }
            // Jumps straight to 19, skipping 15 to 18.
            index = 19;
        }
        else if (index == 19) //延迟0.1秒
        {
            _time += Time.deltaTime;
            if (_time > _time_1_WaitMergeTime)
            {
                _time = 0;
                index++;
            }
        }
        else if (index == 20) //一张卡片融合  从左上角卡飞向1号位置消失 缩放为0
        {
            AudioManager.Play(Global.GlobalFolder, Global.PushCardSound);
            for (int i = 0; i < 4; i++)
            {
                ui_word_1_RenArrs[i].BeginMerge();
            }

            index++;
            if (index == 25)
            {
                for (int i = 0; i < ui_word_1_RenArrs.Length; i++)
                {
                    ui_word_1_RenArrs[i].gameObject.SetActive(false);
                }
                transformReallyCard = ui_word_1_RenArrs[0].transform;
                ui_word_1_RenArrs[0].gameObject.SetActive(true);
            }
        
        }
    }

    private void Two()
    {
        if (index == 25)
        {

            // When no card has been picked yet, all slots are hidden and only the first is kept as
            // the card that spins.
            if (transformReallyCard == null)
            {
                for (int i = 0; i < ui_word_1_RenArrs.Length; i++)
                {
                    ui_word_1_RenArrs[i].gameObject.SetActive(false);
                }
                transformReallyCard = ui_word_1_RenArrs[0].transform;
                ui_word_1_RenArrs[0].gameObject.SetActive(true);
            }
            // The spin slows by 5 degrees per second each frame, so from 80 it reaches 0 after 16
            // frames. Speed is then reused as the lerp rate 1.2 for step 26.
            transformReallyCard.Rotate(Vector3.back, speed * Time.deltaTime);
            speed -= 5;
            if (speed < 5)
            {
                index++;
                speed = 1.2f;
            }

        }
        if (index == 26)
        {
            // Turns 15 degrees per frame while the scale eases toward zero at a rate that grows by
            // 0.1 each frame. Once the scale is within 0.1 of zero, it hides the card, clears it
            // and jumps to 40.
            transformReallyCard.Rotate(Vector3.forward, 15);
            transformReallyCard.localScale = Vector3.Lerp(transformReallyCard.localScale, Vector3.zero, speed * Time.deltaTime);
            speed += 0.1f;
            if (Vector3.Distance(transformReallyCard.localScale, Vector3.zero) < 0.1f)
            {
                index = 40;
                AudioManager.Play(Global.GlobalFolder, Global.ThreeSound);
                transformReallyCard.gameObject.SetActive(false);
                transformReallyCard = null;
                button_JGWord.gameObject.SetActive(false);
                button_Word.gameObject.SetActive(false);
            }
        }

    }

    private void Three()
    {
        if (index == 40)
        {
            // Step 40 starts the writing panel at zero scale. Step 41 grows it with a fast lerp
            // and snaps it to one before WriteStart.
            ui_word_3_xie.transform.localScale = Vector2.zero;
            ui_word_3_xie.gameObject.SetActive(true);
            index++;
        }
        else if (index == 41)
        {
            ui_word_3_xie.transform.localScale =Vector2.Lerp(ui_word_3_xie.transform.localScale, Vector2.one, 12 * Time.deltaTime);
            if (Vector2.Distance(ui_word_3_xie.transform.localScale, Vector2.one) < 0.05f)
            {
                ui_word_3_xie.transform.localScale = Vector2.one;
                ui_word_3_xie.WriteStart();
                if (isAR)
                {
                    imageWriteBG.gameObject.SetActive(true);
                }
                // Moves to 42, where nothing here acts; the final stroke in UI_WordCardWrite
                // raises index to 43.
                index++;
            }
        }
        else if (index == 43)
        {
            // Step 43 hides the writing panel and its AR backdrop, starts the song panel, and
            // leaves index at 44, which no branch handles.
            ui_word_3_xie.gameObject.SetActive(false);
            imageWriteBG.gameObject.SetActive(false);
            AudioManager.Play(Global.GlobalFolder,Global.WriteChanageSound);
            ui_word_4_chang.StartSong();
            index++;
        }
    }

    /// <summary>
    /// 初始化卡片界面
    /// </summary>
    public void Init(Word word, WordCard[] cards, WordSong song , UI_BookShelfWord uiBook,bool  isAR=false)
    {
        this.word = word;
        wordCards = cards;
        this.uiBook = uiBook;
        wordItem = null;
        this.isAR = isAR;
        // The close button appears only when the panel is opened from the bookshelf. InitMap makes
        // the same choice using wordItem.
        button_Close.gameObject.SetActive(uiBook!=null);

        index = -2;

        if (canvas==null)
        {
            canvas = GetComponentInParent<Canvas>();
        }
        // AR starts at step 2, skipping the text effect and the card flip, and it makes the
        // background transparent.
        if (isAR)
        {
            if (arManager == null)
            {
                arManager = FindObjectOfType<ARAnimaManager>();
            }
            index = 2;
            image_BG.sprite = spriteBGAR;
            image_BG.color = Color.clear;
        }
        else
        {
            image_BG.sprite = spriteBGDefault;
            image_BG.color = Color.white;
        }
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        text_Word.text = text_WordEffect.text= word.word;
        text_Pinyin.text  = text_PinyinEffect.text = word.pinyin;
        string path = GlobalResourcesPath.GetWordSpritetPath(word.id, Global.WordJiaguwenFolder);
        text_JGWord.sprite = ResourcesManager.LoadSprite(path, word.id.ToString()+"jg");

        imageWriteBG.gameObject.SetActive(false);
        button_JGWord.gameObject.SetActive(false);
        button_Word.gameObject.SetActive(false);
        text_WordEffect.gameObject.SetActive(false);
        text_PinyinEffect.gameObject.SetActive(false);
        text_WordEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        text_WordEffect.transform.position = wordEffectStartPos;
        text_PinyinEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        imageEffect.gameObject.SetActive(false);
        // A card from a previous run may still be rotated and shrunk by steps 25 and 26, so it is
        // restored before reuse.
        if (transformReallyCard != null)
        {
            transformReallyCard.rotation = Quaternion.identity;
            transformReallyCard.localScale = Vector3.one;
        }

        // Each of the four slots takes the card at the position the list gives, so cards must be
        // long enough for every value Global.GetRandomList(4) returns.
        List<int> randomList = Global.GetRandomList(4);
        for (int i = 0; i < 4; i++)
        {
            ui_word_1_RenArrs[i].Init(cards[randomList[i]]);
        }

        ui_word_3_xie.Init();

        if (ui_word_4_chang == null)
        {
            ui_word_4_chang = FindObjectOfType<UI_Word_4_Chang>();
        }
        // The song panel gets a flag that is true when opened from the bookshelf or in AR.
        ui_word_4_chang.Init(song, uiBook != null || isAR, canvas);
        imageEffect.transform.rotation = quaternionDefault;

        _time = 0;
        _time2 = 0;
        // Restores the starting spin rate, because steps 25 and 26 change speed.
        speed = 80f;

        gameObject.SetActive(true);
        AudioManager.Play(Global.GlobalFolder, Global.RotationCardSound);
    }
    /// <summary>
    /// Same as Init, but opened from a map item, and the close button depends on wordItem instead
    /// of uiBook (each Init clears the other source).
    /// </summary>
    public void InitMap(Word word, WordCard[] cards, WordSong song, WordItem wordItem, bool isAR = false)
    {
        this.word = word;
        wordCards = cards;
        this.wordItem = wordItem;
        uiBook = null;
        this.isAR = isAR;
        button_Close.gameObject.SetActive(wordItem != null);

        index = -2;

        if (canvas == null)
        {
            canvas = GetComponentInParent<Canvas>();
        }
        if (isAR)
        {
            if (arManager == null)
            {
                arManager = FindObjectOfType<ARAnimaManager>();
            }
            index = 2;
            image_BG.sprite = spriteBGAR;
            image_BG.color = Color.clear;
        }
        else
        {
            image_BG.sprite = spriteBGDefault;
            image_BG.color = Color.white;
        }
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        text_Word.text = text_WordEffect.text = word.word;
        text_Pinyin.text = text_PinyinEffect.text = word.pinyin;
        string path = GlobalResourcesPath.GetWordSpritetPath(word.id, Global.WordJiaguwenFolder);
        text_JGWord.sprite = ResourcesManager.LoadSprite(path, word.id.ToString() + "jg");

        imageWriteBG.gameObject.SetActive(false);
        button_JGWord.gameObject.SetActive(false);
        button_Word.gameObject.SetActive(false);
        text_WordEffect.gameObject.SetActive(false);
        text_PinyinEffect.gameObject.SetActive(false);
        text_WordEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        text_WordEffect.transform.position = wordEffectStartPos;
        text_PinyinEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        imageEffect.gameObject.SetActive(false);
        if (transformReallyCard != null)
        {
            transformReallyCard.rotation = Quaternion.identity;
            transformReallyCard.localScale = Vector3.one;
        }

        List<int> randomList = Global.GetRandomList(4);
        for (int i = 0; i < 4; i++)
        {
            ui_word_1_RenArrs[i].Init(cards[randomList[i]]);
        }

        ui_word_3_xie.Init();

        if (ui_word_4_chang == null)
        {
            ui_word_4_chang = FindObjectOfType<UI_Word_4_Chang>();
        }
        // Same flag as in Init, with wordItem in place of uiBook.
        ui_word_4_chang.Init(song, wordItem != null || isAR, canvas);
        imageEffect.transform.rotation = quaternionDefault;

        _time = 0;
        _time2 = 0;
        speed = 80f;

        gameObject.SetActive(true);
        AudioManager.Play(Global.GlobalFolder, Global.RotationCardSound);
    }

    public void CloseWordUI()
    {
        // Closes through UI_OpenWordUIController before hiding. Unlike Close, it neither closes
        // the song panel nor clears Global.isOpenFuxiUI.
        ui_Open.Close();
        gameObject.SetActive(false);
    }

    private void ReadWord()
    {
        AudioManager.PlayConflict(GlobalResourcesPath.GetWordAudioPath(word.id,Global.WordFolder), word.id.ToString(),false);
    }
    private void ReadJGWord()
    {
        // Two PlayWaitOrder calls in sequence: the shared sound first, then the word's own
        // recording.
        AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.JiaguSound, true, true);
        AudioManager.PlayWaitOrder(GlobalResourcesPath.GetWordAudioPath(word.id, Global.WordFolder), word.id.ToString(), false, true);
    }
    private void Close()
    {
        // ui_word_4_chang can still be null if no Init has run, because Init is where it is looked
        // up.
        if (ui_word_4_chang != null)
        {
            ui_word_4_chang.Close();
        }
        AudioManager.Play(Global.GlobalFolder, Global.ClickSound);
        Global.isOpenFuxiUI = false;
        gameObject.SetActive(false);
    }
}
