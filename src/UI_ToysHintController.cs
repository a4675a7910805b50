/*
 * Shows one hint child at a time, found by its HintType name, so every enum value used must match
 * a child's name. Update hides auto-closing hints whenever UI_ToysGameController.instance.isBegin
 * is false; the other hints stay until Close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ToysHintController : MonoBehaviour
{
    public static UI_ToysHintController instance;

    Dictionary<string, GameObject> dicHints;

    HintType currentHint;
    //是否需要自动关闭
    bool isNeedAudoClose;
    void Awake()
    {
        instance = this;
        dicHints = new Dictionary<string, GameObject>();
        for (int i = 0; i < transform.childCount; i++)
        {
            dicHints.Add(transform.GetChild(i).name, transform.GetChild(i).gameObject);
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void ChooseHint(HintType hintType,Vector2 pos,bool isNeedAudoClose=true)
    {
        this.isNeedAudoClose = isNeedAudoClose;
        currentHint = hintType;
        // Auto-closing hints are placed in world space; the others are placed relative to the
        // parent.
        if (isNeedAudoClose)
        {
            transform.position = pos;
        }
        else
        {
            transform.localPosition = pos;
        }
        dicHints[hintType.ToString()].SetActive(true);
    }

    /// <summary>
    /// 手动关闭提示对话
    /// </summary>
    public void Close()
    {
        dicHints[currentHint.ToString()].SetActive(false);
    }

    void Update()
    {
        if (!isNeedAudoClose)
        {
            return;
        }
        if (UI_ToysGameController.instance.isBegin)
        {
            return;
        }
        // Runs every frame, so an auto-closing hint is visible only while the game controller
        // reports isBegin.
        dicHints[currentHint.ToString()].SetActive(false);
    }
}
