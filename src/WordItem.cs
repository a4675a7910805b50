/*
 * One word tile on a learning map. MapManager sets it up through Init with its index in the
 * current list, lock state and whether its resources are downloaded, and the tile shows lock,
 * review and download badges to match. A short tap on an unlocked tile either downloads, unzips
 * and version-stamps the word's zip before reopening it, or calls mapManager.XiaoLongMove and
 * opens the word panel through UI_WordManager. Review stamps the word's times and unlocks the next
 * tile in the active list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WordItem : MonoBehaviour
{

    TextMesh textWord;
    [HideInInspector]
    public Word word;
    public UIFollowObject uiFollowObject;
    public GameObject imageLock;
    public GameObject imageReview;
    public GameObject imageDownload;
    public SpriteRenderer image_Border;
    bool isDownloadWord;
    MapManager mapManager;
    int currentIndex;


    bool isUnLock;
    Vector2 clickPos;
    Vector2 lastPos;

    bool isDownloading;
    string path;
    UserNetWorkType workType;
    bool isAllDone;
    bool isFail;
    #region 声明
    string singleWordName;
    string singleWordZipPath;
    string singleWordUrl;
    IEnumerator download;
    bool startUnZip;
    #endregion
    void Awake()
    {
        textWord = GetComponentInChildren<TextMesh>();
    }

    public void Init(int currentIndex, bool isUnLock, Word word, MapManager mapManager, bool isDownload = true)
    {
        this.currentIndex = currentIndex;
        this.mapManager = mapManager;
        this.word = word;
        this.isDownloadWord = isDownload;
        this.isUnLock = isUnLock;
        imageDownload.SetActive(false);
        isDownloading = false;
        // Awake does not run on an object that starts inactive, so Init calls it to find the
        // TextMesh.
        if (textWord == null)
        {
            Awake();
        }
        textWord.text = word.word;
        if (isUnLock)
        {
            // The review badge shows only while reviewtime is empty.
            imageReview.gameObject.SetActive(word.reviewtime.Length <= 0);
            imageLock.gameObject.SetActive(false);
            if (!isDownload)
            {
                imageDownload.SetActive(true);
            }
            else
            {
                imageDownload.SetActive(false);
            }
        }
        else
        {
            imageReview.gameObject.SetActive(false);
            imageLock.gameObject.SetActive(true);
        }
        gameObject.SetActive(true);
    }

    public void Review(string datetime)
    {
        word.learntime = datetime;
        word.reviewtime = datetime;
        imageReview.gameObject.SetActive(false);
        // currentMapIndex 0, 1 or 2 picks the list that holds this tile. The next tile is unlocked
        // only if it exists, so the last tile of a list unlocks nothing, and any other index does
        // nothing.
        switch (mapManager.currentMapIndex)
        {
            case 0:
                if (currentIndex + 1 < mapManager.wordItems_list1.Count)
                {
                    mapManager.wordItems_list1[currentIndex + 1].UnLock();
                }
                break;
            case 1:
                if (currentIndex + 1 < mapManager.wordItems_list2.Count)
                {
                    mapManager.wordItems_list2[currentIndex + 1].UnLock();
                }
                break;
            case 2:
                if (currentIndex + 1 < mapManager.wordItems_list3.Count)
                {
                    mapManager.wordItems_list3[currentIndex + 1].UnLock();
                }
                break;
        }

    }

    public void UnLock()
    {
        imageLock.gameObject.SetActive(false);
        imageReview.gameObject.SetActive(true);
        isUnLock = true;
    }

    private void OnMouseDown()
    {
        if (Global.isOpenFuxiUI)
        {
            return;
        }

        if (Input.touchCount > 0)
        {
            clickPos = Input.GetTouch(0).position;
        }
        else
        {
            clickPos = Input.mousePosition;
        }
    }

    private void OnMouseUp()
    {
        if (Global.isOpenFuxiUI || mapManager.isDownloading)
        {
            return;
        }
        if (Input.touchCount > 0)
        {
            lastPos = Input.GetTouch(0).position;
        }
        else
        {
            lastPos = Input.mousePosition;
        }
        if (Vector2.Distance(clickPos, lastPos) < Global.ClickOffset)
        {
            OpenWord();
        }
    }





    private void OpenWord()
    {
        if (!isUnLock)
        {
            AudioManager.PlayConflict(Global.GlobalFolder, Global.FindWordSound);
            return;
        }
        else
        {
            // Past sort 20 a true CheckBind stops the tap. Past 240 only a waiting sound plays, so
            // sort 241 never opens.
            if (word.sort > 20)
            {
                if (UI_MainManager.instance.CheckBind())
                {
                    return;
                }
            }
            if (word.sort > 240)
            {
                AudioManager.PlayConflict(Global.GlobalFolder, Global.WaitOpenSound);
                return;
            }
        }
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        // An undownloaded word starts DownloadManager and a move. After success, DownloadResult
        // calls OpenWord again once Init has refreshed isDownloadWord.
        if (!isDownloadWord)
        {
            DownloadManager();
            mapManager.XiaoLongMove(word.sort, transform);
            mapManager.currentWordIndex = word.sort;
            return;
        }
        else
        {
            Global.isOpenFuxiUI = true;
            print("Mathf.Abs(word.sort - mapManager.learnCount):" + Mathf.Abs(word.sort - mapManager.learnCount));
            // The delay follows the distance in sort order from the current word: more than one
            // opens after 0.2 seconds, zero opens at once, and exactly one waits 2 seconds. With
            // current 5, tapping 9 waits 0.2 and tapping 6 waits 2.
            if (Mathf.Abs(word.sort - mapManager.currentWordIndex) > 1)
            {
                StartCoroutine(OpenWord(0.2f));
                mapManager.XiaoLongMove(word.sort, transform);
                //直接进入进度位置
            }
            else if (Mathf.Abs(word.sort - mapManager.currentWordIndex) == 0)
            {
                //开始展示
                WordBihua wordBihua = ServiceWordBihua.GetWordBihuaByID(word.bihuaid);
                WordCard[] wordCards = ServiceWordCard.GetWordCardsByWordID(word.id);
                WordWrite wordWrite = ServiceWordWrite.GetWordWriteByWordID(word.id);
                WordSong wordSong = ServiceWordSong.GetWordSongByWordID(word.id);
                UI_WordManager.instance.InitMap(word, wordCards, wordSong, this, false);
            }
            else
            {
                StartCoroutine(OpenWord(2f));
                mapManager.XiaoLongMove(word.sort, transform);
                //小龙出现
            }
        }
        mapManager.currentWordIndex = word.sort;
    }

    IEnumerator OpenWord(float TimeFloat)
    {
        yield return new WaitForSeconds(TimeFloat);
        WordBihua wordBihua = ServiceWordBihua.GetWordBihuaByID(word.bihuaid);
        WordCard[] wordCards = ServiceWordCard.GetWordCardsByWordID(word.id);
        WordWrite wordWrite = ServiceWordWrite.GetWordWriteByWordID(word.id);
        WordSong wordSong = ServiceWordSong.GetWordSongByWordID(word.id);
        UI_WordManager.instance.InitMap(word, wordCards, wordSong, this, false);
    }

    /// <summary>
    /// Builds the zip name, path and URL from the word id and its server version. If the folder
    /// exists, a leftover zip is removed. With no connection or no server version list it shows the
    /// network window and stops. Otherwise it sets mapManager.isDownloading, which makes tiles
    /// ignore taps, and starts the download plus a watcher.
    /// </summary>
    void DownloadManager()
    {
        imageDownload.SetActive(false);
        isDownloading = true;
        isAllDone = false;
        singleWordName = GlobalDownLoadZipPath.GetSingleWordZipName(word.id, GetServerVersion.GetResourseVersion(word.id, GameLevelType.LevelType.AncientChinese));
        singleWordZipPath = GlobalDownLoadZipPath.GetSingleWordZipPath(word.id, GetServerVersion.GetResourseVersion(word.id, GameLevelType.LevelType.AncientChinese));
        singleWordUrl = GlobalDownLoadZipPath.GetSingleWordZipUrl(word.id, GetServerVersion.GetResourseVersion(word.id, GameLevelType.LevelType.AncientChinese));
        string zipfliepath = GlobalDownLoadZipPath.ZipFliePath();
        if (!System.IO.Directory.Exists(zipfliepath))
        {
            System.IO.Directory.CreateDirectory(zipfliepath);
        }
        else
        {
            path = zipfliepath + "/" + singleWordName;
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }
        }
        workType = NetWorkWindow.Instance.CheckNetWorkType();
        if (workType == UserNetWorkType.None)
        {
            isAllDone = false;
            isFail = true;
            isDownloading = false;
            NetWorkWindow.Instance.Show();
            return;
        }
        else if (GetServerVersion.serverAssetBunldesVersionList.Count == 0)
        {
            isAllDone = false;
            isFail = true;
            isDownloading = false;
            NetWorkWindow.Instance.Show();
            return;
        }
        else
        {
            mapManager.isDownloading = true;
            isFail = false;
            // The download coroutine is kept in download so the timeout and failure paths can stop
            // it.
            StartCoroutine(download = DownLoadUtil.DownloadAndSave(singleWordUrl, zipfliepath, singleWordName, IsFinished));
            StartCoroutine(DownloadResult());
        }
    }

    float _chaoshiTime;
    float _lastAmount;
    float _currentAmount;
    /// <summary>
    /// Each frame the ring follows _currentAmount. If that value stays unchanged for more than 10
    /// seconds, the download is stopped, marked failed and its partial zip deleted. During
    /// unzipping the ring drains by elapsed time instead. The loop ends when the unzip callback
    /// sets isAllDone or a failure is flagged.
    /// </summary>
    IEnumerator DownloadResult()
    {
        _lastAmount = -1;
        _chaoshiTime = 0;
        startUnZip = false;
        uiFollowObject.Init();
        uiFollowObject.imageLoad.fillAmount = 1;
        while (!isAllDone)
        {
            if (!startUnZip)
            {
                uiFollowObject.imageLoad.fillAmount = _currentAmount;
                if (_lastAmount == _currentAmount)
                {
                    _chaoshiTime += Time.deltaTime;
                    if (_chaoshiTime > 10)
                    {
                        isFail = true;
                        isAllDone = true;
                        StopCoroutine(download);
                        if (System.IO.File.Exists(singleWordZipPath))
                        {
                            System.IO.File.Delete(singleWordZipPath);
                        }
                    }
                }
                else
                {
                    _chaoshiTime = 0;
                    _lastAmount = _currentAmount;
                }
            }
            else
            {
                uiFollowObject.imageLoad.fillAmount -= Time.deltaTime;
            }
            yield return new WaitForEndOfFrame();
            if (isFail)
            {
                break;
            }
        }
        uiFollowObject.Close();
        mapManager.isDownloading = false;
        isDownloading = false;
        // The tile counts as downloaded only if the files exist and, when server versions are
        // known, the local version equals the server's. Init then redraws the badges from that.
        bool isdownload = GlobalDownLoadZipPath.CheckWordIsDown(word.id);
        if (isdownload)
        {
            if (GetServerVersion.serverAssetBunldesVersionList.Count > 0)
            {
                isdownload = GetServerVersion.GetResourseVersion(word.id, GameLevelType.LevelType.AncientChinese) == SystemUtil.GetWordResourseVersion(word.id) ? true : false;
            }
        }
        Init(currentIndex, isUnLock, word, mapManager, isdownload);
        if (!isFail)
        {
            // After success it waits for mapManager.isUnMove to become true before reopening the
            // word.
            while (!mapManager.isUnMove)
            {
                yield return new WaitForEndOfFrame();
            }
            OpenWord();
        }
    }

    private void IsFinished(bool isFinish, float progress)
    {
        if (!CheckNetWork())
        {
            return;
        }
        // Progress 0 to 1 maps to a fill of 1 down to 0.1, so 0.5 gives 0.55.
        _currentAmount = 1 - 0.9f * progress;
        if (isFinish)
        {
            //开始解压
            if (!System.IO.Directory.Exists(GlobalDownLoadZipPath.GetWordUnZipPath()))
            {
                System.IO.Directory.CreateDirectory(GlobalDownLoadZipPath.GetWordUnZipPath());
            }
            startUnZip = true;
            ZipUtil.UnzipFile(singleWordZipPath, GlobalDownLoadZipPath.GetWordUnZipPath(), null, IsUnZip);
        }
        else if (progress == 1f)
        {
            isFail = true;
            isDownloading = false;
            CheckZipPackage.instance.Open();
            StopCoroutine(download);
            if (System.IO.File.Exists(singleWordZipPath))
            {
                System.IO.File.Delete(singleWordZipPath);
            }
        }
    }

    void IsUnZip(bool isFinish, float progress)
    {
        if (isFinish)
        {
            isAllDone = true;
            isDownloading = false;
            // The version is stored only after a finished unzip, and DownloadResult compares
            // against it.
            SystemUtil.WriteWordResourseVersion(word.id, GetServerVersion.GetResourseVersion(word.id, GameLevelType.LevelType.AncientChinese));
            if (System.IO.File.Exists(singleWordZipPath))
            {
                System.IO.File.Delete(singleWordZipPath);
            }
        }
    }

    bool CheckNetWork()
    {
        // Any change from the network type seen at download start aborts the download, even if the
        // new type still has a connection.
        if (NetWorkWindow.Instance.CheckNetWorkType() != workType)
        {
            isFail = true;
            isDownloading = false;
            NetWorkWindow.Instance.Show();
            StopCoroutine(download);
            if (System.IO.File.Exists(singleWordZipPath))
            {
                System.IO.File.Delete(singleWordZipPath);
            }
            return false;
        }
        return true;
    }
}
