/*
 * Drives one card in a horizontally scrolling carousel of idiom videos. Init receives the card's
 * video data and its screen-centre x position, and sets the thumbnail, purchase badge and download
 * marker. Update scales the card by its distance from that centre, and on release asks CYGSManager
 * to snap the carousel onto it. A tap in OpenStory goes to one of three places: the purchase gate,
 * a download started as a coroutine with sliderValue as its progress callback, or playback of the
 * saved file. workType is recorded when a download starts, and CheckNetWork compares against it
 * while progress arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class CYGSListItem : MonoBehaviour
{
    public Button buttonPlay;
    public Button downloadIcon;
    public Image uiImage;
    private UserNetWorkType workType;
    public Image fillImage;
    public Image downImage;
    public Button shoppingButton; 
    private bool isNeedbuy;
    private int cygsID;
    private string url;
    private string videoName;
    public GameObject dayUpdateUI;
    private float bigRate = 1.4f;
    private float xPos;
    /// <summary>
    /// Holds the same 1.4 factor as bigRate, used as the enlarged scale of the day-update card.
    /// </summary>
    private Vector3 vecBig = new Vector3(1.4f, 1.4f, 1f);
    private int currentIndex;
    private CYGSManager ui_manager;

    void Start()
    {
        //AddListener
        downloadIcon.onClick.AddListener(OpenStory);
        buttonPlay.onClick.AddListener(OpenStory);
        shoppingButton.onClick.AddListener(OpenStory);
    }


    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(CYGSManager ui_manager, int currentIndex, VedioInfo vedioInfo, bool isShowDayUpdateUI, float xPos)
    {
        this.ui_manager = ui_manager;
        this.currentIndex = currentIndex;
        // xPos is the world x at which this card counts as centred; Update measures every distance
        // from it.
        this.xPos = xPos;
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
        cygsID = vedioInfo.id;
        url = vedioInfo.url;
        videoName = vedioInfo.name;
        // The badge shows only when all three hold: the video needs buying, Global.isShield is
        // off, and the Word order is not bought. OpenStory gates taps with the same test.
        shoppingButton.gameObject.SetActive(isNeedbuy&&!Global.isShield&&!Global.dicUserOrder[UserOrderType.Word].isBuy);
        fillImage.gameObject.SetActive(false);
        downImage.gameObject.SetActive(false);
        
        if (vedioInfo != null)
        {
            string Spritepath = GlobalResourcesPath.GetCygsViewSpritePath();
            string idiomID = "idiom" + cygsID.ToString();
            buttonPlay.GetComponent<Image>().sprite = ResourcesManager.LoadSprite(Spritepath, idiomID);
            // A video missing from local storage shows the download marker. The play button keeps
            // its default enabled state here, so a tap can still reach OpenStory and start the
            // download.
            if (!PathUtil.isExistsCygsByUrl(url))
            {
                downImage.gameObject.SetActive(true);
            }
            else
            {
                // A downloaded video keeps its play button disabled only where OpenStory would send
                // the tap to the purchase gate.
                buttonPlay.enabled = !(isNeedbuy && !Global.isShield
                    && !Global.dicUserOrder[UserOrderType.Word].isBuy);
            }
        }

    }

    private void Update()
    {
        // The distance is read every frame, so cards grow and shrink continuously while the
        // carousel moves.
        float abs = Mathf.Abs(xPos - transform.position.x);
        if (abs < 600)
        {
            if (abs < 300)
            {
                // The manager is given a 1-based number, so index 0 is shown as 1.
                ui_manager.ChangeCurrentIndexText(currentIndex + 1);
               
                
            }
            // The scale drops by 0.001 per unit of distance and is clamped to [1, 1.4]. For
            // example, abs 200 gives 1.2, and any abs of 400 or more gives 1. Cards farther than
            // 600 are left at whatever scale they last had.
            transform.localScale = new Vector3(Mathf.Clamp(bigRate - abs * 0.001f, 1, bigRate), Mathf.Clamp(bigRate - abs * 0.001f, 1, bigRate), 1);

        }
        if (Input.GetMouseButtonUp(0))
        {
            if (abs < 300)
            {
                // The signed offset is reused here so the direction is known. Adding it to the
                // parent's x moves the parent far enough to bring this card onto xPos. For
                // example, xPos 0 and card x 120 give offsetPos x = parent x − 120.
                abs = xPos - transform.position.x;
                ui_manager.offsetPos = new Vector2(ui_manager.itemStoryParent.localPosition.x + abs, ui_manager.itemStoryParent.localPosition.y);
                ui_manager.ChangeIndex();
                ui_manager.isBegin = true;
            }
        }

    }

    public void OpenStory()
    {
        // Multi-touch and taps that end a drag (ui_manager.isMoved) are ignored, so swiping the
        // carousel does not open a video.
        if (Input.touchCount > 1)
            return;
        if(ui_manager.isMoved)
        {
            return;
        }
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        //判断是否需要购买 
        if (isNeedbuy == true && !Global.isShield && !Global.dicUserOrder[UserOrderType.Word].isBuy)
        {
            AudioManager.StopAudio(true, false, false, true);
            Global.pcEnum = ToParentCenterType.ToBinding;
            Global.isGotoBuy = true;
            UI_ParentCentre_Verification.instance.Show(2, true, false);
        }
        else
        {
            //判断是不是已经下载
            if (!PathUtil.isExistsCygsByUrl(url))
            {
                //填充图片
                workType = NetWorkWindow.Instance.CheckNetWorkType();
                if (workType == UserNetWorkType.None)
                {
                    NetWorkWindow.Instance.Show();
                    return;
                }
                fillImage.gameObject.SetActive(true);
                //获得保存文件夹路径
                string path = PathUtil.getCygsDataPath();
                // The saved file name is the last '/' segment of the URL, so "a/b/c.mp4" is saved
                // as "c.mp4". CheckNetWork builds the same name when it deletes a partial file.
                string[] splitArr = url.Split('/');
                downImage.gameObject.SetActive(false);
                StartCoroutine(DownLoadUtil.DownloadAndSave(url, path, splitArr[splitArr.Length - 1], sliderValue));
            }
            else
            {
                AudioManager.StopAudio(true, false, false, true);
                AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
                //打开视频
                VideoManager.instance.Init(PathUtil.getCygsLocalPathByUrl(url), videoName);
                // The random-info update runs only for the day-update card, and only when the
                // manager is not in view mode.
                if (dayUpdateUI.activeSelf && !ui_manager.isView)
                {
                    ServiceRandomInfo.UpdateRandomInfo(Del_Random_Type.VideoChengYu);
                }
            }
        }
    }

    //UpdateFillAmount
    private void sliderValue(bool isFinish, float progress)
    {
        // A changed network aborts the download before any progress is drawn.
        if (CheckNetWork() == false)
        {
            return;
        }
        // The progress bar is the first child of fillImage, filled by the 0–1 progress value.
        fillImage.transform.GetChild(0).GetComponent<Image>().fillAmount = progress;
        if (isFinish)
        {
            fillImage.gameObject.SetActive(false);
            downImage.gameObject.SetActive(false);
            buttonPlay.enabled = true;
            
        }
        else if (progress == 1)
        {
            CheckZipPackage.instance.Open();
            fillImage.gameObject.SetActive(false);
            downImage.gameObject.SetActive(true);
            buttonPlay.enabled = true;
        }
    }

    private bool CheckNetWork()
    {
        // Any change from the type recorded at download start counts, not only a loss of network.
        // StopAllCoroutines ends every coroutine on this card, the download included.
        if (workType != NetWorkWindow.Instance.CheckNetWorkType())
        {
            StopAllCoroutines();
            NetWorkWindow.Instance.Show();
            string[] splitArr = url.Split('/');
            // The partial file is deleted so that the isExistsCygsByUrl check does not treat it as
            // a finished video on the next tap.
            string filePath = PathUtil.getDataPath() + "/cygs/" + splitArr[splitArr.Length - 1];
            if (File.Exists(filePath))
            {
                FileInfo file = new FileInfo(filePath);
                file.Delete();
            }
            fillImage.gameObject.SetActive(false);
            downImage.gameObject.SetActive(true);
            buttonPlay.enabled = true;
            return false;
        }
        return true;
    }
}
