/*
 * Builds one UI_UseItemController per usable item at Start and keeps them in a dictionary keyed by
 * item id. It also holds the shared currentUseItem slot that limits play to one item effect at a
 * time.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_UseItemManager : MonoBehaviour
{
    public static UI_UseItemManager instance;

    public GameObject objUseItemController;

    Dictionary<int, UI_UseItemController> dic_UseItems;

    [HideInInspector]
    public UI_UseItemController currentUseItem;

    void Awake()
    {
        instance = this;
        dic_UseItems = new Dictionary<int, UI_UseItemController>();
    }

    void Start()
    {
        // A null list leaves the bar empty; a repeated item id would make Dictionary.Add throw.
        List<SzUserProps> list = DataUserProps.GetUserItemsByTypeID(ItemType.Use);
        if (list == null)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            UI_UseItemController temp = Instantiate(objUseItemController, transform).GetComponent<UI_UseItemController>();
            temp.Init(list[i]);
            dic_UseItems.Add(list[i].Props.id, temp);
        }
    }

    /// <summary>
    /// Removes only the lookup entry; the calling controller hides its own object.
    /// </summary>
    public void UseDone(int id)
    {
        if (dic_UseItems.ContainsKey(id))
        {
            dic_UseItems.Remove(id);
        }
    }

    public bool CheckItem(int id)
    {
        return dic_UseItems.ContainsKey(id);
    }

    public void UseItem(int id)
    {
        if (dic_UseItems.ContainsKey(id))
        {
            dic_UseItems[id].UseItem();
        }
    }

    /// <summary>
    /// A known id gains one unit on its existing button. Otherwise, for example after UseDone has
    /// removed the entry, the user's record is fetched and a new button is created.
    /// </summary>
    public void ItemChange(SzProps item)
    {
        if (dic_UseItems.ContainsKey(item.id))
        {
            dic_UseItems[item.id].ItemChange();
        }
        else
        {
            SzUserProps temp_item = DataUserProps.GetUserItemByprops_id(item.id, DataUserInfo.GetUserId());
            UI_UseItemController temp = Instantiate(objUseItemController, transform).GetComponent<UI_UseItemController>();
            temp.Init(temp_item);
            dic_UseItems.Add(temp_item.Props.id, temp);
        }
    }
}
