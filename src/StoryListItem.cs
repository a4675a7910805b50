/*
 * Drives one card in the story carousel. The card shows the story's cover, its purchase and
 * download state, and grows as it nears the carousel's center x. A tap goes to the purchase gate,
 * starts a download with a progress bar, or plays the local video. StoryManager calls Init on
 * every card, and each card's Update reports the centered slot back and, on release, gives
 * StoryManager its snap offset. The download's progress callback re-checks the network type
 * recorded at tap time and aborts when it has changed.
 */
using UnityEngine;
using UnityEngine.UI;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

public class StoryListItem : MonoBehaviour
{
    public Button buttonPlay;
    public Button downloadIcon;
    public Image uiImage;

    /// <summary>
    /// 当前网络状态
    /// </summary>
    private UserNetWorkType workType;
    /// <summary>
    /// Download progress overlay: its first child's Image fillAmount is set by sliderValue, and it
    /// is shown only while a download runs.
    /// </summary>
    public Image fillImage;
    public Image downImage;
    public Button shoppingButton;

    /// <summary>
    /// 是否需要购买
    /// </summary>
    private bool isNeedbuy;

    /// <summary>
    /// 视频ID
    /// </summary>
    private int storyID;

    /// <summary>
    /// 视频URL
    /// </summary>
    private string url;
    /// <summary>
    /// 视频名称
    /// </summary>
    private string videoName;

    /// <summary>
    /// 1.4放大倍率
    /// </summary>
    private float zoomIn2 =1.4f;

    /// <summary>
    /// Badge shown only on the card built with isShowDayUpdateUI; OpenStory also checks it to
    /// decide whether playing records the daily pick as viewed.
    /// </summary>
    public GameObject dayUpdateUI;

    /// <summary>
    /// 中点x坐标
    /// </summary>
    private float xPos;

    /// <summary>
    /// 当前索引
    /// </summary>
    private int currentIndex;

    private StoryManager ui_manager;


    private void Start()
    {
        downloadIcon.onClick.AddListener(OpenStory);
        buttonPlay.onClick.AddListener(OpenStory);
        shoppingButton.onClick.AddListener(OpenStory);
    }

    /// <summary>
    /// xPos is the carousel center in world x, and currentIndex is the card's zero-based slot,
    /// shown to the user as currentIndex+1.
    /// </summary>
    public void Init(StoryManager ui_manager, int currentIndex , VedioInfo vedioInfo, bool isShowDayUpdateUI, float xPos)
    {
        this.ui_manager = ui_manager;
        this.currentIndex = currentIndex;
        this.xPos = xPos;

        // Only slot 0, the daily pick, starts at the full 1.4 zoom; Update later rescales every
        // card by its distance anyway.
        if (isShowDayUpdateUI)
        {
            dayUpdateUI.SetActive(true);
            transform.localScale = vecBig;
        }
        else
        {
            dayUpdateUI.SetActive(false);
            transform.localScale = Vector3.one;
        }

        isNeedbuy = vedioInfo.isNeedbuy;
        storyID = vedioInfo.id;
        url = vedioInfo.url;
        videoName = vedioInfo.name;

        // Uses the same three-part test as OpenStory's purchase gate: the story needs buying,
        // Global.isShield is off, and the Word order is not bought.
        shoppingButton.gameObject.SetActive(isNeedbuy && !Global.isShield
            && !Global.dicUserOrder[UserOrderType.Word].isBuy);
        fillImage.gameObject.SetActive(false);
        downImage.gameObject.SetActive(false);

        if (vedioInfo != null)
        {
            string bgPath = GlobalResourcesPath.GetStoryViewSpritePath();
            string bgName = "PictureBook" + storyID.ToString();

            buttonPlay.GetComponent<Image>().sprite =ResourcesManager.LoadSprite(bgPath, bgName);
            
            // A missing local file shows the download icon and leaves the play button's enabled
            // state unchanged.
            if (!PathUtil.isExistsStoryByUrl(url))
            {
                downImage.gameObject.SetActive(true);
            }
            else
            {
                // A downloaded story keeps its play button disabled only where OpenStory would send
                // the tap to the purchase gate.
                buttonPlay.enabled = !(isNeedbuy && !Global.isShield
                    && !Global.dicUserOrder[UserOrderType.Word].isBuy);
            }
        }
    }

    float LeftPos = 0;
    /// <summary>
    /// Distance in world x within which a card scales; half of it is the window for counting as the
    /// centered card.
    /// </summary>
    float max = 600;
    Vector3 vecBig = new Vector3(1.4f, 1.4f, 1);

    private void Update()
    {
        LeftPos = Mathf.Abs(xPos - transform.transform.position.x);

        if (LeftPos < max)
        {
            if (LeftPos < max/2)
            {
                ui_manager.ChangeCurrentIndexText(currentIndex+1); 
            }
            // Scale drops by 0.001 per unit of distance from 1.4 and is clamped to 1..1.4, so at
            // 200 units it is 1.2 and from 400 units on it stays 1.
            transform.localScale = new Vector3(Mathf.Clamp(zoomIn2 - LeftPos * 0.001f, 1, zoomIn2), Mathf.Clamp(zoomIn2 - LeftPos * 0.001f, 1, zoomIn2), 1);
        }

        if (Input.GetMouseButtonUp(0))
        {
            if(LeftPos < max / 2)
            {
                // Signed here, unlike the absolute value above, so the parent shifts by the exact
                // distance that puts this card on the center; offsetPos must be set before
                // ChangeIndex, which reads it.
                LeftPos = xPos - transform.transform.position.x;
                ui_manager.offsetPos = new Vector2(ui_manager.itemStoryParent.localPosition.x + LeftPos, ui_manager.itemStoryParent.localPosition.y);
                ui_manager.ChangeIndex();
                ui_manager.isBegin = true;
            }
        }
    }

    public void OpenStory()
    {
        if(Input.touchCount > 1)
        {
            return;
        }

        // Ignores the tap when StoryManager recorded pointer movement since the last press, so a
        // drag does not open a story.
        if(ui_manager.isMoved)
        {
            return;
        }

        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);

      

        if (isNeedbuy && !Global.isShield
            && !Global.dicUserOrder[UserOrderType.Word].isBuy)
        {
            AudioManager.StopAudio();
            Global.pcEnum = ToParentCenterType.ToBinding;
            Global.isGotoBuy = true;
            UI_ParentCentre_Verification.instance.Show(2, true, false);
        }
        else
        {
            if (!PathUtil.isExistsStoryByUrl(url))
            {
                // Kept in workType so that CheckNetWork can detect a change while the download
                // runs.
                workType = NetWorkWindow.Instance.CheckNetWorkType();
                switch (workType)
                {
                    case UserNetWorkType.None:
                        NetWorkWindow.Instance.Show();
                        return;
                    default:
                        {
                            fillImage.gameObject.SetActive(true);
                            string localPath = PathUtil.getStoryDataPath();
                            // The saved file name is the last '/'-separated segment of the URL;
                            // for example, a/b/c is saved as c.
                            string[] takeStringUrl = url.Split(new char[] { '/' });
                            downImage.gameObject.SetActive(false);
                            StartCoroutine(DownLoadUtil.DownloadAndSave(url, localPath, takeStringUrl[takeStringUrl.Length - 1], sliderValue));
                        }
                        break;
                }
            }
            else
            {
                AudioManager.StopAudio();
                AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
                VideoManager.instance.Init(PathUtil.getStoryLocalPathByUrl(url), videoName);
                // Playing the daily card records the view through ServiceRandomInfo, unless
                // StoryManager already had it marked as viewed.
                if (dayUpdateUI.activeSelf && !ui_manager.isView)
                {
                    ServiceRandomInfo.UpdateRandomInfo((int)VideoType.Story);
                }
            }
        }
    }

    /// <summary>
    /// 进度条，设置值；
    /// </summary>
    private void sliderValue(bool isFinish, float progress)
    {
        // If the network changed, CheckNetWork has already stopped the download and reset the
        // card, so this callback updates nothing else.
        if (!CheckNetWork())
        {
            return;
        }

        fillImage.transform.GetChild(0).GetComponent<Image>().fillAmount = progress;

        if (isFinish)
        {
            fillImage.gameObject.SetActive(false);
            downImage.gameObject.SetActive(false);
            buttonPlay.enabled = buttonPlay.enabled = true;
        }
        else
        {
            // When progress reaches 1 without isFinish, the CheckZipPackage panel opens and the
            // download icon is shown again.
            if (progress == 1)
            {
                CheckZipPackage.instance.Open();
                fillImage.gameObject.SetActive(false);
                downImage.gameObject.SetActive(true);
                buttonPlay.enabled = buttonPlay.enabled = true;
            }
        }
    }

    /// <summary>
    /// 检查网络状态
    /// </summary>
    /// <returns></returns>
    private bool CheckNetWork()
    {
        // Compares against the type recorded when the download began, so switching between network
        // types aborts as well as losing the connection.
        if (workType != NetWorkWindow.Instance.CheckNetWorkType())
        {
            // Halts the download coroutine, because it was started on this component.
            StopAllCoroutines();
            NetWorkWindow.Instance.Show();
            UI_MainManager.instance.SetViewMainCam(true);

            string[] taskList = url.Split(new char[] { '/' });
            // The partly written file is looked up at the data path + /story/ + the URL's last
            // segment and removed.
            string myfullPath = PathUtil.getDataPath() + "/story/" + taskList[taskList.Length - 1].ToString();
            if (File.Exists(myfullPath))
            {
                FileInfo t = new FileInfo(myfullPath);
                t.Delete();
            }

            fillImage.gameObject.SetActive(false);
            downImage.gameObject.SetActive(true);
            buttonPlay.enabled = buttonPlay.enabled = true;

            return false;
        }

        return true;
    }
}
