/*
 * Settlement screen checked at start. If Global.listItems holds rewards, it plays the settlement
 * clip unless a plot has ended, creates one icon per item grouped by type, and then empties the
 * shared list. Closing hides it and clears the open-UI flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

/// <summary>
/// 结算界面管理
/// </summary>
public class UI_SettlementManager : MonoBehaviour
{
    public AudioClip clipSettlement;
    public GameObject objSettlementItem;
    public Button buttonClose;
    public Transform tranParent;

    void Start()
    {
        buttonClose.onClick.AddListener(CLose);

        // An empty list hides the screen before isOpenUI is set, so no UI is marked open.
        if (Global.listItems.Count <= 0)
        {
            gameObject.SetActive(false);
            return;
        }
        if (!Global.isEndPlot)
        {
            AudioManager.Play(clipSettlement);
        }
        Init(Global.listItems);
        Global.isOpenUI = true;
    }
    /// <summary>
    /// Items are first bucketed by settlement type, keeping their order within each type, and then
    /// created bucket by bucket. Same-type icons therefore sit together: Word, Cloth, Word puts the
    /// two Word icons next to each other.
    /// </summary>
    public void Init(List<MainItemSettlement> listMainItemSettlements)
    {
        Dictionary<ItemSettlement, List<MainItemSettlement>> dicOfMainItemByItemSettlement = new Dictionary<ItemSettlement, List<MainItemSettlement>>();

        for (int i = 0; i < listMainItemSettlements.Count; i++)
        {
            if (dicOfMainItemByItemSettlement.ContainsKey(listMainItemSettlements[i].itemSettlement))
            {
                dicOfMainItemByItemSettlement[listMainItemSettlements[i].itemSettlement].Add(listMainItemSettlements[i]);
            }
            else
            {
                List<MainItemSettlement> list = new List<MainItemSettlement>();
                list.Add(listMainItemSettlements[i]);
                dicOfMainItemByItemSettlement.Add(listMainItemSettlements[i].itemSettlement, list);
            }
        }
        foreach (KeyValuePair<ItemSettlement, List<MainItemSettlement>> kvp in dicOfMainItemByItemSettlement)
        {
            foreach (MainItemSettlement m in kvp.Value)
            {
                GameObject go = Instantiate(objSettlementItem, tranParent);
                go.GetComponent<UI_SettlementItem>().Init(m);
            }
        }
        // Clearing the shared list means a later check of Global.listItems finds it empty, so the
        // same rewards are not shown twice.
        Global.listItems.Clear();
    }

    private void CLose()
    {
        gameObject.SetActive(false);
        Global.isOpenUI = false;
    }
}
