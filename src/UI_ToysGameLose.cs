/*
 * Lose screen for toy games: Init records the toy panel, plays the lose sound and shows itself,
 * and Close hides both and resets shared state. The object must start active so that Start can
 * cache the main camera before hiding it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ToysGameLose : MonoBehaviour
{
    public bool isMainScene;
    public static UI_ToysGameLose instance;

    /// <summary>
    /// 点击关闭的按钮
    /// </summary>
    public Button buttonClose;
    /// <summary>
    /// 当前启动的玩具的对象
    /// </summary>
    GameObject objUI;
    /// <summary>
    /// 主摄像机
    /// </summary>
    Camera camMain;

    void Awake()
    {
        instance = this;
        buttonClose.onClick.AddListener(Close);
    }

    void Start()
    {
        gameObject.SetActive(false);
        camMain = Camera.main;
    }


    void Close()
    {
        // Outside the main scene, the main camera and Global.isOpenUI are restored; inside it they
        // are left alone.
        if (!isMainScene)
        {
            camMain.enabled = true;
            Global.isOpenUI = false;
        }
        AudioManager.PlayBGM(null, false, true);
        Global.isCanRest = true;
        objUI.SetActive(false);
        gameObject.SetActive(false);
    }

    public void Init(GameObject objUI)
    {
        this.objUI = objUI;
        AudioManager.Play(Global.GlobalFolder, Global.LoseSound);
        gameObject.SetActive(true);
    }


}
