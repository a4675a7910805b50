/*
 * Handles a reward item from a chest or an animal. Granting happens at once in ItemAdd, which adds
 * one of the item to the user's props and records it in Global.listItems. ScaleInit grows the item
 * from zero to a multiple of its prefab scale while Xuanfu hovers it. A click, or three seconds
 * after growth, sets isClick. Update then flies the item to the bag, notifies the chest or animal,
 * plays sounds, allows rest again and hides the item.
 */
using System.Collections;

using UnityEngine;

public class RewardItemController : MonoBehaviour
{
    /// <summary>
    /// Set by ScaleInit after its wait, and at once by InitNormal. Update reads it only after
    /// isClick.
    /// </summary>
    private Transform bagTrans;

    private bool isClick;
    /// <summary>
    /// Set on arrival so that Update does nothing further.
    /// </summary>
    private bool isInBag;

    private AnimalController animalController;
    private ChestController chest;

    private int itemid;
    private SzProps item;
    
    private Vector3 startPos;
    private Vector3 upPos;
    private bool isUp;

    private int speed = 25;
    private float bigSpeed = 5;
    private float xuanfuSpeed = 0.5f;

    private void Start()
    {
        startPos = transform.position;
        upPos = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);

        StartCoroutine(Xuanfu());
    }

    /// <summary>
    /// Hovers the item 0.5 units up and back until it is collected. It runs in parallel with
    /// ScaleInit, which changes only the scale.
    /// </summary>
    IEnumerator Xuanfu()
    {
        while (!isClick)
        {
            if (isUp)
            {
                transform.position = Vector3.MoveTowards(transform.position, startPos, xuanfuSpeed * Time.deltaTime);

                if (transform.position.y < startPos.y + 0.02f)
                {
                    isUp = false;
                }
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, upPos, xuanfuSpeed * Time.deltaTime);

                if (transform.position.y > upPos.y - 0.02f)
                {
                    isUp = true;
                }
            }

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(float waitTime, Transform bag, ChestController chest, int itemid)
    {
        // Chest rewards wait waitTime, then grow to ten times the prefab scale. The chest is
        // closed on arrival.
        this.chest = chest;

        ItemAdd(itemid);

        StartCoroutine(ScaleInit(waitTime, bag, 10));
    }

    /// <summary>
    /// Animal rewards start almost at once and grow to six times the prefab scale.
    /// animalController.EndGive is called on arrival.
    /// </summary>
    public void InitNormal(AnimalController animalController, Transform bag, int itemid)
    {
        this.animalController = animalController;
        bagTrans = bag;

        ItemAdd(itemid);

        StartCoroutine(ScaleInit(0.03f, bag, 6));
    }

    private void ItemAdd(int itemid)
    {
        this.itemid = itemid;

        // The item is credited here, before it is shown or collected.
        DataUserProps.ModifyUserItem(itemid, 1);

        item = DataItem.GetItemByID(itemid);

        MainItemSettlement itemTemp = new MainItemSettlement();
        itemTemp.id = item.id;
        switch (item.itemtype)
        {
            case ItemType.Head:
            case ItemType.Body:
            case ItemType.Shoes:
                itemTemp.itemSettlement = ItemSettlement.Cloth;
                break;
            // Use items are also reported to UI_UseItemManager, and are settled as ordinary items.
            case ItemType.Use:
                UI_UseItemManager.instance.ItemChange(item);
                itemTemp.itemSettlement = ItemSettlement.Item;
                break;
            default:
                itemTemp.itemSettlement = ItemSettlement.Item;
                break;
        }

        Global.listItems.Add(itemTemp);
    }

    IEnumerator ScaleInit(float waitTime, Transform bag, int bigOffect)
    {
        // The target is taken before the scale is zeroed. For example, a prefab scale of 0.1 with
        // a multiplier of 10 gives a target of 1.
        Vector3 vecBig = new Vector3(transform.localScale.x * bigOffect, transform.localScale.y * bigOffect, transform.localScale.z * bigOffect);
        transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(waitTime);
        bagTrans = bag;
        // Lerp only approaches the target. The loop therefore stops within 0.1 of it, and the
        // scale is then set exactly.
        while (Vector3.Distance(transform.localScale, vecBig) > 0.1f)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, vecBig, bigSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        transform.localScale = vecBig;
        // Starts the three-second timer for automatic collection only once growth has finished.
        StartCoroutine(WaitItem());
    }

    private void OnMouseDown()
    {
        // Destroying the collider prevents repeated clicks. Setting isClick starts the flight in
        // Update.
        Destroy(GetComponent<Collider>());
        isClick = true;
    }

    IEnumerator WaitItem()
    {
        yield return new WaitForSeconds(3);

        Destroy(GetComponent<Collider>());
        isClick = true;
    }

    private void Update()
    {
        // Waits for a click or the timer, and stops for good after arrival.
        if (!isClick || isInBag)
        {
            return;
        }

        // Moves 25 units per second toward the bag.
        transform.position = Vector3.MoveTowards(transform.position, bagTrans.position, speed * Time.deltaTime);

        if (transform.localScale.x > 0.1f)
        {
            // Shrinks linearly by one unit per second on each axis until the scale falls below
            // 0.1.
            transform.localScale = new Vector3(transform.localScale.x - Time.deltaTime, transform.localScale.y - Time.deltaTime, transform.localScale.z - Time.deltaTime);
        }
        if (Vector3.Distance(transform.position, bagTrans.position) < 0.1f)
        {
            // Set first so that this arrival branch runs only once.
            isInBag = true;

            // CloseChest runs as a coroutine on the chest itself. It keeps running after this
            // object is deactivated below, which would stop coroutines started here.
            if (chest != null && chest.gameObject.activeSelf)
            {
                chest.StartCoroutine(chest.CloseChest());
            }
            if (animalController != null)
            {
                animalController.EndGive();
            }

            // Clothing plays the cloth sound. Any other item plays its own clip, looked up by its
            // id.
            if (item.itemtype == ItemType.Body || item.itemtype == ItemType.Head || item.itemtype == ItemType.Shoes)
            {
                AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.ItemFindSound);
                AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.ClothSound);
            }
            else
            {
                AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.ItemFindSound);

                string path = GlobalResourcesPath.GetCommonAudioPath("Item");
                AudioManager.PlayWaitOrder(path, itemid.ToString());
                // Diamonds also update the diamond counter UI.
                if (itemid == (int)PropsType.DIAMOND)
                {
                    UI_DiamondsManager.instance.AddDiamonds();
                }
            }
            // Rest is allowed again only after the reward has arrived, and after a chest's reward
            // input too (an animal's reward only comes once input is free).
            if (chest != null)
            {
                Global.isOpenUI = false;
            }
            Global.isCanRest = true;
            // The item is deactivated rather than destroyed.
            gameObject.SetActive(false);
        }
    }

}
