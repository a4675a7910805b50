/*
 * Lets the user delete downloaded content. Each ClearToggle selects one content folder, and
 * allChooseToggle tracks whether all of them are on. Clear shows a message, then a coroutine
 * deletes the zip folder plus every selected folder and hides the message five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class UI_ParentCentre_settings : MonoBehaviour
{

    public Button closeButton;
    public Button clearButton;
    public Text clearText;
    public Toggle[] ClearToggle;
    public Toggle allChooseToggle;
    /// <summary>
    /// The Clear and select-all listeners are added in Awake, and the per-item listeners are added
    /// in Start.
    /// </summary>
    void Awake() {
        clearButton.onClick.AddListener(Clear);
        allChooseToggle.onValueChanged.AddListener(AllChoose);
    }


    void Start()
    {
        closeButton.onClick.AddListener(CloseWindow);
        for (int i = 0; i < ClearToggle.Length; i++)
        {
            ClearToggle[i].onValueChanged.AddListener(choose);
        }
        clearText.gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// These two flags stop the toggle handlers from feeding back into each other: isAutoChoose
    /// makes AllChoose ignore a change that choose made to the select-all toggle, and
    /// isAutoChooseAll makes choose ignore the changes AllChoose makes to each item.
    /// </summary>
    bool isAutoChoose = false;
    bool isAutoChooseAll = false;
    public void AllChoose(bool value)
    {
        if (isAutoChoose)
        {
            isAutoChoose = false;
            return;
        }
        isAutoChooseAll = true;
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);

        for (int i = 0; i < ClearToggle.Length; i++)
        {
            ClearToggle[i].isOn = allChooseToggle.isOn;
        }
        isAutoChooseAll = false;
    }

    public void choose(bool value)
    {
        if (isAutoChooseAll)
        {
            return;
        }
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);

        // Example: with everything selected, unchecking one item sets isAutoChoose and turns
        // select-all off, and AllChoose then returns without touching the other items.
        if (!value && allChooseToggle.isOn)
        {
            print("全选关闭");
            isAutoChoose = true;
            allChooseToggle.isOn = false;
        }
        // This check reads indices 0 to 5, so ClearToggle needs at least six entries.
        if (ClearToggle[0].isOn && ClearToggle[1].isOn && ClearToggle[2].isOn && ClearToggle[3].isOn && ClearToggle[4].isOn && ClearToggle[5].isOn)
        {
            isAutoChoose = true;
            allChooseToggle.isOn = true;
            print("全选打开");
        }
    }

    void Clear()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        clearText.gameObject.SetActive(true);
        StartCoroutine(ClickClear());
    }
    IEnumerator ClickClear()
    {
        // The short wait lets the message be drawn before the synchronous deletes run.
        yield return new WaitForSeconds(0.3f);
        // The zip folder is removed on every clear, whatever is selected.
        ClearZipPackage();
        if (ClearToggle[0].isOn)
        {
            ClearWordPackage();
            print("清除字词");
        }

        if (ClearToggle[1].isOn)
        {
            ClearPoetryPackage();
            print("清除古诗");
        }

        if (ClearToggle[2].isOn)
        {
            ClearStoryPackage();
            print("清除绘本");
        }
        if (ClearToggle[3].isOn)
        {
            ClearShenhuaPackage();
            print("清除神话");
        }
        if (ClearToggle[4].isOn)
        {
            ClearMusicPackage();
            print("清除音乐");
        }
        if (ClearToggle[5].isOn)
        {
            ClearCygsPackage();
            print("清除成语故事");
        }

        yield return new WaitForSeconds(5);
        clearText.gameObject.SetActive(false);
    }


    /// <summary>
    /// Each Clear method deletes its folder recursively and does nothing when the folder does not
    /// exist.
    /// </summary>
    public void ClearWordPackage()
    {
        if (Directory.Exists(GlobalDownLoadZipPath.GetWordUnZipPath()))
            Directory.Delete(GlobalDownLoadZipPath.GetWordUnZipPath(), true);
    }

    public void ClearStoryPackage()
    {
        if (Directory.Exists(PathUtil.getStoryDataPath()))
            Directory.Delete(PathUtil.getStoryDataPath(), true);
    }


    public void ClearPoetryPackage()
    {
        if (Directory.Exists(PathUtil.getPoetryDataPath()))
            Directory.Delete(PathUtil.getPoetryDataPath(), true);
    }

    public void ClearMusicPackage()
    {
        if (Directory.Exists(PathUtil.getMusicDataPath()))
            Directory.Delete(PathUtil.getMusicDataPath(), true);
    }

    public void ClearShenhuaPackage()
    {
        if (Directory.Exists(PathUtil.getShenhuaDataPath()))
            Directory.Delete(PathUtil.getShenhuaDataPath(), true);
    }

    public void ClearCygsPackage()
    {
        if (Directory.Exists(PathUtil.getCygsDataPath()))
            Directory.Delete(PathUtil.getCygsDataPath(), true);
    }

    public void ClearZipPackage()
    {
        if (Directory.Exists(GlobalDownLoadZipPath.ZipFliePath()))
            Directory.Delete(GlobalDownLoadZipPath.ZipFliePath(), true);
    }

    void CloseWindow()
    {
        gameObject.SetActive(false);
    }
}
