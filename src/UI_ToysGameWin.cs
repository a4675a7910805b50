/*
 * Win screen for toy games: Init shows one icon per item id, plays the win sound and opens the
 * screen. Close hides it and the game panel, restores music and Global.isCanRest, and outside the
 * main scene re-enables the main camera.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ToysGameWin : MonoBehaviour
{
    public bool isMainScene;
    public static UI_ToysGameWin instance;
    public Button buttonClose;
    /// <summary>
    /// 胜利获得的道具
    /// </summary>
    public List<Image> listItemImages;
    /// <summary>
    /// 道具挂载的父物体
    /// </summary>
    public Transform transItemParent;
    //当前的玩具的场景
    GameObject objGameUI;
    //主摄像机
    Camera camMain;
    int winPoint;
    void Awake()
    {
        instance = this;
        buttonClose.onClick.AddListener(Close);
    }

    private void Start()
    {
        gameObject.SetActive(false);
        camMain = Camera.main;
    }

    void Close()
    {
        if (!isMainScene)
        {
            camMain.enabled = true;
            Global.isOpenUI = false;
        }
        AudioManager.PlayBGM(null, false, true);
        Global.isCanRest = true;
        objGameUI.SetActive(false);
        gameObject.SetActive(false);
    }

    public void Init(List<int> listItemIDs,GameObject objGameUI)
    {
        this.winPoint = listItemIDs.Count;
        this.objGameUI = objGameUI;
        // Slots follow transItemParent's children: with 2 ids and 3 children, slots 0 and 1 show
        // items and slot 2 is hidden. Ids beyond the child count are not shown.
        for (int i = 0; i < transItemParent.childCount; i++)
        {
            if (i < listItemIDs.Count)
            {
                string path = GlobalResourcesPath.GetCommonImagePath("Item");
                // listItemImages is indexed like the children, so it needs an entry for each slot
                // used.
                listItemImages[i].sprite = ResourcesManager.LoadSprite(path, listItemIDs[i].ToString());
                transItemParent.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                transItemParent.GetChild(i).gameObject.SetActive(false);
            }
        }
        AudioManager.Play(Global.GlobalFolder, Global.WinSound);
        gameObject.SetActive(true);

    }





}
