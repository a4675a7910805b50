/*
 * One button in the usable-item bar, bound to a user's item record. On click it applies the item's
 * effect, then lowers both the stored and the shown count. For the timed items 40 and 41, it
 * drains a radial mask over _maxTime seconds before reverting the effect. Only one item effect can
 * be active at a time: UseItem refuses while UI_UseItemManager.instance.currentUseItem is set,
 * claims that slot on success, and Update releases it when a timer ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_UseItemController : MonoBehaviour
{
    public Button buttonUse;
    public Image imageItem;
    public Text textCount;
    public Image imageMask;

    SzUserProps item;

    public SzUserProps Item
    {
        get { return item; }
    }

    /// <summary>
    /// Seconds of non-UI time a timed item stays active; Update drains the mask from 1 to 0 at
    /// deltaTime / _maxTime per frame, so 60 gives one minute, paused while Global.isOpenUI is set.
    /// </summary>
    public float _maxTime = 60;
    bool isUsing;

    void Awake()
    {
        buttonUse.onClick.AddListener(UseItem);
        // The mask starts empty, so the icon shows no cooldown until an item is used.
        imageMask.fillAmount = 0;
    }

    public void Init(SzUserProps szProps)
    {
        item = szProps;
        textCount.text = item.Num.ToString();
        string path = GlobalResourcesPath.GetCommonImagePath("Item");
        // Icon and mask use the same sprite, named by the item id plus "Use"; id 40 loads "40Use".
        imageItem.sprite = ResourcesManager.LoadSprite(path, item.Props.id.ToString() + "Use");
        imageMask.sprite = ResourcesManager.LoadSprite(path, item.Props.id.ToString() + "Use");
    }

    public void ItemChange()
    {
        // Adds exactly one unit and reactivates the button, which hides itself when the count
        // reaches 0.
        item.Num += 1;
        textCount.text = item.Num.ToString();
        gameObject.SetActive(true);
    }

    public void UseItem()
    {
        // While another controller holds the shared slot, the click is refused with a conflict
        // sound and nothing is consumed.
        if (UI_UseItemManager.instance.currentUseItem != null)
        {
            AudioManager.PlayConflict(Global.GlobalFolder, Global.ItemConflictSound);
            return;
        }

        switch (item.Props.id)
        {
            case 40: //道具：花瓣
                // Failed range or mount checks return before the count, the stored data or the
                // shared slot are touched.
                if (Vector3.Distance(PlayerLDController.instance.transform.position, PlayerXLController.instance.transform.position) > Global.UseDis )
                {
                    AudioManager.PlayConflict(Global.TaltanorAIFolder, Global.FarHuabanSound);
                    return;
                }
                PlayerLDController.instance.MoveType(true);
                string pathAudio = GlobalResourcesPath.GetCommonAudioPath("Item");
                AudioManager.Play(pathAudio, item.Props.id + "Bag");
                isUsing = true;
                imageMask.fillAmount = 1;
                break;
            case 41: //道具：龙葫芦
                PlayerXLController.instance.DragonTypeChange(item.Props.id, (int)DragonType.Big, true);
                isUsing = true;
                imageMask.fillAmount = 1;
                break;
            case 42: //道具：马铃声
                if (Vector3.Distance(PlayerLDController.instance.transform.position, PlayerXLController.instance.transform.position) > Global.UseDis)
                {
                    AudioManager.PlayConflict(Global.TaltanorAIFolder, Global.FarDragonSound);
                    return;
                }
                bool ismaOk = false;
                // Mounts the first entry in listZuoqi that is within UseDis of the player and
                // hides that mount's object.
                for (int i = 0; i < PlayerLDController.instance.listZuoqi.Count; i++)
                {
                    if (Vector3.Distance(PlayerLDController.instance.listZuoqi[i].transform.position, PlayerLDController.instance.transform.position) < Global.UseDis)
                    {
                        PlayerLDController.instance.listZuoqi[i].gameObject.SetActive(false);
                        PlayerLDController.instance.MoveMaType(true);
                        AudioManager.Play(GlobalResourcesPath.GetCommonAudioPath("Item"), item.Props.id + "Bag");
                        ismaOk = true;
                        break;
                    }
                }
                if (!ismaOk)
                {
                    AudioManager.PlayConflict(Global.TaltanorAIFolder, Global.FarMaSound);
                    return;
                }
                break;
            case 43: //道具:电池
                AudioManager.Play(GlobalResourcesPath.GetCommonAudioPath("Item"), item.Props.id + "Bag");
                PlayerXLController.instance.DragonTypeChange(item.Props.id, (int)DragonType.Fly, true);
                break;
        }
        // An id outside 40 to 43 applies no effect but still consumes one unit and claims the
        // slot. Ids 42 and 43 start no timer, so the slot stays claimed until UI_TreasureManager's
        // HuifuLD or HuifuXL clears it.
        DataUserProps.ModifyUserItem(item.Props.id, -1);
        item.Num -= 1;
        UI_UseItemManager.instance.currentUseItem = this;
        textCount.text = item.Num.ToString();
        // Only 42 and 43 are dropped from the manager and hidden here when the count reaches 0.
        // For example, Num going from 1 to 0 on id 42 removes it at once. Items 40 and 41 stay in
        // the manager's dictionary and hide when their timer ends, so a later ItemChange can show
        // them again.
        switch (item.Props.id)
        {
            case 42:
            case 43:
                if (item.Num == 0)
                {
                    UI_UseItemManager.instance.UseDone(item.Props.id);
                    gameObject.SetActive(false);
                }
                break;
        }
    }

    void Update()
    {
        if (Global.isOpenUI)
            return;

        if (isUsing)
        {
            imageMask.fillAmount -= Time.deltaTime / _maxTime;
            if (imageMask.fillAmount <= 0)
            {
                // Reverts the timed effect, frees the shared slot and plays the item's "End"
                // sound.
                switch (item.Props.id)
                {
                    case 40: //道具：花瓣
                        PlayerLDController.instance.MoveType(false, true);
                        break;
                    case 41: //道具：龙葫芦
                        PlayerXLController.instance.DragonTypeChange(0, (int)DragonType.Big);
                        break;
                }

                UI_UseItemManager.instance.currentUseItem = null;
                string pathAudio = GlobalResourcesPath.GetCommonAudioPath("Item");
                AudioManager.Play(pathAudio, item.Props.id + "End");
                isUsing = false;
                if (item.Num == 0)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
