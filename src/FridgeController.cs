/*
 * Runs the fridge in the room. Init shows the close-up view and fills its slots with the user's
 * food, a long rightward swipe on the fridge then opens the door, and CloseDoor tears the view
 * down again. Init keeps every item it creates in listTempItem so CloseDoor can destroy them,
 * sparing the one item passed in. isClick blocks the swipe until Init has run, and isOpen blocks
 * input while the door is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FridgeController : MonoBehaviour
{
    public Animation anima;
    public Transform itemsParent;
    public GameObject lookObj;
    Camera lookCam;
    public GameObject buttonBack;

    BoxCollider clickCollider;
    bool isClick;
    bool isOpen;

    Vector2 clickPos;
    Vector2 mousePos;




    List<SzUserProps> listItems;
    List<GameObject> listTempItem;

    void Awake()
    {
        anima = GetComponent<Animation>();

        clickCollider = GetComponent<BoxCollider>();
        listTempItem = new List<GameObject>();
        lookCam = lookObj.GetComponentInChildren<Camera>();
        // The close-up camera gets a wider field of view on 4:3 screens.
        if (Global.screenRate == ScreenRate.Screen4_3)
        {
            lookCam.fieldOfView = 11;
        }
        else
        {
            lookCam.fieldOfView = 9;
        }
        buttonBack = GameObject.Find("Canvas_Front/ButtonClose_refrigerator");
    }

    void Start()
    {
        UI_MainManager.instance.fridge = this;
    }

    private void OnMouseDown()
    {
        if (isOpen)
        {
            return;
        }

        if (Input.touchCount > 1)
        {
            clickPos = Input.GetTouch(0).position;
        }
        else
        {
            clickPos = Input.mousePosition;
        }
    }
    private void OnMouseUp()
    {
        if (isOpen)
        {
            return;
        }
        if (Input.touchCount > 1)
        {
            mousePos = Input.GetTouch(0).position;
        }
        else
        {
            mousePos = Input.mousePosition;
        }
        // Opening needs Init to have run and the pointer to move more than 200 pixels right
        // between press and release. Leftward or shorter swipes do nothing.
        if (isClick && mousePos.x - clickPos.x > 200)
        {
            OpenDoor();
        }
    }

    public void Init()
    {
        isClick = true;
        lookObj.SetActive(true);
        AudioManager.PlayConflict(ResourcesManager.GetAudio(Global.GlobalFolder, Global.KitchenInitSound));
        UI_MainManager.instance.HideButton(true);
        listItems = DataUserProps.GetUserItemsByTypeID(ItemType.Food);
        // With no food every slot is hidden and no hint appears. The door can still open, and
        // OpenDoor then plays the no-food sound.
        if (listItems == null || listItems.Count == 0)
        {
            for (int i = 0; i < itemsParent.childCount; i++)
            {
                itemsParent.GetChild(i).gameObject.SetActive(false);
            }
            return;
        }
        UI_HintHandController.instance.Show(new Vector2(Global.ScreenWidth / 2 - 300, Global.ScreenHeight / 2), new Vector2(Global.ScreenWidth / 2 + 300, Global.ScreenHeight / 2), false, false, true);

        UI_MainManager.instance.ui_Fridge.gameObject.SetActive(false);
        string itemPath = GlobalResourcesPath.GetCommonPrefabPath("Item");
        string numberPath = GlobalResourcesPath.GetCommonImagePath("Number");
        // Slot i gets item i's prefab, named by its id plus Item, with the reward component
        // swapped for an EatFoodController. Spare slots are hidden, and items beyond the slot
        // count are not shown.
        for (int i = 0; i < itemsParent.childCount; i++)
        {
            if (i < listItems.Count)
            {
                GameObject obj = Instantiate(ResourcesManager.LoadObject(itemPath, listItems[i].Props.id.ToString() + "Item"), itemsParent.GetChild(i));
                listTempItem.Add(obj);
                Destroy(obj.GetComponent<RewardItemController>());
                EatFoodController controller = obj.AddComponent<EatFoodController>();
                controller.Init(this, listItems[i]);

                // The count is padded to two digits and each digit picks a sprite, so 7 becomes
                // 07. A count of 100 shows only its first two digits, 10.
                string nums = listItems[i].Num.ToString().PadLeft(2, '0');

                Sprite sp1 = ResourcesManager.LoadSprite(numberPath, nums.Substring(0, 1));
                Sprite sp2 = ResourcesManager.LoadSprite(numberPath, nums.Substring(1, 1));
                itemsParent.GetChild(i).GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = sp1;
                itemsParent.GetChild(i).GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sprite = sp2;

                itemsParent.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                itemsParent.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    private void OpenDoor()
    {
        // With the collider off, the fridge's own mouse handlers stop until CloseDoor turns it
        // back on.
        clickCollider.enabled = false;
        isOpen = true;
        anima.enabled = true;
        AudioManager.Play(Global.GlobalFolder, Global.FridgeOpenDoorSound);
        anima.Play("room_bingxiang_open");
        UI_HintHandController.instance.Close();
        if (listItems == null || listItems.Count == 0)
        {
            AudioManager.PlayConflict(Global.TaltanorAIFolder, Global.FoodNoHavaSound);
        }
    }

    public void CloseDoor(GameObject itemObj = null)
    {
        UI_HintHandController.instance.Close();
        if (itemObj != null)
        {
            listTempItem.Remove(itemObj);
        }
        for (int i = 0; i < listTempItem.Count; i++)
        {
            Destroy(listTempItem[i]);
        }
        listTempItem.Clear();

        lookObj.SetActive(false);
        Global.isOpenUI = false;
        clickCollider.enabled = true;
        isClick = false;
        UI_MainManager.instance.HideButton(false);
        if (buttonBack.activeSelf)
        {
            buttonBack.SetActive(false);
        }
        if (isOpen)
        {
            anima.enabled = true;
            AudioManager.Play(Global.GlobalFolder, Global.FridgeCloseDoorSound);
            anima.Play("room_bingxiang_close");
        }
        // waitClose runs in every case. It waits for any playing clip to end, then switches to the
        // idle clip and disables the Animation component.
        StartCoroutine(waitClose());
        isOpen = false;
    }
    IEnumerator waitClose()
    {
        while (anima.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        anima.Play("room_bingxiang");
        anima.enabled = false;
    }
}
