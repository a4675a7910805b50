/*
 * Drives one word card in the recognition step: the card flies from the centre to a slot, flips
 * face up on its first click, voices the word and later slides back to the centre. The card
 * reports progress by incrementing UI_WordManager.instance.index when it arrives, when it is first
 * clicked and when it finishes merging. Clicks are ignored until that shared counter reaches 9.
 * Init must run before BeginPush, and BeginMerge ends the card's movement.
 */
using UnityEngine;

using UnityEngine.UI;



public class UI_Word_1_Ren : MonoBehaviour

{

    /// <summary>

    /// 卡片的点击属性

    /// </summary>

    private Button button_Card;

    //卡片数据

    private WordCard wordCard;

    //卡片生成的终止位置

    private Vector2 pos;

    //生成

    private bool isPush;

    //第一次点击

    private bool isFirstClick;

    //卡片翻转到正面

    private bool isFace;



    public bool isBeginClose;



    //开始归位

    private bool isBeginMerge;



    //完结 

    private bool isEnd;

    //限制首个卡牌点击

    static bool isFristRotationing;



    //首次播放声音

    bool isFirstEnd;

    /// <summary>

    /// 卡片文字信息

    /// </summary>

    public UI_WordPinyin[] ui_WordPinyinArrs;

    /// <summary>

    /// 卡片背景

    /// </summary>

    public Image image_CardBG;

    /// <summary>

    /// 卡片图片信息

    /// </summary>

    public Image image_Card;

    /// <summary>

    /// 卡片正常状态

    /// </summary>

    Sprite sprite_Face;



    //卡片反面显示

    Sprite sprite_Default;

    //卡片的初始状态

    Quaternion bgDefaultRotation;



    /// <summary>
    /// The background is child 0 and the picture is its child 0. The face sprite comes from the
    /// card's own Image and the back sprite from the background, so the prefab must be laid out
    /// that way.
    /// </summary>
    private void Awake()

    {
        image_CardBG = transform.GetChild(0).GetComponent<Image>();

        image_Card = transform.GetChild(0).GetChild(0).GetComponent<Image>();



        button_Card = GetComponent<Button>();

        button_Card.enabled = false;

        button_Card.onClick.AddListener(CardClick);



        bgDefaultRotation = image_CardBG.transform.rotation;

        sprite_Default = image_CardBG.sprite;

        sprite_Face = GetComponent<Image>().sprite;



        //卡片文字

        Transform gridTrans = transform.GetComponentInChildren<GridLayoutGroup>().transform;

        ui_WordPinyinArrs = new UI_WordPinyin[gridTrans.childCount];

        for (int i = 0; i < gridTrans.childCount; i++)

        {

            ui_WordPinyinArrs[i] = gridTrans.GetChild(i).GetComponent<UI_WordPinyin>();

        }

    }



    private void CardClick()

    {

        // Clicks do nothing while the shared counter is below 9.
        if (UI_WordManager.instance.index < 9)

        {

            return;

        }



        UI_WordManager.instance._time = 0;



        // Presses with more than one touch are ignored, after the manager's _time has already been
        // reset.
        if (Input.touchCount > 1)

            return;



        // The first click counts once toward the shared counter and starts the flip. The button
        // stays off until Update swaps in the face sprite, and later clicks replay the card's
        // audio.
        if (isFirstClick == false)

        {

            UI_WordManager.instance.index++;



            AudioManager.Play(Global.GlobalFolder, Global.RotationCardSound);



            isFirstClick = true;



            button_Card.enabled = false;

        }

        else

        {

            AudioManager.Play(Global.GlobalFolder, Global.ClickSound);

            AudioManager.PlayConflict(GlobalResourcesPath.GetWordAudioPath(wordCard.wordid, Global.WordCardFolder), wordCard.wordid + "C" + wordCard.id, false);

        }

    }



    /// <summary>

    /// 数据初始化

    /// </summary>

    /// <param name="wordCard"></param>

    public void Init(WordCard wordCard)

    {

        this.wordCard = wordCard;



        // A non-empty useoldimage names the sprite directly; otherwise the name is wordid + "C" +
        // id, so wordid 12 and id 3 give "12C3".
        image_Card.sprite = ResourcesManager.LoadSprite(GlobalResourcesPath.GetWordSpritetPath(wordCard.wordid, Global.WordCardFolder), wordCard.useoldimage.Length > 0 ? wordCard.useoldimage : wordCard.wordid + "C" + wordCard.id);

        image_Card.gameObject.SetActive(false);



        //字词卡片的文字信息

        bool isHide = false;

        // Each slot shows one character of content. Only the first character equal to the
        // manager's current word turns red with its pinyin shown; the rest are black with pinyin
        // hidden, and slots past the content length are hidden.
        for (int i = 0; i < ui_WordPinyinArrs.Length; i++)

        {

            if (i < wordCard.content.Length)

            {

                var word = wordCard.content.Substring(i, 1);

                ui_WordPinyinArrs[i].text_Word.text = word;



                //存在高亮的文字

                if (!isHide && word.Equals(UI_WordManager.instance.word.word))

                {

                    ui_WordPinyinArrs[i].text_Pinyin.text = wordCard.pinyin;



                    ui_WordPinyinArrs[i].text_Pinyin.color = Color.red;

                    ui_WordPinyinArrs[i].text_Word.color = Color.red;



                    ui_WordPinyinArrs[i].text_Pinyin.gameObject.SetActive(true);

                    isHide = true;

                }

                else

                {

                    ui_WordPinyinArrs[i].text_Pinyin.color = Color.black;

                    ui_WordPinyinArrs[i].text_Word.color = Color.black;

                    ui_WordPinyinArrs[i].text_Pinyin.gameObject.SetActive(false);

                }



                ui_WordPinyinArrs[i].gameObject.SetActive(true);



            }

            else

            {

                ui_WordPinyinArrs[i].gameObject.SetActive(false);

            }



        }

        // The text row stays hidden until the card turns face up.
        ui_WordPinyinArrs[0].transform.parent.gameObject.SetActive(false);



        this.transform.localPosition = Vector3.zero;
        isPush = false;

        isFirstClick = false;

        isFace = false;

        isBeginClose = false;

        isBeginMerge = false;

        isEnd = false;



        // Resets the back-face look and every state flag, then deactivates the card until
        // BeginPush shows it.
        image_CardBG.sprite = sprite_Default;

        image_CardBG.transform.rotation = bgDefaultRotation;

        button_Card.enabled = true;



        isFristRotationing = false;

        isFirstEnd = false;



        this.gameObject.SetActive(false);
    }



    /// <summary>

    /// 开始发射

    /// </summary>

    public void BeginPush(Vector2 pos)

    {

        this.pos = pos;

        isPush = true;

        this.gameObject.SetActive(true);

    }

    /// <summary>

    /// 关闭卡片点击

    /// </summary>

    public void BeginClose()

    {

        button_Card.enabled = false;

    }



    /// <summary>

    /// 开始归位

    /// </summary>

    public void BeginMerge()

    {

        isBeginMerge = true;

    }

    public void Update()

    {

        if (isEnd)

        {

            return;

        }



        if (isBeginMerge)

        {

            // Merge pulls the card toward local zero by a 6×deltaTime share of the remaining gap
            // each frame, about 10% at 60 fps, and counts once toward the shared counter when it
            // is within 1 unit.
            transform.localPosition = Vector2.Lerp(transform.localPosition, Vector2.zero, Time.deltaTime * 6f);

            if (Vector2.Distance(transform.localPosition, Vector2.zero) < 1f)

            {

                UI_WordManager.instance.index++;

                isEnd = true;

            }

        }



        if (isFace)

        {

            // Once face up, the card waits for the conflict audio to stop and then clears the
            // static flag shared by all cards. The early return skips push and flip handling.
            if (!isFirstEnd && !AudioManager.PlayConflictPlayStatus())

            {

                isFirstEnd = true;

                isFristRotationing = false;

            }



            return;

        }



        if (isPush)

        {

            // Moves in world space toward pos. On arriving within 1 unit it counts once toward the
            // shared counter and enables clicking.
            transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * 6f);



            if (Vector2.Distance(transform.position, pos) < 1f)

            {

                UI_WordManager.instance.index++;

                isPush = false;

                button_Card.enabled = true;

            }

        }



        if (isFirstClick)

        {

            // The background eases toward identity at 2.5×deltaTime per frame, and the
            // quaternion's raw y component is used as the progress measure.
            image_CardBG.transform.rotation = Quaternion.Lerp(image_CardBG.transform.rotation, Quaternion.identity, Time.deltaTime * 2.5f);



            // The sprite test makes the swap, the voice, the picture and the text happen once,
            // when y passes -0.7.
            if (image_CardBG.transform.rotation.y > -0.7f && image_CardBG.sprite != sprite_Face)

            {

                image_CardBG.sprite = sprite_Face;



                //卡片发音

                AudioManager.PlayConflict(GlobalResourcesPath.GetWordAudioPath(wordCard.wordid, Global.WordCardFolder), wordCard.wordid + "C" + wordCard.id, false);



                image_Card.gameObject.SetActive(true);

                button_Card.enabled = true;



                ui_WordPinyinArrs[0].transform.parent.gameObject.SetActive(true);

            }



            // Past -0.1 the rotation snaps to identity, and isFace stops any further flipping.
            if (image_CardBG.transform.rotation.y > -0.1f)

            {

                image_CardBG.transform.rotation = Quaternion.identity;

                isFace = true;

            }

        }



    }



}
