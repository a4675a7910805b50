/*
 * A reward popup that picks one random item from listItems and adds it to the user's props. It
 * plays the find sound and then that item's own audio, sets the item sprite and shows itself.
 * While the popup is active, Update spins two transforms in opposite directions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_BookShelfItem : MonoBehaviour
{
    public static UI_BookShelfItem instance;
    public Button buttonClose;
    public Image imageItem;
    public Transform transformRotation;
    public Transform transformRotation2;

    public List<int> listItems;
    private UI_MainClothZuanShi ui_MainClothZuanshi;
    public int speed = 10;
    public int speed2 = 15;

    private void Awake()
    {
        instance = this;
        buttonClose.onClick.AddListener(Close);
    }

    private void Start()
    {
        Close();
    }

    void Close()
    {
        gameObject.SetActive(false);
        Global.isOpenFuxiUI = false;

    }

    public void Init()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Win2Sound);
        string ImagePath = GlobalResourcesPath.GetCommonImagePath("Item");
        string AudioPath = GlobalResourcesPath.GetCommonAudioPath("Item");
        
        // The int overload of Random.Range excludes the upper bound, so every index can be picked.
        // listItems must not be empty.
        int itemid = listItems[Random.Range(0, listItems.Count)];

        AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.ItemFindSound, false, true);

        AudioManager.PlayWaitOrder(AudioPath, itemid.ToString(), false, true);
        // Grants exactly one of the chosen item.
        DataUserProps.ModifyUserItem(itemid, 1);

        imageItem.sprite = ResourcesManager.LoadSprite(ImagePath, itemid.ToString());
        gameObject.SetActive(true);

    }

    private void Update()
    {
        // speed and speed2 are degrees per second, made frame-rate independent by Time.deltaTime.
        transformRotation.Rotate(speed * Vector3.forward * Time.deltaTime);

        transformRotation2.Rotate(speed2 * Vector3.back * Time.deltaTime);

    }
}
