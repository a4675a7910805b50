/*
 * Controls one island on the treasure map. Init sets the lock state, the word counter, the
 * purchase or download controls and whether the island's scene bundle is ready; Check acts on a
 * tap. Island 1 loads its scene directly, while other islands need a scene zip whose server
 * version matches the locally saved version and whose unpacked folder exists. A missing or
 * outdated scene is downloaded by DownloadSceneZip and unzipped through ZipUtil, and CheckDown
 * polls flags set by the callbacks to hide the overlay and the bar. A change of network type
 * during the download resets the island and deletes the partial zip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

/// <summary>
/// 主界面 宝物岛 岛屿
/// </summary>
public class UI_MainTreasureIsLand : MonoBehaviour
{
    private Button buttonLink;
    private Image imageIsland;
    private GameObject lockObj;
    private Text textNowCount;
    private Image imageLinePoint1;
    private Image imageLinePoint2;
    private GameObject imageInfoObj;
    private Color colorMask;
    public bool isLock;
    public int index = 0;
    /// <summary>
    /// Set when a scene load starts, and for island 4, after which Check ignores taps. It is
    /// cleared only when loading the scene bundle fails.
    /// </summary>
    private bool isClick = false;
    private int totalWordCount;
    private int nowIndex;
    private UI_MainTreasure ui_MainTreasure;
    public Button newButton;
    public GameObject downloadIcon;
    public Button downloadButton;
    /// <summary>
    /// True when the island can load its scene without a download; island 1 never needs one.
    /// </summary>
    private bool isDownSceneAssetbundle;
    public Image progressSceneBar;
    public GameObject progressBarObj;
    public GameObject PassUI;
    //敬请期待
    public GameObject waitOpen;
    //购买
    public Transform buyButton;

    UserNetWorkType workType;
    private string zipDownPath;
    private IEnumerator download;
    private string scenePath;

    /// <summary>
    /// These flags are shared between the unzip callback and CheckDown. isUnZipFinish stays true
    /// while waiting, unZipResult records success, and startUnZip begins the bar countdown.
    /// </summary>
    private bool startUnZip;
    private bool isUnZipFinish;
    private bool unZipResult;
    private float progress;
    /// <summary>
    /// Children are found by name, so the island prefab needs Lock, NewButton, Download, ImageInfo,
    /// ImagePoint1, ImagePoint2 and PassUI. Shopping may be absent, which is why buyButton is
    /// null-checked later.
    /// </summary>
    private void Awake()
    {
        lockObj = transform.Find("Lock").gameObject;
        newButton = transform.Find("NewButton").gameObject.GetComponent<Button>();
        newButton.onClick.AddListener(Check);
        downloadIcon = transform.Find("Download").gameObject;
        imageInfoObj = transform.Find("ImageInfo").gameObject;
        textNowCount = imageInfoObj.transform.Find("TextNowCount").GetComponent<Text>();
        imageLinePoint1 = transform.Find("ImagePoint1").GetComponent<Image>();
        imageLinePoint2 = transform.Find("ImagePoint2").GetComponent<Image>();
        downloadButton = downloadIcon.GetComponent<Button>();
        downloadButton.onClick.AddListener(Check);
        buttonLink = GetComponent<Button>();
        buttonLink.onClick.AddListener(Check);
        imageIsland = GetComponent<Image>();
        // The island's starting color serves as the locked mask color; unlocked islands are set to
        // white instead.
        colorMask = imageIsland.color;
        PassUI = transform.Find("PassUI").gameObject;
        buyButton = transform.Find("Shopping");
    }

    /// <summary>
    /// Re-runs Init with the values stored by the last Init call, so it must only run after Init.
    /// </summary>
    public void Reset()
    {
        Init(ui_MainTreasure, index, isLock, totalWordCount, nowIndex);
    }

    public void Init(UI_MainTreasure ui_MainTreasure, int index, bool isLock, int totalWordCount, int nowIndex)
    {
        //进度条
        progressBarObj = transform.Find("JindutiaoBG").gameObject;
        progressSceneBar = progressBarObj.transform.Find("JindutiaoScene").GetComponent<Image>();
        progressSceneBar.gameObject.SetActive(false);

        this.ui_MainTreasure = ui_MainTreasure;
        this.index = index;
        this.isLock = isLock;
        this.totalWordCount = totalWordCount;
        this.nowIndex = nowIndex;

        if (buyButton != null) buyButton.gameObject.SetActive(false);
        if (isLock)
        {
            lockObj.SetActive(true);
            imageIsland.color = colorMask;
            imageLinePoint1.color = colorMask;
            imageLinePoint2.color = colorMask;
            imageInfoObj.gameObject.SetActive(false);
            PassUI.SetActive(false);
            waitOpen.SetActive(false);
            downloadIcon.SetActive(false);
            newButton.gameObject.SetActive(false);
        }
        else
        {
            lockObj.SetActive(false);
            imageIsland.color = Color.white;
            imageLinePoint1.color = Color.white;
            imageLinePoint2.color = Color.white;
            imageInfoObj.gameObject.SetActive(true);
            // The pass badge shows once the player is past this island; for example, nowIndex 3
            // marks islands 1 and 2 as passed.
            PassUI.SetActive(nowIndex > index ? true : false);


            // Each island covers Global.StageWord words; index is 1-based, so island 2 covers the
            // words after the first StageWord.
            if (totalWordCount >= index * Global.StageWord)
            {
                textNowCount.text = Global.StageWord.ToString();
            }
            else if (totalWordCount <= (index - 1) * Global.StageWord)
            {
                textNowCount.text = "0";
            }
            else
            {
                // For a partly filled island this shows the words beyond the earlier islands. For
                // example, with a StageWord of 50, index 2 and 70 words, it shows 70 - 50 = 20.
                textNowCount.text = (totalWordCount - (index - 1) * Global.StageWord).ToString();
            }

            // Island 4 only shows the waiting sign and blocks taps through isClick, returning
            // before the version checks below.
            if (index == 4)
            {
                waitOpen.SetActive(true);
                downloadIcon.SetActive(false);
                newButton.gameObject.SetActive(false);
                isClick = true;
                return;
            }
            else
            {
                waitOpen.SetActive(false);
                // Without the word purchase, the shop button replaces the download icon; the
                // version checks below can still turn the icon back on.
                if (!Global.dicUserOrder[UserOrderType.Word].isBuy && buyButton != null)
                {
                    buyButton.gameObject.SetActive(true);
                    downloadIcon.SetActive(false);
                }
                else if (Global.dicUserOrder[UserOrderType.Word].isBuy && buyButton != null)
                {
                    buyButton.gameObject.SetActive(false);
                    downloadIcon.SetActive(true);
                }
            }

            isDownSceneAssetbundle = true;

            //如果版本文件中的版本和本地保存的地图版本不一致
            if (GetServerVersion.GetResourseVersion(index, 1) != SystemUtil.GetSceneResourseVersion(index)
                 && index != 1 && GetServerVersion.GetResourseVersion(index, 1) != string.Empty)
            {
                // With no unpacked folder the download icon shows; with an old folder the new
                // button marks an update instead. Both lead to a download on tap because
                // isDownSceneAssetbundle is false.
                if (!Directory.Exists(GlobalDownLoadZipPath.GetSceneUnZipPath() + "/scene" + index) && index != 1)
                {
                    downloadIcon.SetActive(true);
                    newButton.gameObject.SetActive(false);
                }
                else
                {
                    downloadIcon.SetActive(false);
                    newButton.gameObject.SetActive(true);
                }
                isDownSceneAssetbundle = false;
            }
            else
            {
                // When the versions match, the scene is ready only if its unpacked folder exists.
                if (!Directory.Exists(GlobalDownLoadZipPath.GetSceneUnZipPath() + "/scene" + index) && index != 1)
                {
                    isDownSceneAssetbundle = false;
                    downloadIcon.SetActive(true);
                }
                else
                {
                    isDownSceneAssetbundle = true;
                    downloadIcon.SetActive(false);
                }
                newButton.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Locked islands play a lock sound. Unlocked islands that need the bundle start a download and
    /// the CheckDown loop, while ready islands record statistics and load their scene.
    /// </summary>
    public void Check()
    {
        if (isClick)
        {
            return;
        }
        AudioManager.Play(Global.GlobalFolder, Global.ClickSound);

        isUnZipFinish = false;
        if (isLock)
        {
            AudioManager.PlayConflict(Global.GlobalFolder, Global.TreasureLockSound, false);
        }
        else
        {
            // Local zip path for the current server version; the unzip step reads it and then
            // deletes it.
            scenePath = GlobalDownLoadZipPath.GetSceneZipPath(index, GetServerVersion.GetResourseVersion(index, 1));
            if (!isDownSceneAssetbundle && index != 1)
            {
                workType = NetWorkWindow.Instance.CheckNetWorkType();
                if (workType == UserNetWorkType.None)
                {
                    NetWorkWindow.Instance.Show();
                    return;
                }
                DownloadSceneZip(index);
                StartCoroutine(CheckDown());
            }
            else
            {
                StatisticsManager.GetInstance().BeginStatisticsTime();
                StatisticsManager.GetInstance().CommitClickData("1");
                // Each branch blocks further taps once its scene load starts.
                if (index == 1)
                {
                    isClick = true;
                    LoadSceneManager.LoadScene("Treasure" + index);
                }
                else
                {
                    workType = NetWorkWindow.Instance.CheckNetWorkType();
                    if (workType == UserNetWorkType.None)
                    {
                        NetWorkWindow.Instance.Show();
                        return;
                    }
                    string sceneUrl = GlobalDownLoadZipPath.GetSceneUnZipPath() + "/scene" + index + "/" + "Treasure" + index + ".unity3d";
                    sceneUrl = "file://" + GlobalDownLoadZipPath.GetSceneUnZipPath() + "/scene" + index + "/" + "Treasure" + index + ".unity3d";
                    isClick = true;
                    StartCoroutine(GetABScene(sceneUrl));
                }
            }
        }
    }
    
    /// <summary>
    /// Waits frame by frame until an unzip callback clears isUnZipFinish, then removes the overlay.
    /// On failure it also shows the download icon again, with the bar refilled and hidden.
    /// </summary>
    private IEnumerator CheckDown()
    {
        isUnZipFinish = true;
        startUnZip = false;
        while (isUnZipFinish)
        {
            // The download leaves the bar at 1 - 1 × 0.8 = 0.2, so during unzip it drains from
            // there by the frame time.
            if (startUnZip) progressSceneBar.fillAmount -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        if (unZipResult)
        {
            ui_MainTreasure.zhedang.SetActive(false);
            progressSceneBar.gameObject.SetActive(false);
        }
        else
        {
            ui_MainTreasure.zhedang.SetActive(false);
            downloadIcon.SetActive(true);
            progressSceneBar.fillAmount = 1f;
            progressSceneBar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The scene's asset bundle is loaded from disk before LoadScene so that the scene can be found
    /// by name. On error, isClick is cleared so the island can be tapped again.
    /// </summary>
    private IEnumerator GetABScene(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            // The island can be tapped again.
            isClick = false;
        }
        else
        {
            AssetBundle bundle = www.assetBundle;
            LoadSceneManager.LoadScene("Treasure" + index);
        }
    }

    /// <summary>
    /// Shows the blocking overlay, makes sure the zip folder exists and removes any earlier file of
    /// the same name. The coroutine is kept in download so that CheckNetWork can stop it.
    /// </summary>
    public void DownloadSceneZip(int index)
    {
        string name = GlobalDownLoadZipPath.GetSceneZipName(index, GetServerVersion.GetResourseVersion(index, 1));
        ui_MainTreasure.zhedang.SetActive(true);
        zipDownPath = GlobalDownLoadZipPath.ZipFliePath();
        if (!Directory.Exists(zipDownPath))
            Directory.CreateDirectory(zipDownPath);
        else
        {
            string filePath = zipDownPath + "/" + name;
            if (File.Exists(filePath))
                File.Delete(filePath);
        }
        StartCoroutine(download = DownLoadUtil.DownloadAndSave(GlobalDownLoadZipPath.GetSceneZipUrl(index, GetServerVersion.GetResourseVersion(index, 1)), zipDownPath, name, IsSceneFinished));
    }
    /// <summary>
    /// 下载队列中一个项目下载完成后的回调
    /// </summary>
    /// <param name="isFinish"></param>
    /// <param name="progress"></param>
    private void IsSceneFinished(bool isFinish, float progress)
    {
        if (!CheckNetWork())
        {
            return;
        }
        downloadIcon.SetActive(false);
        newButton.gameObject.SetActive(false);
        progressSceneBar.gameObject.SetActive(true);
        // Download progress drains the bar from 1 to 0.2; progress 0.5 gives 1 - 0.4 = 0.6.
        progressSceneBar.fillAmount = 1f - progress * 0.8f;
        if (isFinish)
        {
            if (!Directory.Exists(GlobalDownLoadZipPath.GetSceneUnZipPath()))
            {
                Directory.CreateDirectory(GlobalDownLoadZipPath.GetSceneUnZipPath());
            }
            startUnZip = true;
            // Unzipping reports through IsSceneUnZip, which ends the CheckDown loop.
            ZipUtil.UnzipFile(scenePath, GlobalDownLoadZipPath.GetSceneUnZipPath(), null, IsSceneUnZip);
        }
        else if (!isFinish && progress == 1f)
        {
            progressSceneBar.fillAmount = 1f;
            progressSceneBar.gameObject.SetActive(false);
            isDownSceneAssetbundle = false;
            ui_MainTreasure.zhedang.SetActive(false);
            CheckZipPackage.instance.Open();
            Reset();
            return;
        }
    }
    /// <summary>
    /// 解压单个项目是否完成后的回调
    /// </summary>
    /// <param name="isFinish"></param>
    /// <param name="progress"></param>
    private void IsSceneUnZip(bool isFinish, float progress)
    {
        this.progress = progress;
        if (isFinish)
        {
            unZipResult = true;
            isUnZipFinish = false;
            isDownSceneAssetbundle = true;
            SystemUtil.WriteSceneResourseVersion(index, GetServerVersion.GetResourseVersion(index, 1));
            if (File.Exists(scenePath))
            {

                File.Delete(scenePath);
            }
        }
        else if (progress == 1f)
        {
            isUnZipFinish = false;
            unZipResult = false;
            if (File.Exists(scenePath))
            {
                File.Delete(scenePath);
            }
            return;
        }
    }
    /// <summary>
    /// On a change of network type since Check, shows the network window, drops the overlay and
    /// returns false so the callback stops. Reset runs first and recomputes isDownSceneAssetbundle,
    /// so the branch below sees the fresh value. While a download is still needed, it also stops
    /// the download coroutine and deletes the partial zip.
    /// </summary>
    private bool CheckNetWork()
    {
        if (NetWorkWindow.Instance.CheckNetWorkType() != workType)
        {
            NetWorkWindow.Instance.Show();
            ui_MainTreasure.zhedang.SetActive(false);
            Reset();
            if (!isDownSceneAssetbundle)
            {
                StopCoroutine(download);
                if (File.Exists(GlobalDownLoadZipPath.GetSceneZipPath(index, GetServerVersion.GetResourseVersion(index, 1))))
                {
                    File.Delete(GlobalDownLoadZipPath.GetSceneZipPath(index, GetServerVersion.GetResourseVersion(index, 1)));
                }
                return false;
            }
            else
            {
                return false;
            }
        }
        return true;
    }
}
