/*
 * Shows a loading cover in front of one of five content panels and makes sure the panel's images
 * exist on disk before opening it. Init sets isDownUI, and InitUrl clears it if any expected image
 * file is missing; with nothing missing, the panel opens at once. Otherwise DownloadZip starts the
 * download with IsFinished as its progress callback, together with the StartRun dragon animation.
 * CheckDownload then waits until IsUnZip reports the archive extracted and opens the panel. The
 * flags isDownUI, startUnZip, isUnzipOver and isSuccess are shared by these coroutines and
 * callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 管理添加公共UI
/// </summary>
public class CheckUIDown : MonoBehaviour
{
    public Image image_Dragon;
    public Button backButton;
    public Image backageImage;
    public Image jindutiaoImage;
    public Sprite[] spriteArray;
    public GameObject jindutiaoObj;

    private string zipDownPath;//Zip下载的路径
    /// <summary>
    /// Cleared by InitUrl on the first missing file; StartRun animates while it is false, and
    /// IsUnZip sets it again after extraction.
    /// </summary>
    private bool isDownUI = true;//资源是否已下载
    private string downUrl;//Zip下载地址

    private string zipPackageName;//压缩包名称
    private string zipPath;
    private string UnZipPath;//Zip解压的路径
    private int listNumber;//列表个数
    /// <summary>
    /// Network type captured before downloading; CheckNetWork treats any later change as a failure.
    /// </summary>
    private UserNetWorkType workType;//网络状态 wifi移动
    private UIType uiType;
    private VideoType vp;
    public GameObject zhedang;
    private bool isUnzipOver;//是否解压完成
    private bool startUnZip;//开始解压
    private bool isSuccess;//是否下载成功 

    public MusicList musicList;//音乐列表
    public StoryManager storyManager;//故事列表
    public PoetryManager poetryManager;//诗词列表
    public CYGSManager cYGSManager;//成语盒子列表
    public UI_ShenHuaManager UI_ShenHuaManager;

    /// <summary>
    /// Last reported download progress, and how long it has stayed unchanged, used to detect a
    /// stalled download.
    /// </summary>
    private float lastProgress;//上一次的进度
    private float _time;//计时器

    void Start ()
    {
        backButton.onClick.AddListener (Back);
    }

    /// <summary>
    /// Opens the panel for the content type; music also starts playback, and a type without a case
    /// does nothing.
    /// </summary>
    private void InitVideoType(VideoType vp)
    {
        switch (vp)
        {
            case VideoType.Music:
                musicList.Init ();
                musicList.ListenMusic ();
                break;
            case VideoType.Cygs:
                cYGSManager.Init ();
                break;
            case VideoType.Poetry:
                poetryManager.Init ();
                break;
            case VideoType.Story:
                storyManager.Init ();
                break;
            case VideoType.Shenhua:
                UI_ShenHuaManager.Init();
                break;
        }
    }

    /// <summary>
    /// Sets the download url, zip name, zip path and unzip path for the panel and picks the cover
    /// background, with spriteArray indexed 0 to 4 in case order. It then checks for image files
    /// under the data path in a folder named after uIType. Each check stops at the first missing
    /// file. isDownUI is only cleared here, so the caller must set it true first.
    /// </summary>
    private void InitUrl(UIType uIType)
    {
        switch (uIType)
        {
            case UIType.musicui:
                downUrl = GlobalDownLoadZipPath.GetMusicZipUrl ();
                zipPackageName = GlobalDownLoadZipPath.GetMusicUIZipName ();
                zipPath = GlobalDownLoadZipPath.GetMusicUIZipPath ();
                UnZipPath = GlobalDownLoadZipPath.GetMusicUIUnZipPath ();
                backageImage.sprite = spriteArray[0];
                List<SzUserMusic> list1 = DataUserMusic.getChildSong1 ();
                List<SzUserMusic> list2 = DataUserMusic.getChildSong2 ();
                List<SzUserMusic> list3 = DataUserMusic.getChildSong3 ();
                // The three song lists are checked separately, as 001song1 up to 001song followed
                // by the first list's count, then likewise with 002 and 003.
                for (int i = 1; i <= list1.Count; i++)
                {
                    string dataPath = PathUtil.getDataPath () + "/" + uIType.ToString () + "/image/001song" + i;
                    if (!File.Exists (dataPath))
                    {
                        isDownUI = false;
                        break;
                    }
                }
                for (int i = 1; i <= list2.Count; i++)
                {
                    string dataPath = PathUtil.getDataPath () + "/" + uIType.ToString () + "/image/002song" + i;
                    if (!File.Exists (dataPath))
                    {
                        isDownUI = false;
                        break;
                    }
                }
                for (int i = 1; i <= list3.Count; i++)
                {
                    string dataPath = PathUtil.getDataPath () + "/" + uIType.ToString () + "/image/003song" + i;
                    if (!File.Exists (dataPath))
                    {
                        isDownUI = false;
                        break;
                    }
                }
                break;
            case UIType.cygsui:
                downUrl = GlobalDownLoadZipPath.GetCygsZipUrl ();
                zipPackageName = GlobalDownLoadZipPath.GetCygsUIZipName ();
                zipPath = GlobalDownLoadZipPath.GetCygsUIZipPath ();
                UnZipPath = GlobalDownLoadZipPath.GetCygsUIUnZipPath ();
                backageImage.sprite = spriteArray[1];
                List<VedioInfo> vedioInfo = ServiceVedioInfo.GetVedioInfoByType (VideoType.Cygs);//列表长度
                listNumber = vedioInfo.Count;
                // Files carry no extension; with three idiom videos this checks idiom1, idiom2 and
                // idiom3.
                for (int i = 1; i <= listNumber; i++)
                {
                    string dataPath = PathUtil.getDataPath () + "/" + uIType.ToString () + "/image/idiom" + i;
                    if (!File.Exists (dataPath))
                    {
                        isDownUI = false;
                        break;
                    }
                }
                break;
            case UIType.poetryui:
                downUrl = GlobalDownLoadZipPath.GetPoetryZipUrl ();
                zipPackageName = GlobalDownLoadZipPath.GetPoetryUIZipName ();
                zipPath = GlobalDownLoadZipPath.GetPoetryUIZipPath ();
                UnZipPath = GlobalDownLoadZipPath.GetPoetryUIUnZipPath ();
                backageImage.sprite = spriteArray[2];
                List<VedioInfo> vedioInfo2 = ServiceVedioInfo.GetVedioInfoByType (VideoType.Poetry);//列表长度
                listNumber = vedioInfo2.Count;
                for (int i = 1; i <= listNumber; i++)
                {
                    string dataPath = PathUtil.getDataPath () + "/" + uIType.ToString () + "/image/poetry" + i;
                    if (!File.Exists (dataPath))
                    {
                        isDownUI = false;
                        break;
                    }
                }
                break;
            case UIType.storyui:
                downUrl = GlobalDownLoadZipPath.GetSrotyZipUrl ();
                zipPackageName = GlobalDownLoadZipPath.GetStoryUIZipName ();
                zipPath = GlobalDownLoadZipPath.GetStroyUIZipPath ();
                UnZipPath = GlobalDownLoadZipPath.GetStoryUIUnZipPath ();
                backageImage.sprite = spriteArray[3];
                List<VedioInfo> vedioInfo3 = ServiceVedioInfo.GetVedioInfoByType (VideoType.Story);//列表长度
                listNumber = vedioInfo3.Count;
                for (int i = 1; i <= listNumber; i++)
                {
                    string dataPath = PathUtil.getDataPath () + "/" + uIType.ToString () + "/image/picturebook" + i;
                    if (!File.Exists (dataPath))
                    {
                        isDownUI = false;
                        break;
                    }
                }
                break;
            case UIType.shenhuaui:
                downUrl = GlobalDownLoadZipPath.GetShenHuaZipUrl ();
                zipPackageName = GlobalDownLoadZipPath.GetShenHuaUIZipName ();
                zipPath = GlobalDownLoadZipPath.GetShenHuaUIZipPath ();
                UnZipPath = GlobalDownLoadZipPath.GetShenHuaUIUnZipPath ();
                backageImage.sprite = spriteArray[4];
                print(" backageImage.sprite" + backageImage.sprite);
                List<VedioInfo> vedioInfo4 = ServiceVedioInfo.GetVedioInfoByType (VideoType.Shenhua);//列表长度
                listNumber = vedioInfo4.Count;
                // Each entry needs both files, so two entries check 1view, 1word, 2view and 2word.
                for (int i = 1; i <= listNumber; i++)
                {
                    string dataPath = PathUtil.getDataPath () + "/" + uIType.ToString () + "/image/" + i + "view";
                    string dataPath2 = PathUtil.getDataPath () + "/" + uIType.ToString () + "/image/" + i + "word";
                    if (!File.Exists (dataPath) || !File.Exists (dataPath2))
                    {
                        isDownUI = false;
                        break;
                    }
                }
                break;
        }
    }
    /// <summary>
    /// The blocking overlay is shown first, so nothing behind the cover reacts until the assets are
    /// confirmed.
    /// </summary>
    public void Init(VideoType VP,UIType uIType)
    {
        gameObject.SetActive (true);
        this.uiType = uIType;
        this.vp = VP;
        zhedang.SetActive(true);
        isDownUI = true;
        InitUrl(uIType);
        _time = 0;
        isSuccess = true;
        //如果有资源则直接打开
        if(isDownUI)
        {
            // Assets present: the panel opens within this call and the progress bar is never
            // shown.
            jindutiaoObj.SetActive(false);
            InitVideoType(vp);
            zhedang.SetActive(false);
            gameObject.SetActive(false);
        }
        else//没有资源先下载
        {
            isSuccess = false;
            workType = NetWorkWindow.Instance.CheckNetWorkType ();
            // Without any network no download is tried; the network window is shown and the main
            // view restored instead.
            if (workType == UserNetWorkType.None)
            {
                NetWorkWindow.Instance.Show ();
                zhedang.SetActive(false);
                StopCoroutine (StartRun ());
                UI_MainManager.instance.SetViewMainCam (true);
                Global.isOpenUI = false;
                print ("关闭公共");
                gameObject.SetActive (false);
                return;//无网络显示网络错误界面
            }
            jindutiaoObj.SetActive(true);
            // The download goes first because only its callbacks set the flags that end
            // CheckDownload's wait.
            DownloadZip();//下载Zip压缩包
            StartCoroutine (CheckDownload ());//检查下载
        }
    }
    /// <summary>
    /// Waits frame by frame for extraction to finish, growing the bar by deltaTime each frame once
    /// unzipping has begun, then opens the panel and hides the cover.
    /// </summary>
    private IEnumerator CheckDownload()
    {
        isUnzipOver = false;
        startUnZip = false;
        while (!isUnzipOver)
        {
            if (startUnZip)
            {
                jindutiaoImage.fillAmount += Time.deltaTime;
            }
            yield return new WaitForEndOfFrame();
        }
        InitVideoType(vp);
        zhedang.SetActive(false);
        jindutiaoObj.SetActive(false);
        if(!isSuccess)
        {
            UI_MainManager.instance.SetViewMainCam (true) ;
            Global.isOpenUI = false;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 下载Zip压缩包
    /// </summary>
    private void DownloadZip()
    {
        // An existing zip with the same name is deleted so the new download starts from an empty
        // file name.
        zipDownPath = GlobalDownLoadZipPath.ZipFliePath ();
        if (!Directory.Exists (zipDownPath))
        {
            Directory.CreateDirectory (zipDownPath);
        }
        else
        {
            string fileName = zipDownPath + "/" + zipPackageName;
            if (File.Exists (fileName))
            {
                File.Delete (fileName);
            }
        }
        StartCoroutine (DownLoadUtil.DownloadAndSave (downUrl, zipDownPath, zipPackageName, IsFinished));
        StartCoroutine (StartRun ());
    }

    /// <summary>
    /// 下载是否完成
    /// </summary>
    /// <param name="isFinish">Is finish.</param>
    ///  <param name="progress">Progress.</param>
    private void IsFinished(bool isFinish,float progress)
    {
        //检验网络
        if (!CheckNetWork())
        {
            return;
        }
        // Stall check: each callback that repeats the last value adds one frame delta to _time,
        // and past 6 the progress is treated as 1. Example: stuck at 0.4 long enough, progress
        // becomes 1 while unfinished, so DownFail runs.
        if (lastProgress == progress)
        {
            _time += Time.deltaTime;
            if (_time > 6)
            {
                progress = 1;
            }
        }
        else
        {
            _time = 0;
            lastProgress = progress;
        }
        // Downloading fills only the first 80% of the bar, so progress 0.5 shows as 0.4;
        // extraction fills the rest.
        jindutiaoImage.fillAmount = progress * 0.8f;
        if (isFinish)
        {
            if (!Directory.Exists (UnZipPath))
            {
                Directory.CreateDirectory (UnZipPath);
            }
            // This switches CheckDownload to growing the bar; IsUnZip receives the extraction
            // progress.
            startUnZip = true;
            // Unpacks from zipPath, so that path and the saved zip are expected to match.
            ZipUtil.UnzipFile (zipPath, UnZipPath, null, IsUnZip);
        }
        else
        {
            // An unfinished download at 1, whether reported or forced by the stall check, counts
            // as failed.
            if (progress == 1)
            {
                DownFail();
            }
        }
    }

    /// <summary>
    /// Opens the download error dialog, deletes any zip at zipPath and hides the cover, returning
    /// to the main view.
    /// </summary>
    private void DownFail()
    {
        CheckZipPackage.instance.Open();
        StopCoroutine(DownLoadUtil.DownloadAndSave(downUrl, zipDownPath, zipPackageName, IsFinished));
        if (File.Exists (zipPath))
        {
            File.Delete (zipPath);
        }
        zhedang.SetActive(false);
        StopCoroutine(StartRun());
        gameObject.SetActive(false);
        UI_MainManager.instance.SetViewMainCam (true);
        Global.isOpenUI = false;
    }

    /// <summary>
    /// 是否解压完成
    /// </summary>
    /// <param name="isFinish">If set to <c>true</c> is finish.</param>
    /// <param name="progress">Progress.</param>
    private void IsUnZip(bool isFinish,float progress)
    {
        // On completion the zip is deleted, isDownUI ends the StartRun animation and isUnzipOver
        // releases CheckDownload.
        if (isFinish)
        {
            if (File.Exists (zipPath))
            {
                File.Delete (zipPath);
            }
            isDownUI = true;
            isUnzipOver = true;
            isSuccess = true;
        }
    }
    /// <summary>
    /// Any network type different from the one seen at download start, including a switch between
    /// two connected types, deletes the partial zip, restores the main view, hides the cover and
    /// returns false.
    /// </summary>
    private bool CheckNetWork()
    {
        if (workType != NetWorkWindow.Instance.CheckNetWorkType ())
        {
            NetWorkWindow.Instance.Show ();
            UI_MainManager.instance.SetViewMainCam (true);
            Global.isOpenUI = false;
            isDownUI = false;
            if (File.Exists (zipPath))
            {
                File.Delete (zipPath);
            }
            zhedang.SetActive(false);
            StopCoroutine (StartRun ());
            gameObject.SetActive (false);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 显示加载部分
    /// </summary>
    /// <returns>The run.</returns>
    private IEnumerator StartRun()
    {
        // Shows a new dragon frame once more than 0.06 seconds of frame time have built up,
        // looping until isDownUI turns true; if no frames load, the coroutine ends at once. The
        // local _time shadows the field, so it does not disturb the stall check.
        List<Sprite> list_spriteDragon;
        string loadingDragonPath = GlobalResourcesPath.GetCommonImagePath ("LoadingDragon");
        list_spriteDragon = ResourcesManager.LoadSpriteList (loadingDragonPath);
        //显示加载界面
        if (list_spriteDragon != null && list_spriteDragon.Count > 0)
        {
            float _time = 0;
            float _timeMax = 0.06f;
            int index = 0;
            while (!isDownUI)
            {
                _time += Time.deltaTime;
                if (_time > _timeMax)
                {
                    _time = 0;
                    image_Dragon.sprite = list_spriteDragon[index];
                    index++;
                    if (index >= list_spriteDragon.Count)
                    {
                        index = 0;
                    }
                }
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Hides the progress bar, overlay and cover and restores the main view.
    /// </summary>
    private void Back()
    {
        UI_MainManager.instance.SetViewMainCam (true);
        Global.isOpenUI = false;
        jindutiaoObj.SetActive(false);
        zhedang.SetActive(false);
        gameObject.SetActive(false);
    }
}
