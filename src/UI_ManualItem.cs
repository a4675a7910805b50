/*
 * Shows one manual entry. Init loads its picture and type icon by id and caches the entry's clay
 * list, taking effect only on the first call; a tap passes that list to the main manager's
 * GotoClay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 手册中的单个物品
/// </summary>
public class UI_ManualItem : MonoBehaviour
{
    public Button buttonClick;
    public Image imageItem;
    public Image imageType;
    List<SzManualClay> listManualClay;
    void Awake()
    {
        buttonClick.onClick.AddListener(Click);
    }

    public void Init(SzManual manual)
    {
        if (listManualClay != null)
            return;
        listManualClay = DataManualClay.GetManualClaysByID(manual.id);
        imageItem.sprite = ResourcesManager.LoadSprite(GlobalResourcesPath.GetCommonImagePath("Manual"), manual.id.ToString());
        imageType.sprite = ResourcesManager.LoadSprite(GlobalResourcesPath.GetCommonImagePath("ManualType"), ((int)manual.manualtype).ToString());

    }

    private void Click()
    {
        UI_MainManager.instance.GotoClay(listManualClay);
    }
}
