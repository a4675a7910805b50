/*
 * Manual window that hides itself on Awake. Init shows it, plays the opening sound and, only on
 * the first call, creates one item per manual entry under the parent. Close re-enables resting,
 * clears the open-UI flag and restores the main camera.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
/// <summary>
/// 手册界面
/// </summary>
public class UI_ManualManager : MonoBehaviour
{
    public Button buttonClose;
    public GameObject objManualItem;
    public Transform transformParent;
    List<SzManual> list;

    void Awake()
    {
        buttonClose.onClick.AddListener(Close);
        gameObject.SetActive(false);
    }

    private void Close()
    {
        Global.isCanRest = true;
        Global.isOpenUI = false;
        UI_MainManager.instance.SetViewMainCam(true);
        gameObject.SetActive(false);

    }

    public void Init()
    {
        gameObject.SetActive(true);
        AudioManager.PlayConflict(Global.GlobalFolder, Global.StartManualSound, false);
        if (list != null)
            return;
        list = DataManual.GetManuals();
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = Instantiate(objManualItem, transformParent);
            go.GetComponent<UI_ManualItem>().Init(list[i]);
        }
    }
}
