/*
 * A single word tile on the bookshelf. Init sets its text and its lock, review and download
 * markers. A tap shows the locked hint, stops on sort order, or opens the word through
 * UI_WordManager. If the word's resources are missing or outdated, a tap instead starts a download
 * that runs DownLoadUtil.DownloadAndSave beside the DownloadResult watcher. Progress callbacks
 * drive imageDownload.fillAmount and IsUnZip records the new version. The watcher ends on success,
 * failure or a ten-second stall, then re-runs Init. Review and UnLock let a finished word unlock
 * the next tile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_BookShelfWord : MonoBehaviour
{
    public Image imageLock;
    public Image imageReview;
    public Image imageDownload;
    public GameObject objDownload;

    private Text textWord;
    private Button buttonFuxi;
    [HideInInspector]
    public Word word;

    private Sprite sprite_Close;
    private Image image_Border;

    private bool isDownloadWord;
    private UI_BookShelfController ui_BookShelfController;
    private int currentIndex;
    private bool isUnLock;
    private bool isDownloading = false;

    private string path;

    private UserNetWorkType workType;
    private bool isAllDone = false;
    private bool isFail = false;

    private string singleWordName;
    private string singleWordZipPath;
    private string singleWordUrl;
    private bool startUnZip = false;

    private float _chaoshiTime = 0;
    private float _lastAmount = 0;

    private Coroutine downloadCoroutine;

    private void Awake()
    {
        // Awake can run twice, because Init calls it for tiles that have not woken yet. The
        // image_Border check stops the click listener from being added twice.
        if (image_Border == null)
        {
            textWord = GetComponentInChildren<Text>(true);
            buttonFuxi = GetComponentInChildren<Button>(true);
            buttonFuxi.onClick.AddListener(Fuxi);
            image_Border = GetComponent<Image>();
            sprite_Close = image_Border.sprite;
        }
    }

    private void Fuxi()
    {
        // Taps are ignored while a review window is open or while any tile on the shelf is
        // downloading.
        if (Global.isOpenFuxiUI || isDownloading || ui_BookShelfController.isDownloading)
            return;
        if (isUnLock == false)
        {
            AudioManager.PlayConflict(Global.GlobalFolder, Global.FindWordSound, false);
            ui_BookShelfController.text_HintWord.text = word.word;
            ui_BookShelfController.button_HintClose.gameObject.SetActive(true);
            return;
        }

        //先学词汇20
        if (word.sort > 20 && UI_MainManager.instance.CheckBind())
            return;

        // Words whose sort is above 240 play the wait sound and show the second hint instead of
        // opening.
        if (word.sort > 240)
        {
            //代开放
            AudioManager.PlayConflict(Global.GlobalFolder, Global.WaitOpenSound, false);

            ui_BookShelfController.button_NoHaveHintClose.gameObject.SetActive(true);
            return;
        }

        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);

        //检测该单词包是否已经下载
        if (isDownloadWord == false)
        {
            DownloadManager();
            return;
        }

        WordBihua wordBihua = ServiceWordBihua.GetWordBihuaByID(word.bihuaid);
        WordCard[] wordCards = ServiceWordCard.GetWordCardsByWordID(word.id);
        WordWrite wordWrite = ServiceWordWrite.GetWordWriteByWordID(word.id);
        WordSong wordSong = ServiceWordSong.GetWordSongByWordID(word.id);

        UI_WordManager.instance.Init(word, wordCards,wordSong,this, false);

        // Marks the review window as open. The shelf's Close and the item popup's Close clear this
        // flag again.
        Global.isOpenFuxiUI = true;
    }

    //下载词汇包
    private void DownloadManager()
    {
        imageDownload.gameObject.SetActive(true);
        isDownloading = true;
        isAllDone = false;

        //获取当前的版本  单个词语
        singleWordName = GlobalDownLoadZipPath.GetSingleWordZipName(word.id,GetServerVersion.GetResourseVersion(word.id, GameLevelType.LevelType.AncientChinese));
        // The zip name, local path and URL are all built from the server's current version of this
        // word.
        singleWordZipPath = GlobalDownLoadZipPath.GetSingleWordZipPath(word.id, GetServerVersion.GetResourseVersion(word.id, GameLevelType.LevelType.AncientChinese));
        singleWordUrl = GlobalDownLoadZipPath.GetSingleWordZipUrl(word.id, GetServerVersion.GetResourseVersion(word.id, GameLevelType.LevelType.AncientChinese));
        string zipPath = GlobalDownLoadZipPath.ZipFliePath();

        // A missing folder is created. In an existing folder, any earlier zip with the same name
        // is removed first.
        if (!System.IO.Directory.Exists(zipPath))
        {
            System.IO.Directory.CreateDirectory(zipPath);
        }
        else
        {
            path = zipPath + "/" + singleWordName;

            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }
        }

        // Stores the network type at the start; CheckNetWork fails the download if the type later
        // changes.
        workType = NetWorkWindow.Instance.CheckNetWorkType();

        if (workType == UserNetWorkType.None)
        {
            // 没有任何有效的网络，弹出联网窗口
            isAllDone = false;
            isFail = true;
            isDownloading = false;
            NetWorkWindow.Instance.Show();
            return;
        }

        // Without server version data the target version is unknown, so the network window is
        // shown and nothing is downloaded.
        if (GetServerVersion.serverAssetBunldesVersionList.Count == 0)
        {
            isAllDone = false;
            isFail = true;
            isDownloading = false;
            NetWorkWindow.Instance.Show();
            return;
        }

        //当前不可点击
        image_Border.color = Color.white;

        ui_BookShelfController.isDownloading = true;

        // The fill starts full and shrinks as download progress rises.
        imageDownload.fillAmount = 1;

        isFail = false;

        // Both coroutines run on this tile. The stored handle lets the watcher and the failure
        // paths stop the transfer.
        downloadCoroutine = StartCoroutine(DownLoadUtil.DownloadAndSave(singleWordUrl, zipPath, singleWordName, IsFinished));
        StartCoroutine(DownloadResult());
    }

    //下载结果
    private IEnumerator DownloadResult()
    {
        // -1 differs from any fill amount, so the first frame counts as progress and resets the
        // stall timer.
        _lastAmount = -1;
        _chaoshiTime = 0;
        startUnZip = false;

        while (isAllDone == false)
        {
            // The stall timer only runs while fillAmount stays unchanged, and any change resets
            // it. After 10 seconds the transfer is stopped and the partial zip is deleted.
            if (_lastAmount == imageDownload.fillAmount)
            {
                _chaoshiTime += Time.deltaTime;
                if (_chaoshiTime > 10)
                {
                    isFail = true;
                    isAllDone = true;
                    if (downloadCoroutine != null)
                        StopCoroutine(downloadCoroutine);
                    if (System.IO.File.Exists(singleWordZipPath))
                    {
                        System.IO.File.Delete(singleWordZipPath);
                    }
                }
            }
            else
            {
                _chaoshiTime = 0;
                _lastAmount = imageDownload.fillAmount;
            }

            // Unzipping drains the 0.1 left by the download at one unit per second. Once the fill
            // reaches zero it stops changing, so the stall timer runs again during a long unzip.
            if (startUnZip)
            {
                imageDownload.fillAmount -= Time.deltaTime;
            }


            yield return new WaitForEndOfFrame();
            // Failures set by callbacks during the frame are checked after the yield; they end the
            // loop and grey the border.
            if (isFail)
            {
                image_Border.color = Color.gray;
                break;
            }
        }

        ui_BookShelfController.isDownloading = false;
        isDownloading = false;
        imageDownload.gameObject.SetActive(false);
        // Repeats the controller's disk and version check, then re-runs Init so the tile shows the
        // outcome.
        bool isdownload = GlobalDownLoadZipPath.CheckWordIsDown(word.id);
        if (isdownload && GetServerVersion.serverAssetBunldesVersionList.Count > 0)
            isdownload = GetServerVersion.GetResourseVersion(word.id, GameLevelType.LevelType.AncientChinese)
                         == SystemUtil.GetWordResourseVersion(word.id);


        Init(currentIndex, isUnLock, word, ui_BookShelfController, isdownload);
    }

    //下载完成
    private void IsFinished(bool isFinish, float progress)
    {
        // Every progress callback first checks that the network type is unchanged. Progress p maps
        // to a fill of 1 - 0.9p, so 0.5 gives 0.55 and 1 gives 0.1.
        if (!CheckNetWork())
        {
            return;
        }
        //其中0.1的动画是留给解压的
        imageDownload.fillAmount = 1 - progress*0.9f;

        // On completion the unzip folder is created if needed, and the zip is extracted with
        // IsUnZip as the callback.
        if (isFinish)
        {
            // 创建 word文件夹,把补丁解压到该文件夹下
            if (!System.IO.Directory.Exists(GlobalDownLoadZipPath.GetWordUnZipPath()))
                System.IO.Directory.CreateDirectory(GlobalDownLoadZipPath.GetWordUnZipPath());

            startUnZip = true;

            ZipUtil.UnzipFile(singleWordZipPath, GlobalDownLoadZipPath.GetWordUnZipPath(), null, IsUnZip);
        }
        else if (progress == 1)
        {
            // Full progress without the finished flag is treated as a bad package. The check
            // window opens and the zip is deleted.
            isFail = true;
            isDownloading = false;
            CheckZipPackage.instance.Open();
            if (downloadCoroutine != null)
                StopCoroutine(downloadCoroutine);
            if (System.IO.File.Exists(singleWordZipPath))
            {
                System.IO.File.Delete(singleWordZipPath);
            }
        }
    }

    //解压完成
    private void IsUnZip(bool isFinish, float progress)
    {
        // Only a finished unzip sets isAllDone, which ends the watcher loop. It also stores the
        // server version, so later checks see the word as current.
        if (isFinish)
        {
            isAllDone = true;
            isDownloading = false;
            SystemUtil.WriteWordResourseVersion(word.id,GetServerVersion.GetResourseVersion(word.id, GameLevelType.LevelType.AncientChinese));
            if (System.IO.File.Exists(singleWordZipPath))
            {
                System.IO.File.Delete(singleWordZipPath);
            }
        }
    }

    private bool CheckNetWork()
    {
        // Any change from the network type recorded at the start counts as a lost connection.
        if (NetWorkWindow.Instance.CheckNetWorkType() != workType)
        {
            // 没有任何有效的网络，弹出联网窗口
            isFail = true;
            isDownloading = false;
            NetWorkWindow.Instance.Show();
            if (downloadCoroutine != null)
                StopCoroutine(downloadCoroutine);
            if (System.IO.File.Exists(singleWordZipPath))
            {
                System.IO.File.Delete(singleWordZipPath);
            }
            return false;
        }
        return true;
    }

    public void Review(string datetime)
    {
        // Gives the word a learn and review time and hides its review marker. It then unlocks the
        // tile that follows it in the pooled list, if there is one.
        word.learntime = datetime;
        word.reviewtime = datetime;

        imageReview.gameObject.SetActive(false);
        if (currentIndex + 1 < ui_BookShelfController.list_BookShelfWordsPage.Count)
        {
            ui_BookShelfController.list_BookShelfWordsPage[currentIndex + 1].UnLock();
        }
    }

    /// <summary>
    /// Changes only the visuals and the tap state; the word data itself is not modified here.
    /// </summary>
    public void UnLock()
    {
        imageLock.gameObject.SetActive(false);
        imageReview.gameObject.SetActive(true);

        isUnLock = true;
    }

    //控制器，当前位置，是否解锁，单词名字，是否学会，是否需要下载，复习按钮(复习后改变)
    public void Init(int currentIndex,bool isUnLock, Word word,UI_BookShelfController ui_BookShelf,bool isDownload = true)
    {
        this.currentIndex = currentIndex;
        ui_BookShelfController = ui_BookShelf;
        this.word = word;
        isDownloadWord = isDownload; 
        this.isUnLock = isUnLock;
        imageDownload.gameObject.SetActive(false);
        isDownloading = false;

        if (image_Border == null)
        {
            Awake();
        }

        textWord.text = word.word;
        objDownload.SetActive(false);
        if (isUnLock)
        {
            // The review marker shows for unlocked words that have no review time. The download
            // marker shows only for unlocked words whose resources are missing or outdated.
            imageReview.gameObject.SetActive(word.reviewtime.Length <= 0);
            imageLock.gameObject.SetActive(false);
            image_Border.color = Color.white;
            if (!isDownload)
            {
                objDownload.SetActive(true);
            }
        }
        else
        {
            image_Border.color = Color.gray;
            imageReview.gameObject.SetActive(false);
            imageLock.gameObject.SetActive(true);
        }

        gameObject.SetActive(true);
    }
}
