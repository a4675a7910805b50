/*
 * Opens a chest to reveal a word. It picks the word, makes sure that word's resource folder exists
 * locally and matches the server version, and downloads and unzips the zip if it does not. It then
 * plays the opening sprite animation and hands the word to UI_WordManager. The Open coroutine and
 * the download callbacks IsFinished and IsUnZip talk only through the isAllDone and isFail flags,
 * which Open polls once per frame. Close plays the animation backward and then tells the chest it
 * has been opened.
 */
using UnityEngine;
using Solretor.XingLin.Hatch;
using System.Collections;
using UnityEngine.UI;

public class UI_OpenWordUIController : MonoBehaviour {
    public Sprite[] spriteOpenWordArrs;
    private Image imageBg;
    /// <summary>
    /// Seconds each sprite frame stays on screen, in both the opening and the closing animation.
    /// </summary>
    public float speed = 0.2f;
    private ChestController chest;
    private Camera camMain;
    private Word word;
    private bool isAllDone;

    /// <summary>
    /// Open stops waiting and calls chest.OpenFail as soon as this becomes true. It is set when
    /// there is no network, when the server version list is empty, when the network type changes,
    /// or when a download fails.
    /// </summary>
    [HideInInspector]
    public bool isFail;
    private string wordzipPath;
    /// <summary>
    /// Kept so that CheckNetWork and IsFinished can stop the running download.
    /// </summary>
    private IEnumerator download;
    /// <summary>
    /// Network type captured when the download starts; CheckNetWork treats any later change as a
    /// failure.
    /// </summary>
    private UserNetWorkType workType;
    /// <summary>
    /// The early return lets Open call Start directly when the component has not initialized yet,
    /// without the fields being reset twice.
    /// </summary>
    private void Start()
    {
        if(imageBg != null)
        {
            return;
        }
        imageBg = GetComponent<Image>();
        imageBg.color = Color.clear;
        camMain = Camera.main;
    }
    
    public IEnumerator Open(ChestController chest)
    {
        if (TreasureManager.instance.IsSafe)
        {
            // When IsSafe is set, the word is picked from the current stage's sort range. For
            // example, sceneIndex 2 with StageWord 10 gives the range 11 to 20.
            word = ServiceWord.GetRandomWordBySortRange((TreasureManager.instance.sceneIndex - 1) * Global.StageWord + 1, TreasureManager.instance.sceneIndex * Global.StageWord);
        }
        else
        {
            word = ServiceWord.GetLastWord();
        }
        this.chest = chest;
        Global.isOpenUI = true;
        Global.isCanRest = false;
        // Folder where this word's unzipped resources are expected: the unzip root plus "/word"
        // and the word id.
        string path = GlobalDownLoadZipPath.GetWordUnZipPath() + "/word" + word.id;
        isAllDone = true;
        isFail = false;
        wordzipPath = GlobalDownLoadZipPath.GetSingleWordZipPath(word.id,GetServerVersion.GetResourseVersion(word.id,GameLevelType.LevelType.AncientChinese));
        LogManager.Clear();
        // Because && binds tighter than ||, this downloads when the folder is missing. It also
        // downloads when the server version differs from the locally stored version, but only if
        // the server version is not empty.
        if (!System.IO.Directory.Exists(path) || GetServerVersion.GetResourseVersion(word.id, GameLevelType.LevelType.AncientChinese) != SystemUtil.GetWordResourseVersion(word.id) && GetServerVersion.GetResourseVersion(word.id, GameLevelType.LevelType.AncientChinese).Length>0)
        {
            //WWW 从服务器下载
            isAllDone = false;
            chest.animaBaoxiangguai.SetBool("isDownload", true);
            string savePath = GlobalDownLoadZipPath.ZipFliePath();
            // If the zip folder is missing it is created; otherwise any leftover zip with this
            // word's versioned name is deleted first, so the download writes a fresh file.
            if (!System.IO.Directory.Exists(savePath))
            {
                System.IO.Directory.CreateDirectory(savePath);
            }
            else
            {
                path = savePath + "/" + GlobalDownLoadZipPath.GetSingleWordZipName(word.id, GetServerVersion.GetResourseVersion(word.id, GameLevelType.LevelType.AncientChinese));
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
            }
            workType = NetWorkWindow.Instance.CheckNetWorkType();
            // Both failure branches leave isAllDone false and set isFail, so the wait loop below
            // ends at once through chest.OpenFail.
            if (workType == UserNetWorkType.None)
            {
                isAllDone = false;
                isFail = true;
                NetWorkWindow.Instance.Show();
            }
            else if (GetServerVersion.serverAssetBunldesVersionList.Count == 0)
            {
                isAllDone = false;
                isFail = true;
                NetWorkWindow.Instance.Show();
            }
            else
            {
                // Registers itself with UI_TreasureManager only while the download runs; the
                // reference is cleared again once waiting ends.
                UI_TreasureManager.instance.ui_OpenWord = this;
                StartCoroutine(download = DownLoadUtil.DownloadAndSave(GlobalDownLoadZipPath.GetSingleWordZipUrl(word.id, GetServerVersion.GetResourseVersion(word.id, GameLevelType.LevelType.AncientChinese)), savePath, GlobalDownLoadZipPath.GetSingleWordZipName(word.id, GetServerVersion.GetResourseVersion(word.id, GameLevelType.LevelType.AncientChinese)), IsFinished));
            }
        }


        // When no download was needed, isAllDone is already true and this loop is skipped.
        // Otherwise it yields one frame at a time until the unzip callback sets isAllDone or a
        // failure sets isFail.
        while (!isAllDone)
        {
            if (isFail)
            {
                isAllDone = true;
                chest.OpenFail();
                break;
            }else
                yield return new WaitForEndOfFrame();
        }
        UI_TreasureManager.instance.ui_OpenWord = null;
        // The download animation is switched off on both the success and the failure path.
        chest.animaBaoxiangguai.SetBool("isDownload", false);

        if (!isFail)
        {
            // Plays the sprites forward, each for speed seconds; for example, 10 sprites at 0.2
            // take 2 seconds.
            int i = 0;
            if (imageBg == null)
                Start();
            imageBg.color = Color.white;
            while (i < spriteOpenWordArrs.Length)
            {
                imageBg.sprite = spriteOpenWordArrs[i++];
                yield return new WaitForSeconds(speed);
            }

            // The main camera stays off while the word UI is shown; CloseUI and UI_GameWin.Close
            // turn it back on.
            camMain.enabled = false;

            TreasureManager.instance.ReturnChestsState();
            imageBg.color = Color.clear;
            WordBihua bihua = ServiceWordBihua.GetWordBihuaByID(word.bihuaid);
            WordCard[] cards = ServiceWordCard.GetWordCardsByWordID(word.id);
            WordWrite write = ServiceWordWrite.GetWordWriteByWordID(word.id);
            WordSong song = ServiceWordSong.GetWordSongByWordID(word.id);
            UI_WordManager.instance.gameObject.SetActive(true);
            // Opens the word UI with the word, its cards and its song.
            UI_WordManager.instance.Init(word, cards, song, null, false);
            PlayerLDController.instance.LeaveBorad();
            UI_TreasureManager.instance.HuifuLD();


            // Records the revealed word as a Word settlement item in Global.listItems.
            MainItemSettlement _mis = new MainItemSettlement();
            _mis.id = word.id;
            _mis.packageid = word.packageid;
            _mis.text = word.word;
            _mis.itemSettlement = ItemSettlement.Word;
            Global.listItems.Add(_mis);
        }
        
    }

    /// <summary>
    /// Callback from the download. CheckNetWork runs first, so a network change aborts before
    /// anything is unzipped. On completion the zip is unzipped into the word root, with IsUnZip as
    /// the callback. A report that is not finished but has progress of exactly 1 counts as a
    /// failure: the download stops and the partial zip is deleted.
    /// </summary>
    private void IsFinished(bool isFinish, float progress)
    {
        if (!CheckNetWork())
        {
            return;
        }
        if (isFinish)
        {
            if (!System.IO.Directory.Exists(GlobalDownLoadZipPath.GetWordUnZipPath()))
            {
                System.IO.Directory.CreateDirectory(GlobalDownLoadZipPath.GetWordUnZipPath());
            }
            ZipUtil.UnzipFile(wordzipPath, GlobalDownLoadZipPath.GetWordUnZipPath(), null, IsUnZip);
        }
        else
        {
            if (progress == 1f)
            {
                isFail = true;
                StopCoroutine(download);
                if (System.IO.File.Exists(wordzipPath))
                {
                    System.IO.File.Delete(wordzipPath);
                }
            }
        }
    }

    /// <summary>
    /// Only a finished unzip matters. It releases Open's wait loop and stores the server version as
    /// the local one, so the next Open of this word skips the download. It also removes the zip.
    /// </summary>
    private void IsUnZip(bool isFinish, float progress)
    {
        if (isFinish)
        {
            isAllDone = true;
            SystemUtil.WriteWordResourseVersion(word.id, GetServerVersion.GetResourseVersion(word.id, GameLevelType.LevelType.AncientChinese));
            if (System.IO.File.Exists(wordzipPath))
            {
                System.IO.File.Delete(wordzipPath);
            }
        }
    }

    /// <summary>
    /// Returns false and fails the open when the current network type differs from the one captured
    /// at the start. The network window is shown only while Global.isOpenUI is still true.
    /// </summary>
    private bool CheckNetWork()
    {
        if (NetWorkWindow.Instance.CheckNetWorkType() != workType)
        {
            isFail = true;
            if (Global.isOpenUI)
            {
                NetWorkWindow.Instance.Show();
            }
            StopCoroutine(download);
            if (System.IO.File.Exists(wordzipPath))
            {
                System.IO.File.Delete(wordzipPath);
            }
            return false;
        }
        return true;
    }

    public void Close()
    {
        StartCoroutine(CloseUI());
    }
    /// <summary>
    /// Turns the camera back on, plays the end sound and plays the sprites from the last index down
    /// to 0. It calls chest.ChestOpened only after the last sprite has been shown.
    /// </summary>
    public IEnumerator CloseUI()
    {
        camMain.enabled = true;
        AudioClip audio = ResourcesManager.GetAudio(Global.GlobalFolder, Global.FourEndSound);
        AudioManager.PlayWaitOrder(audio, false, true);
        UI_TreasureManager.instance.HideButton(true);
        imageBg.color = Color.white;
        int i = spriteOpenWordArrs.Length - 1;
        while (i > -1)
        {
            imageBg.sprite = spriteOpenWordArrs[i--];
            yield return new WaitForSeconds(speed);
        }

        imageBg.color = Color.clear;
        chest.ChestOpened();
    }
}
