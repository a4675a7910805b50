/*
 * Drives the panel for picking and viewing myth videos. Awake collects every item card in the
 * scene, wires the buttons, registers the static instance and hides the panel. Init works out
 * today's featured card. It compares the current date, server time or the stored last date when
 * offline or unknown, with the stored interval, and may pick and save a new card before
 * initialising every card. Hovering a card calls SetCurrent, which loads its sprites and shows the
 * download button only when the video is not stored locally. View then either starts a download,
 * with progress sent to sliderValue, or plays the local video.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ShenHuaManager : MonoBehaviour {
    public static UI_ShenHuaManager instance;
    public Image imageShenhua;
    public Image imageShenhuaWord;

    public Button buttonView;
    public Button buttonBack;

    private Sprite spriteDefault;

    private UI_ShenhuaItemController[] listShenhuaItems;
    private UI_ShenhuaItemController currentShenhuaItem;

    /// <summary>
    /// Replaced in Init by the stored or newly picked featured id.
    /// </summary>
    private int nowIndex = 12;
    public Image fillImage;
    public Button downLoadImage;
    public GameObject zhednag;

    //关闭界面时禁止出现购买界面
    public Button shoppingButton;
    //更新按钮
    public GameObject dayUpdateObj;
    //一天是否第一次查看
    SzRandomInfo szRandomInfo;
    //当前时间
    System.DateTime currentDate;
    private UserNetWorkType workType;
    private string url;
    void Awake() {
        // FindObjectsOfType skips inactive objects, so only cards active at Awake are collected.
        listShenhuaItems = FindObjectsOfType<UI_ShenhuaItemController>();
        buttonView.onClick.AddListener(View);
        buttonBack.onClick.AddListener(Close);
        shoppingButton.onClick.AddListener(View);
        spriteDefault = imageShenhuaWord.sprite;
        fillImage.gameObject.SetActive(false);
        zhednag.SetActive(false);
        downLoadImage.onClick.AddListener(View);
        // The instance is registered before the panel hides itself; the panel stays hidden until
        // Init is called.
        instance = this;
        this.gameObject.SetActive(false);
    }

    void Close() {
        //一关闭将背景变为false
        fillImage.gameObject.SetActive(false);
       
        zhednag.SetActive(false);
        // Every card is reset and marked closed, so hover no longer reacts until the next Init.
        for (int i = 0; i < listShenhuaItems.Length; i++) {
            listShenhuaItems[i].ResetPostion();
        }
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        StatisticsManager.GetInstance().CommitStatisticsData("7");
        Global.isOpenUI = false;
        this.gameObject.SetActive(false);
        UI_MainManager.instance.SetViewMainCam(true);
        AudioManager.PlayConflict(string.Empty, string.Empty, true);
    }

    void View() {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        // Needs a card chosen by SetCurrent first; url is kept so CheckNetWork can find the
        // partial file.
        url = currentShenhuaItem.shenhua.Url;
        // The download button is visible only when SetCurrent found no local copy, so this branch
        // downloads and the else branch plays.
        if (downLoadImage.gameObject.activeSelf)
        {
            //创建时获取当前网络类型
            workType = NetWorkWindow.Instance.CheckNetWorkType();
            if (workType == UserNetWorkType.None)
            {
                NetWorkWindow.Instance.Show();
            }
            else
            {
                //进入下载界面
                fillImage.gameObject.SetActive(true);

                string localPath = PathUtil.getShenhuaDataPath();
                // The saved file name is the last segment of the URL; e.g. "a/b/c.mp4" gives
                // "c.mp4".
                string[] localPathArray = url.Split('/');
                StartCoroutine(DownLoadUtil.DownloadAndSave(url, localPath, localPathArray[localPathArray.Length - 1], new System.Action<bool, float>(sliderValue)));
                zhednag.SetActive(true);
                downLoadImage.gameObject.SetActive(false);
            }


        }
        else
        {
            VideoManager.instance.Init(PathUtil.getShenHuaLocalPathByUrl(url), currentShenhuaItem.shenhua.Name);
            // The daily view is recorded only while the update marker is shown; the marker is then
            // hidden.
            if (dayUpdateObj.activeSelf)
            {
                ServiceRandomInfo.UpdateRandomInfo((int)VideoType.Shenhua);
            }
            dayUpdateObj.SetActive(false);
        }
    }
    
    /// <summary>
    /// Progress callback from DownloadAndSave; it checks the network first, then updates the bar.
    /// </summary>
    void sliderValue(bool isFinish, float progress)
    {
        //进度条下载过程中切换网络或进入飞行模式则退出下载界面
        if (!CheckNetWork())
        {
            return;
        }
        // The bar is the Image on the first child of fillImage.
        fillImage.transform.GetChild(0).GetComponent<Image>().fillAmount = progress;
        // With isFinish the overlay and the download button are hidden; with progress exactly 1
        // and no isFinish, the archive is unpacked and the download button is shown again.
        if (isFinish)
        {
            fillImage.gameObject.SetActive(false);
            downLoadImage.gameObject.SetActive(false);
            zhednag.SetActive(false);
            
        }
        else if (progress == 1)
        {
            //下载完成后解压
            CheckZipPackage.instance.Open();
            //解压后关闭进度条进入下载按钮
            fillImage.gameObject.SetActive(false);
            downLoadImage.gameObject.SetActive(true);
            zhednag.SetActive(false);
            
        }
    }


    /// <summary>
    /// 检测网络变化
    /// </summary>
    private bool CheckNetWork()
    {
        // Any change of network type aborts, not only a loss of connection.
        if (workType != NetWorkWindow.Instance.CheckNetWorkType())
        {
            // StopAllCoroutines ends every coroutine on this component, including the running
            // download.
            StopAllCoroutines();
            NetWorkWindow.Instance.Show();
            //删除当前正在下载的视频的完整性
            string[] localPathArray = url.Split('/');
            // Any partial file under the data path's shenhua folder with the same name is deleted.
            string fileUrl = PathUtil.getDataPath() + "/shenhua/" + localPathArray[localPathArray.Length - 1];
            if (System.IO.File.Exists(fileUrl))
            {
                System.IO.FileInfo file = new System.IO.FileInfo(fileUrl);
                file.Delete();
            }
            //退出下载界面
            fillImage.gameObject.SetActive(false);
            downLoadImage.gameObject.SetActive(true);
            zhednag.SetActive(false);
            return false;
        }
        return true;
        
    }
    public void Init()
    {
        this.gameObject.SetActive(true);
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        AudioManager.PlayConflict(Global.GlobalFolder, Global.ShenhuaClickSound, false);
        szRandomInfo = ServiceRandomInfo.GetRandomInfoByType(VideoType.Shenhua);
        //没有网络时将系统时间代替为本地时间
        if (NetWorkWindow.Instance.CheckNetWorkType() == UserNetWorkType.None)
        {
            // Offline the stored last date is used, so the elapsed time is zero and the stored
            // pick is kept unless intervalDay is zero or less.
            currentDate =szRandomInfo.lastDate;
        }
        else
        {
            //获取时间是否出错
            if (GetServerTime.currentDate == new System.DateTime(1970, 1, 1, 8, 0, 0))
            {
                currentDate = szRandomInfo.lastDate;
            }
            else
            {
                currentDate = GetServerTime.currentDate;
            }
            
        }

        // E.g. intervalDay 1 and lastDate yesterday at 10:00: today at 9:00 gives 0.96 days and
        // keeps the old id, and at 10:00 a new id is picked.
        if ((currentDate - szRandomInfo.lastDate).TotalDays >= szRandomInfo.intervalDay)
        {
            // The integer Random.Range excludes 12, so the new featured id is between 1 and 11.
            nowIndex = UnityEngine.Random.Range(1, 12);
            szRandomInfo.currentID = nowIndex;
            ServiceRandomInfo.UpdateRandomInfo((int)VideoType.Shenhua, nowIndex, currentDate);
            ServiceRandomInfo.UpdateRandomInfoIsView((int)VideoType.Shenhua);
        }
        else
        {
            nowIndex = szRandomInfo.currentID;
        }
        for (int i = 0; i < listShenhuaItems.Length; i++) {
            // Each card gets the featured id; the matching card selects itself after a frame.
            listShenhuaItems[i].Init(nowIndex, this, nowIndex);
        }
    }


    /// <summary>
    /// 设置当前的神话
    /// </summary>
    /// <param name="shenhuaItem"></param>
    public void SetCurrent(UI_ShenhuaItemController shenhuaItem) {
        // The previous card is shrunk back before the new one becomes current.
        if (currentShenhuaItem != null) {
            currentShenhuaItem.OnPointerExit();
        }
        print(shenhuaItem);
        currentShenhuaItem = shenhuaItem;
        string path = GlobalResourcesPath.GetShenHuaSpritePath();
        // Sprites are named by id plus a suffix; e.g. id 3 loads "3View" and "3Word".
        imageShenhua.sprite = ResourcesManager.LoadSprite(path, shenhuaItem.shenhuaID + "View");
       //购买判断
        shoppingButton.gameObject.SetActive(false);

        imageShenhuaWord.sprite = ResourcesManager.LoadSprite(path, shenhuaItem.shenhuaID + "Word");
        imageShenhua.color = Color.white;
        print("currentShenhuaItem.shenhua.ShenHua.Url" + currentShenhuaItem.shenhua.Url);
        // The download button tracks whether the selected card's video exists locally.
        if (!PathUtil.isExistsShenhuaByUrl(currentShenhuaItem.shenhua.Url))
        {           
            downLoadImage.gameObject.SetActive(true);
        }
        else
        {      
            downLoadImage.gameObject.SetActive(false);
        }
        //判断一天只能看一次
        SzRandomInfo randomInfo = ServiceRandomInfo.GetRandomInfoByType(VideoType.Shenhua);
        bool isView = randomInfo.isView;
        // The update marker shows until today's pick has been viewed; for other cards
        // OnPointerEnter hides it again.
        if (!isView)
        {
            dayUpdateObj.SetActive(true);
        }
        else
        {
            dayUpdateObj.SetActive(false);
        }
        
    }
}
