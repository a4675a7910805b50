using UnityEngine;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;
using System;
using UnityEngine.UI;

/// <summary>
/// Drives the resource update screen. StartRun stores a completion callback, builds the config URL
/// from the update server address and the platform name, and asks a new FileUpdateMgr to check
/// which files need updating. Once the check reports back, the download starts, and when the
/// download finishes the stored callback runs. Each frame while an update is needed, Update shows
/// the progress bar and copies the progress into the image fill.
/// </summary>
public class UpdateManager : MonoBehaviour {
    private FileUpdateMgr mgrUpdate;
    public Image progressSlider;
    public GameObject checkObj;
    public GameObject jindutiao;
    private Action action;
    private string serverConfigPath;
    void Awake() {
        gameObject.SetActive(true);
        // The progress bar stays hidden until Update sees that an update is needed.
        jindutiao.SetActive(false);
    }

    void Start() {
    }

    /// <summary>
    /// 开始运行
    /// </summary>
    /// <param name="action"></param>
    public void StartRun(Action action) {
        this.action = action;
        serverConfigPath = Global.UpdateServer_URL + "/" + PlaformUtil.GetPlatformName();
        mgrUpdate = new FileUpdateMgr(); //init
        CheckHowManyFileNeedUpdate();
    }

    // Update is called once per frame
    void Update() {
        // mgrUpdate is null until StartRun runs, so Update does nothing before then.
        if (mgrUpdate != null && mgrUpdate.needUpdate) {
            Debug.Log(mgrUpdate.progress);
            jindutiao.SetActive(true);
            progressSlider.fillAmount = mgrUpdate.progress;
        }
    }

    /// <summary>
    /// 检查下载更新资源
    /// </summary>
    private void CheckHowManyFileNeedUpdate() {
        //检查是否有文件需要更新
        mgrUpdate.Init(serverConfigPath, CheckFinish);
    }

    /// <summary>
    /// The float from the check is ignored; the download starts as soon as the check finishes.
    /// </summary>
    private void CheckFinish(float param) {
        mgrUpdate.StartUpdate(DownloadFinish, SingleDownloadFinish);
    }

    private void DownloadFinish() {
        action();
    }

    private void SingleDownloadFinish(string assetName) {
    }
}
