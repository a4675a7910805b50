/*
 * Runs the startup chain after the intro. Check shows the loading text, keeps the managers object
 * across scene loads and starts the version check. Each callback then starts the next step: the
 * update manager, the database check, a device check chosen by the database result, and finally
 * the main scene load.
 */
using UnityEngine;

public class StartGameController : MonoBehaviour
{
    public GameObject managers;
    public UpdateManager updateManager;
    public GameObject CheckAssetsLoad;

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = Global.Fps;
        // A value of -1 is SleepTimeout.NeverSleep, which keeps the screen on.
        Screen.sleepTimeout = -1;
        CheckAssetsLoad.SetActive(false);
    }
    public void Check()
    {
        CheckAssetsLoad.SetActive(true);
        DontDestroyOnLoad(managers);
        VersionCheckWindow.Instance.CheckVersion(CheckBigVersionCallBack);
    }

    void CheckBigVersionCallBack()
    {
        updateManager.StartRun(CheckSmallVersionCallBack);
    }

    /// <summary>
    /// 检测小版本的升级
    /// </summary>
    public void CheckSmallVersionCallBack()
    {
        Singleton<SQLiteManager>.Instance.CheckDBdata(LoadData);
    }

    public void LoadData(bool callBack)
    {
        // True goes to CheckAgainLogin and false to the server device check; both then call
        // CheckUserLoginCallBack.
        if (callBack)
        {
            //提示用户重新登录
            CheckUserLoginDevice.instance.CheckAgainLogin(CheckUserLoginCallBack);

        }
        else
        {
            CheckUserLoginDevice.instance.Check(CheckUserLoginCallBack);
        }
    }

    /// <summary>
    /// 检测用户是否在当前设备登陆
    /// </summary>
    /// <param name="isAlterLoginWindow"></param>
    public void CheckUserLoginCallBack(bool isAlterLoginWindow)
    {
        GetServerCheck.instance.GetCheck();

        GetServerCheck.instance.GetCheckOrder();

        LoadSceneToMain();
    }
    public void LoadSceneToMain()
    {
        LoadSceneManager.LoadScene(Global.Scene_Main);
    }
}
