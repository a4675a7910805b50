/*
 * Shows one word's card once its zip resource is on disk. Show picks the word from a numeric id,
 * and DownloadManager checks the network, then starts the download coroutine together with
 * DownloadResult. The callbacks IsFinished and IsUnZip set the shared isFail and isAllDone flags,
 * which DownloadResult polls each frame. DownloadResult keeps the loading image up for at least
 * _waitTimeMax seconds, then hides it. It opens the word UI only if unzipping finished, nothing
 * failed and isLeave is still false. A change of network type during the download stops it and
 * deletes the partial zip.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class ARAnimaManager : MonoBehaviour
{

    public GameObject imageDownload;
    public GameObject cardEffect;
    public GameObject hintButton;

    bool isDownloading = false;
    private bool isAllDone;
    private bool isFail;
    [HideInInspector]
    public bool isLeave;

    string singleWordName;
    string singleWordZipPath;
    string singleWordUrl;
    IEnumerator download;

    UserNetWorkType workType;

    [HideInInspector]
    public Word word;

    float _waitTime = 0;
    float _waitTimeMax = 2;

    /// <summary>
    /// 只是用来展示双出卡牌
    /// </summary>
    public void Show(string id)
    {
        // A repeat call with the id of the word already held returns at once, so a card seen twice
        // does not restart the download; a different id first closes the ui_word_4_chang window.
        if (word != null)
        {
            if (word.id.ToString().Equals(id))
            {
                return;
            }
            else if(UI_WordManager.instance.ui_word_4_chang!=null)
            { 
                UI_WordManager.instance.ui_word_4_chang.Close();
            }
        }
        

        _waitTime = 0;
        hintButton.SetActive(false);
        Global.isHaveARCard = true;
        cardEffect.SetActive(true);

        // int.Parse needs a numeric id; ARAnimaController passes its parent's name here.
        word = ServiceWord.GetWordByID(int.Parse(id));

        DownloadManager();
    }
    private void DownloadManager()
    {
        try
        {
            string fileEndPath = string.Empty;

            imageDownload.gameObject.SetActive(true);

            isDownloading = true;
            isAllDone = false;
            // All three values use the same zipper resource version, so the saved file name, the
            // zip path unzipped later and the url refer to one package.
            singleWordName = GlobalDownLoadZipPath.GetSingleWordZipName(word.id, GetServerVersion.GetResourseVersion(word.id, GameModuleType.zipper));
            singleWordZipPath = GlobalDownLoadZipPath.GetSingleWordZipPath(word.id, GetServerVersion.GetResourseVersion(word.id, GameModuleType.zipper));
            singleWordUrl = GlobalDownLoadZipPath.GetSingleWordZipUrl(word.id, GetServerVersion.GetResourseVersion(word.id, GameModuleType.zipper));

            string dataPath = GlobalDownLoadZipPath.ZipFliePath();
            

            // A missing directory is created; otherwise any leftover file with the same name is
            // deleted so the download starts from nothing.
            if (!System.IO.Directory.Exists(dataPath))
                System.IO.Directory.CreateDirectory(dataPath);
            else
            {
                fileEndPath = dataPath + "/" + singleWordName;
                if (System.IO.File.Exists(fileEndPath))
                    System.IO.File.Delete(fileEndPath);
            }

            // The network type is stored so CheckNetWork can detect a change while the download
            // runs.
            workType = NetWorkWindow.Instance.CheckNetWorkType();

            // With no network, or with an empty server version list, the download is marked
            // failed.
            if (workType == UserNetWorkType.None)
            {
                isAllDone = false;
                isFail = true;
                isDownloading = false;
                NetWorkWindow.Instance.Show();
                // No wait loop runs here: the loading image and card effect go and the card can be
                // scanned again.
                imageDownload.gameObject.SetActive(false);
                cardEffect.SetActive(false);
                word = null;
            }
            else
            {
                if (GetServerVersion.serverAssetBunldesVersionList.Count == 0)
                {
                    isAllDone = false;
                    isFail = true;
                    isDownloading = false;
                    NetWorkWindow.Instance.Show();
                    imageDownload.gameObject.SetActive(false);
                    cardEffect.SetActive(false);
                    word = null;
                }
                else
                {
                    isFail = false;
                    // The enumerator is kept in download so IsFinished and CheckNetWork can stop
                    // it; DownloadResult runs alongside and waits on the flags.
                    StartCoroutine(download = DownLoadUtil.DownloadAndSave(singleWordUrl, dataPath, singleWordName, IsFinished));
                    StartCoroutine(DownloadResult());
                }
            }
        }
        catch (Exception e) {
            LogManager.Log(e.ToString());
        }
    }

    /// <summary>
    /// Runs in two phases. The first loop waits until IsUnZip sets isAllDone or a callback sets
    /// isFail. The second pads the wait so the loading image shows for at least _waitTimeMax
    /// seconds in total, counted from Show's reset of _waitTime. Example: unzip done at 0.5 s keeps
    /// the image another 1.5 s; done at 3 s ends at once.
    /// </summary>
    IEnumerator DownloadResult()
    {
        while (!isAllDone)
        {
            _waitTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            // isFail is read after the yield, so a failure reported during a frame ends the first
            // loop on the next frame.
            if (isFail)
                break;
        }

        while (_waitTime < _waitTimeMax)
        {
            _waitTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        isDownloading = false;
        imageDownload.gameObject.SetActive(false);

        cardEffect.SetActive(false);

        // isLeave, set by ARAnimaController.OnDisable, keeps the word UI closed when the card left
        // view during the download.
        if (isAllDone && !isFail && word != null && !isLeave)
        {
            WordBihua wordBihua = ServiceWordBihua.GetWordBihuaByID(word.bihuaid);
            WordCard[] cards = ServiceWordCard.GetWordCardsByWordID(word.id);
            WordWrite write = ServiceWordWrite.GetWordWriteByWordID(word.id);
            WordSong song = ServiceWordSong.GetWordSongByWordID(word.id);


            UI_WordManager.instance.gameObject.SetActive(true);

            UI_WordManager.instance.Init(word, cards, song, null,true);
        }
        // Clearing word after leaving lets the same card start a new Show instead of returning at
        // the id check.
        if (isLeave)
            word = null;
    }

    /// <summary>
    /// Download callback. A network change aborts first. On finish, the zip is unzipped into the
    /// word folder with IsUnZip as its callback. An unfinished report with progress 1 is treated as
    /// failure: isFail is set, the CheckZipPackage window opens, the download stops and the zip is
    /// deleted.
    /// </summary>
    private void IsFinished(bool isFinish, float progress)
    {
        if (!CheckNetWork()) return;

        if (isFinish)
        {
            if (!System.IO.Directory.Exists(GlobalDownLoadZipPath.GetWordUnZipPath()))
                System.IO.Directory.CreateDirectory(GlobalDownLoadZipPath.GetWordUnZipPath());
            ZipUtil.UnzipFile(singleWordZipPath, GlobalDownLoadZipPath.GetWordUnZipPath(), null, IsUnZip);
        }
        else if (progress == 1)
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

    /// <summary>
    /// Only the finished report acts: it sets isAllDone for DownloadResult, records the word's
    /// resource version and removes the zip; progress reports are ignored.
    /// </summary>
    private void IsUnZip(bool isFinish, float progress)
    {
        if (isFinish)
        {
            isAllDone = true;
            isDownloading = false;

            SystemUtil.WriteWordResourseVersion(word.id, GetServerVersion.GetResourseVersion(word.id, GameModuleType.zipper));

            if (System.IO.File.Exists(singleWordZipPath))
            {
                System.IO.File.Delete(singleWordZipPath);
            }

        }
    }

    /// <summary>
    /// Compares the current network type with the one stored when the download began; any change
    /// fails the download, stops it, shows the network window and deletes the partial zip.
    /// </summary>
    bool CheckNetWork()
    {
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
        else
        {
            return true;
        }
    }
}
