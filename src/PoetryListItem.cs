/*
 * Drives one poem entry in a horizontally scrolling carousel owned by a PoetryManager. Init binds
 * the entry's video data and sets the purchase, download and day-update markers. Update scales the
 * entry by its distance from the centre position xPos, and on mouse release near the centre it
 * asks the manager to snap to it. A tap either sends the user to purchase, starts a download with
 * progress shown in fillImage, or plays the downloaded video. The download aborts if the network
 * type changes from the one recorded when it started.
 */
using UnityEngine;
using UnityEngine.UI;

public class PoetryListItem : MonoBehaviour {
    public Button uiButton;
    public Button downloadIcon;
    public Image uiImage;

    /// <summary>
    /// Network type recorded when a download starts. CheckNetWork compares against it during
    /// progress callbacks.
    /// </summary>
    private UserNetWorkType workType;
    public Image fillImage;
    public Image downImage;
    public Button shoppingButton;

    private bool isNeedbuy;
    private int poetryID;
    private string url;
    private string videoName;
    public GameObject dayUpdateUI;
    
    //xPos
    private float xPos;
    /// <summary>
    /// Largest scale, reached when the entry sits exactly on xPos.
    /// </summary>
    private float bigRate = 1.4f;
    private int currentIndex;
    private PoetryManager ui_manager;
    
    // Use this for initialization
    void Start () {
        uiButton.onClick.AddListener(OpenPoetry);
        downloadIcon.onClick.AddListener(OpenPoetry);
        shoppingButton.onClick.AddListener(OpenPoetry);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="ui_manager"></param>
    /// <param name="currentIndex"></param>
    /// <param name="vedioInfo"></param>
    /// <param name="isShowDayUpdateUI"></param>
    /// <param name="xPos"></param>
    public void Init(PoetryManager ui_manager, int currentIndex,VedioInfo vedioInfo,bool isShowDayUpdateUI,float xPos )
    {
        this.ui_manager = ui_manager;
        this.currentIndex = currentIndex;
        this.xPos = xPos;

        dayUpdateUI.SetActive(isShowDayUpdateUI);
        isNeedbuy = vedioInfo.isNeedbuy;
        poetryID = vedioInfo.id;
        url = vedioInfo.url;
        videoName = vedioInfo.name;

        //购买状态
        shoppingButton.gameObject.SetActive(isNeedbuy && !Global.isShield && !Global.dicUserOrder[UserOrderType.Word].isBuy);

        fillImage.gameObject.SetActive(false);
        downImage.gameObject.SetActive(false);
        
        if (vedioInfo != null)
        {
            //设置按钮开关
            uiButton.enabled = true;
            string spritePath = GlobalResourcesPath.GetPoetryViewSpritePath();
            string spriteName = "Poetry" + poetryID.ToString();

            //设置视频图片
            uiButton.GetComponent<Image>().sprite = ResourcesManager.LoadSprite(spritePath, spriteName);
            // A poem that is not on disk shows the download icon and keeps the button enabled. A
            // downloaded poem disables the button while it still needs buying, and the purchase
            // icon then handles taps.
            if (!PathUtil.isExistsPoetryByUrl(url))
            {
                downImage.gameObject.SetActive(true);
            }
            else
            {
                uiButton.enabled = !(isNeedbuy && !Global.isShield && !Global.dicUserOrder[UserOrderType.Word].isBuy);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Horizontal distance from the centre. Within 600 the entry scales, and within 300 it
        // counts as the centred entry.
        float distanceX = Mathf.Abs(xPos - transform.position.x);

        if (distanceX < 600)
        {
            //当按钮居中时显示 现在介绍绘本信息 （也就是位置到达 准备绘本的位置）
            if (distanceX < 300f)
            {
                ui_manager.ChangeCurrentIndexText(currentIndex + 1);
            }
            //缩放按钮大小
            transform.localScale = new Vector3(Mathf.Clamp(bigRate - distanceX *0.001f, 1, bigRate)
                , Mathf.Clamp(bigRate - distanceX * 0.001f, 1, bigRate), 1);
        }
        if (Input.GetMouseButtonUp(0) && distanceX < 300f)
        {
            // The signed offset moves the parent by exactly the gap between this entry and xPos,
            // so the entry lands on the centre when the manager moves there.
            distanceX = xPos - transform.position.x;
            ui_manager.offsetPos = new Vector2(ui_manager.itemPoetryParent.localPosition.x + distanceX, ui_manager.itemPoetryParent.localPosition.y);

            ui_manager.ChangeIndex();

            ui_manager.isBegin = true;
            
        }

    }

    public void OpenPoetry()
    {
        // Taps during multi-touch or while the carousel is being dragged are ignored.
        if(Input.touchCount > 1)
        {
            return;
        }
        if(ui_manager.isMoved)
        {
            return;
        }
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        //判断就两件事
        //如果需要购买
        if (isNeedbuy && !Global.isShield && !Global.dicUserOrder[UserOrderType.Word].isBuy)
        {
            AudioManager.StopAudio(true, false, false, true);
            Global.pcEnum = ToParentCenterType.ToBinding;
            Global.isGotoBuy = true;
            UI_ParentCentre_Verification.instance.Show(2, true, false);
            return;

        }
        //如果没下载进行下载
        if (!PathUtil.isExistsPoetryByUrl(url))
        {
            // The type is recorded before downloading so that CheckNetWork can detect a switch
            // later. With no connection, only the warning window is shown.
            workType = NetWorkWindow.Instance.CheckNetWorkType();

            if (workType == UserNetWorkType.None)
            {
                NetWorkWindow.Instance.Show();
                return;
            }
            fillImage.gameObject.SetActive(true);
            string currentPath = PathUtil.getPoetryDataPath();
            // The file is saved under the last path segment of the URL.
            string[] downArray = url.Split('/');
            downImage.gameObject.SetActive(false);
            StartCoroutine(DownLoadUtil.DownloadAndSave(url, currentPath, downArray[downArray.Length - 1], sliderValue));
        }
        else
        {
            AudioManager.StopAudio(true, false, false, true);
            AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
            VideoManager.instance.Init(PathUtil.getPoetryLocalPathByUrl(url), videoName);
            // The day-update record is updated only when the new-content badge is visible and the
            // manager's isView flag is false.
            if (dayUpdateUI.activeSelf && !ui_manager.isView)
            {
                ServiceRandomInfo.UpdateRandomInfo((int)VideoType.Poetry);
            }
        }
    }
    /// <summary>
    /// 给slider赋值
    /// </summary>
    /// <param name="progress"></param>
    void sliderValue(bool isFinish, float progress)
    {
        // A network change stops the download and resets the icons, and no progress is applied.
        if (!CheckNetWork())
        {
            return;
        }
        // The progress value drives the fill amount of fillImage's first child.
        fillImage.transform.GetChild(0).GetComponent<Image>().fillAmount = progress;
        if (isFinish)
        {
            fillImage.gameObject.SetActive(false);
            downImage.gameObject.SetActive(false);
            uiButton.enabled = true;
        }
        else if (progress == 1)
        {
            CheckZipPackage.instance.Open();
            downImage.gameObject.SetActive(true);
            fillImage.gameObject.SetActive(false);
            uiButton.enabled = true;
        }
    }
    //检查网络
    bool CheckNetWork()
    {
        // A connection type different from the one recorded at the start of the download counts as
        // a failure. It stops every coroutine on this entry, shows the network window and deletes
        // any partial file under the data path's poetry folder.
        if (workType != NetWorkWindow.Instance.CheckNetWorkType())
        {
            StopAllCoroutines();
            NetWorkWindow.Instance.Show();
            //删除未下载成功的文件
            string[] FileID = url.Split('/');
            string tempSavePath = PathUtil.getDataPath() + "/poetry/" + FileID[FileID.Length - 1];
            if (System.IO.File.Exists(tempSavePath))
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(tempSavePath);
                fileInfo.Delete();
            }
            downImage.gameObject.SetActive(true);
            fillImage.gameObject.SetActive(false);
            uiButton.enabled = true;
            return false;

        }
        return true;

    }
}
