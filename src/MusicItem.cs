/*
 * Drives one tile in the music list. It sets the tile's cover sprite and new badge from either a
 * user music record or a purchasable music record, and shows a download or a play control
 * depending on whether a local file exists for the music URL. A tap either starts a download
 * coroutine or hands the local file to the video player. Download progress comes back through
 * sliderValue, which first checks that the network type captured at tap time is unchanged; if it
 * changed, CheckNetWork stops the download, deletes the partial file and restores the download
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 音乐界面中的单个图标管理脚本
/// </summary>
public class MusicItem : MonoBehaviour
{
    public Button uiButton;
    public Button playButton;
    public Button downloadIcon;

    public Image uiImage;
    private int sort;
    private string url;
    private string videoName;

    /// <summary>
    /// Network type captured in OpenMusic when a download starts; every progress callback compares
    /// the current type against it.
    /// </summary>
    UserNetWorkType workType;
    public Image fillImage;
    public Image downImage;
    public Image newUI;
    private int index;
    private bool isView;
    private int musicID;

    void Awake()
    {
        // All three buttons go to OpenMusic, which itself chooses between download and playback,
        // so the tile behaves the same wherever it is tapped.
        uiButton.onClick.AddListener(OpenMusic);
        playButton.onClick.AddListener(OpenMusic);
        downloadIcon.onClick.AddListener(OpenMusic);

    }
    /// <summary>
    /// Sets up the tile from a user-owned music record; the new badge shows only while the record
    /// is not yet viewed.
    /// </summary>
    public void Init(SzUserMusic szUserMusic, int Index)
    {

        isView = szUserMusic.IsView;
        musicID = szUserMusic.Music.Id;
        if (isView)
            newUI.gameObject.SetActive(false);
        else
            newUI.gameObject.SetActive(true);

        index = Index;
        sort = szUserMusic.Music.Sort;
        url = szUserMusic.Music.Url;
        videoName = szUserMusic.Music.Name;
        fillImage.gameObject.SetActive(false);
        if (szUserMusic != null)
        {
            uiButton.enabled = true;
            // The sprite name is the index prefix plus (sort + 2) / 3 in integer division, so
            // three consecutive sort values share one picture. For example, sort 1 to 3 gives
            // 001Song1 and sort 4 gives 001Song2. An index outside 1 to 4 leaves the current
            // sprite.
            if (index == 1)
            {
                uiButton.GetComponent<Image>().sprite = ResourcesManager.LoadSprite(GlobalResourcesPath.GetSpriteMusicPath(), "001Song" + ((sort + 2) / 3).ToString());
            }
            else if (index == 2)
            {
                uiButton.GetComponent<Image>().sprite = ResourcesManager.LoadSprite(GlobalResourcesPath.GetSpriteMusicPath(), "002Song" + ((sort + 2) / 3).ToString());
            }
            else if (index == 3)
            {
                uiButton.GetComponent<Image>().sprite = ResourcesManager.LoadSprite(GlobalResourcesPath.GetSpriteMusicPath(), "003Song" + ((sort + 2) / 3).ToString());
            }
            else if (index == 4)
            {
                uiButton.GetComponent<Image>().sprite = ResourcesManager.LoadSprite(GlobalResourcesPath.GetSpriteMusicPath(), "004Song" + ((sort + 2) / 3).ToString());
            }

            // This local-file check decides which control shows: the download icon when the file
            // is missing, the play button when it is present.
            if (!PathUtil.isExistsMusicByUrl(url))
            {
                downImage.gameObject.SetActive(true);
                playButton.gameObject.SetActive(false);
            }
            else
            {
                downImage.gameObject.SetActive(false);
                playButton.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Clears the badge and progress, then re-reads local presence for the URL stored by the last
    /// Init or InitBuy call.
    /// </summary>
    public void Refresh()
    {
        newUI.gameObject.SetActive(false);
        fillImage.gameObject.SetActive(false);
        this.uiButton.enabled = true;

        if (!PathUtil.isExistsMusicByUrl(url))
        {
            downImage.gameObject.SetActive(true);
            playButton.gameObject.SetActive(false);
        }
        else
        {
            downImage.gameObject.SetActive(false);
            playButton.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Same set-up for a purchasable record, except that the new badge is always hidden and only
    /// index values 1 to 3 pick a sprite.
    /// </summary>
    public void InitBuy(SzMusic szMusic, int Index)
    {
        musicID = szMusic.Id;
        newUI.gameObject.SetActive(false);
        index = Index;
        sort = szMusic.Sort;
        url = szMusic.Url;
        videoName = szMusic.Name;
        fillImage.gameObject.SetActive(false);
        if (szMusic != null)
        {
            uiButton.enabled = true;
            if (index == 1)
            {
                uiButton.GetComponent<Image>().sprite = ResourcesManager.LoadSprite(GlobalResourcesPath.GetSpriteMusicPath(), "001Song" + ((sort + 2) / 3).ToString());
            }
            else if (index == 2)
            {
                uiButton.GetComponent<Image>().sprite = ResourcesManager.LoadSprite(GlobalResourcesPath.GetSpriteMusicPath(), "002Song" + ((sort + 2) / 3).ToString());
            }
            else if (index == 3)
            {
                uiButton.GetComponent<Image>().sprite = ResourcesManager.LoadSprite(GlobalResourcesPath.GetSpriteMusicPath(), "003Song" + ((sort + 2) / 3).ToString());
            }

            if (!PathUtil.isExistsMusicByUrl(url))
            {
                downImage.gameObject.SetActive(true);
                playButton.gameObject.SetActive(false);
            }
            else
            {
                downImage.gameObject.SetActive(false);
                playButton.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// If the file is missing, checks the network, shows the network window and stops when there is
    /// none, and otherwise starts the download. If the file is present, stops audio, plays it
    /// through VideoManager and marks the record viewed by id.
    /// </summary>
    public void OpenMusic()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);

        if (!PathUtil.isExistsMusicByUrl(url))
        {
            // Kept in workType so that later progress callbacks can detect a switch of network
            // type in the middle of a download.
            workType = NetWorkWindow.Instance.CheckNetWorkType();

            if (workType == UserNetWorkType.None)
            {
                NetWorkWindow.Instance.Show();
                return;
            }

            fillImage.gameObject.SetActive(true);
            string musicDataPath = PathUtil.getMusicDataPath();
            // The saved file name is the URL's last path segment; a URL ending in /songs/a.mp4
            // saves as a.mp4.
            string[] urlSplit = url.Split('/');
            downImage.gameObject.SetActive(false);
            StartCoroutine(DownLoadUtil.DownloadAndSave(url, musicDataPath, urlSplit[urlSplit.Length - 1], sliderValue));
        }
        else
        {
            AudioManager.StopAudio(true, false, false, true);
            AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);

            VideoManager.instance.Init(PathUtil.getMusicLocalPathByUrl(url), videoName);

            newUI.gameObject.SetActive(false);
            DataUserMusic.UpdateUserMusicView(musicID);
        }
    }

    /// <summary>
    /// Progress callback from DownloadAndSave. isFinish true means success. isFinish false with
    /// progress exactly 1 counts as failure: it opens the zip package dialog and shows the download
    /// icon again.
    /// </summary>
    void sliderValue(bool isFinish, float progress)
    {
        if (!CheckNetWork())
        {
            return;
        }
        // The fill image's first child is the bar, and its fillAmount follows progress in the
        // range 0 to 1.
        fillImage.transform.GetChild(0).GetComponent<Image>().fillAmount = progress;
        if (isFinish)
        {
            fillImage.gameObject.SetActive(false);
            downImage.gameObject.SetActive(false);
            playButton.gameObject.SetActive(true);
        }
        else if (progress == 1)
        {
            CheckZipPackage.instance.Open();
            downImage.gameObject.SetActive(true);
            fillImage.gameObject.SetActive(false);
            playButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns false when the network type differs from the one captured in OpenMusic.
    /// StopAllCoroutines ends the download, and the partial file under the data path's music folder
    /// is deleted so the next tap starts again from scratch.
    /// </summary>
    private bool CheckNetWork()
    {
        if (workType != NetWorkWindow.Instance.CheckNetWorkType())
        {
            StopAllCoroutines();
            NetWorkWindow.Instance.Show();


            string[] urlSplit = url.Split('/');
            string path = PathUtil.getDataPath() + "/music/" + urlSplit[urlSplit.Length - 1];
            if (System.IO.File.Exists(path))
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(path);
                fileInfo.Delete();
            }
            downImage.gameObject.SetActive(true);
            fillImage.gameObject.SetActive(false);
            playButton.gameObject.SetActive(false);
            return false;
        }
        return true;
    }
}
