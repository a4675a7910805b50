/*
 * Drives one answer card in the choice step: SameInit sends it from the centre to a slot, and a
 * click marks it right or wrong. Check, HideError and BeginMerge let the manager reveal, prune and
 * gather the cards. Arrival, a correct click and the end of merging each add one to
 * UI_WordManager.instance.index.
 */
using UnityEngine;

using UnityEngine.UI;



public class UI_Word_2_Shi : MonoBehaviour

{



    /// <summary>

    /// 卡片信息

    /// </summary>

    private WordCard wordCard;

    //是否为正确答案

    private bool isReally;

    //终点位置

    private Vector2 pos;



    //卡片图片信息

    public Image image_Card;



    //遮罩

    public GameObject maskObj;



    //点击按钮

    public Button button_Click;

    //开始发射

    private bool isPush;



    //开始合并

    private bool isBeginMerge;



    //结束标志位

    private bool isEnd;



    /// <summary>
    /// Expects the picture at child 0 and the mask at child 1.
    /// </summary>
    private void Awake()

    {

        image_Card = transform.GetChild(0).GetComponent<Image>();



        maskObj = transform.GetChild(1).gameObject;



        button_Click = GetComponent<Button>();

        button_Click.onClick.AddListener(Click);

    }

    private void Start()

    {



    }

    private void Click()

    {

        // Presses with more than one touch are ignored.
        if (Input.touchCount > 1)

            return;



        AudioManager.Play(Global.GlobalFolder, Global.ClickSound);



        // A correct pick queues the success sound and then the word audio, and counts toward the
        // shared counter. A wrong pick plays the error sound over others and masks the card. In
        // both cases the button is disabled, so the card answers once until it is initialised
        // again.
        if (isReally)

        {

            button_Click.enabled = false;



            //答案正确

            AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.TwoRightSound, true, true);

            AudioManager.PlayWaitOrder(GlobalResourcesPath.GetWordAudioPath(wordCard.wordid, Global.WordCardFolder), wordCard.wordid + "C" + wordCard.id, false, true);



            UI_WordManager.instance.index++;

        }

        else

        {

            //答案错误

            AudioManager.PlayConflict(Global.GlobalFolder, Global.TwoErrorSound, false);



            maskObj.SetActive(true);



            button_Click.enabled = false;

        }

    }


    public bool Check()
    {

        if (isReally)

        {

            var parent = this.transform.parent;

            // Reparenting to the grandparent and back leaves the correct card as the last child,
            // so it draws above its siblings.
            this.transform.SetParent(this.transform.parent.parent);

            this.transform.SetParent(parent);

        }

        else

        {

            //显示遮罩并关闭点击

            maskObj.SetActive(true);



            button_Click.enabled = false;

        }



        return isReally;

    }

    /// <summary>

    /// 开始合并

    /// </summary>

    public void BeginMerge()

    {

        isBeginMerge = true;

    }

    /// <summary>

    /// 卡片错误点击后关闭

    /// </summary>

    public void HideError()

    {

        // Only the correct card stays active.
        this.gameObject.SetActive(isReally);

    }



    /// <summary>

    /// 是否从图片形成的卡片

    /// </summary>

    /// <param name="isReally"></param>

    /// <param name="sprite"></param>

    public void Init(bool isReally, Sprite sprite, Vector2 pos)

    {

        image_Card.sprite = sprite;

        SameInit(isReally, pos);

    }



    /// <summary>

    /// 是否从字词库转化的卡片

    /// </summary>

    /// <param name="isReally"></param>

    /// <param name="wordCard"></param>

    public void Init(bool isReally, WordCard wordCard, Vector2 pos)

    {

        this.wordCard = wordCard;



        // Unlike the sprite overload, this one loads the picture named wordid + "C" + id and
        // queues the word audio.
        image_Card.sprite = ResourcesManager.LoadSprite(GlobalResourcesPath.GetWordSpritetPath(wordCard.wordid, Global.WordCardFolder), wordCard.wordid + "C" + wordCard.id);



        AudioManager.PlayWaitOrder(GlobalResourcesPath.GetWordAudioPath(wordCard.wordid, Global.WordCardFolder), wordCard.wordid + "C" + wordCard.id, false, true);



        SameInit(isReally, pos);

    }



    /// <summary>

    /// 相同的数据

    /// </summary>

    /// <param name="isReally"></param>

    /// <param name="pos"></param>

    void SameInit(bool isReally, Vector2 pos)

    {

        this.isReally = isReally;

        this.pos = pos;



        transform.localPosition = Vector2.zero;

        maskObj.SetActive(false);

        // Clicking stays off until Update sees the card reach its slot.
        button_Click.enabled = false;



        isPush = true;



        isBeginMerge = false;



        isEnd = false;



        this.gameObject.SetActive(true);

    }



    private void Update()

    {

        if (isEnd)

        {

            return;

        }



        if (isBeginMerge)

        {

            // Merge returns early, so pushing is skipped while it runs; within 1 unit of local
            // zero it counts once toward the shared counter.
            transform.localPosition = Vector2.Lerp(transform.localPosition, Vector2.zero, Time.deltaTime * 6f);



            if (Vector2.Distance(transform.localPosition, Vector2.zero) < 1f)

            {

                UI_WordManager.instance.index++;

                isEnd = true;

            }



            return;

        }



        if (isPush)

        {

            // Pushing eases at 4×deltaTime per frame, slower than merging, which is about 6.7% of
            // the gap per frame at 60 fps.
            transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * 4f);



            if (Vector2.Distance(transform.position, pos) < 1f)

            {

                UI_WordManager.instance.index++;

                isPush = false;

                button_Click.enabled = true;

            }

        }



    }

}
