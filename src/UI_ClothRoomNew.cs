/*
 * Runs a dressing room where the dragon model tries on hat, body and shoe items that the user owns
 * or can buy. Init loads the owned cloth props, sorts them into three category lists, finds each
 * slot's equipped item and renders all three. After that, the tab, left and right toggles move an
 * index within the active list and call HeadChange, BodyChange or DecorChange. Those methods
 * always refresh the icon and, through IsItemContain, switch between the owned panel and the price
 * panel, but they swap the model only when the item is owned or Global.isShield is set. Buying
 * charges the price shown in priceText, and leaving writes the recorded equipped ids back to the
 * dragon data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class UI_ClothRoomNew : MonoBehaviour
{
    /// <summary>
    /// LockButtonClick passes this the price and goes ahead with a purchase only when the returned
    /// flag is true.
    /// </summary>
    public UI_MainClothZuanShi uI_MainClothZuanShi;
    /// <summary>
    /// NoBuy fills this with the selected item's price, and LockButtonClick parses it back as an
    /// integer.
    /// </summary>
    public Text priceText;

    /// <summary>
    /// These two panels are shown one at a time: Buy shows buyObject for owned items, and NoBuy
    /// shows noBuyObject together with a price.
    /// </summary>
    public GameObject buyObject;
    public GameObject noBuyObject;

    public Toggle headButton;
    public Toggle bodyButton;
    public Toggle decorButton;
    public Toggle leftButton;
    public Toggle rightButton;
    public Toggle buyButton;
    public Toggle backButton;


    public Button voiceButton;
    public Button goButton;
    public Button closeButton;

    public Image equipIconNobuy;
    public Image equipIconBuy;


    /// <summary>
    /// All three category lists are rebuilt from Items on each Init. headIndex, bodyIndex and
    /// decorIndex are positions in these lists and wrap around at both ends.
    /// </summary>
    public List<SzProps> headItems;
    public List<SzProps> bodyItems;
    public List<SzProps> decorItems;
    public List<SzProps> Items;
    /// <summary>
    /// Only ButtonChange sets this. Its itemtype decides which list the left and right toggles step
    /// through.
    /// </summary>
    public SzProps currentItem;

    public int headIndex;
    public int bodyIndex;
    public int decorIndex;

    /// <summary>
    /// These hold prop ids, not list positions: the id equipped in each slot. They are updated
    /// whenever an owned item is shown or bought, and BackButtonClick writes them back to the
    /// dragon data.
    /// </summary>
    private int headOnIndex;
    private int bodyOnIndex;
    private int decorOnIndex;

    /// <summary>
    /// Holds the active tab. ButtonChange advances an index only when the pressed tab matches this
    /// value, and LockButtonClick uses it to choose the slot to buy for.
    /// </summary>
    CurrentClothState clothState;

    public Transform head;
    public Transform[] bodys;
    public Transform[] shoes;

    public Camera uiCam;
    public Animator dragonAnim;

    /// <summary>
    /// Owned cloth props keyed by prop id; the ownership checks in this class read only the keys.
    /// </summary>
    Dictionary<int, SzUserProps> dicClothUserItem;

    /// <summary>
    /// Init sets these to true, so the first ButtonChange for each slot shows the saved item
    /// without advancing.
    /// </summary>
    private bool isFristHead;
    private bool isFristBody;
    private bool isFristShoes;

    private void Awake()
    {

        headButton.onValueChanged.AddListener(HeadButtonClick);
        bodyButton.onValueChanged.AddListener(BodyButtonClick);
        decorButton.onValueChanged.AddListener(DecorButtonClick);
        backButton.onValueChanged.AddListener(BackButtonClick);
        leftButton.onValueChanged.AddListener(LeftButtonClick);
        rightButton.onValueChanged.AddListener(RightButtonClick);
        voiceButton.onClick.AddListener(VoiceButtonClick);
        goButton.onClick.AddListener(GoButtonClick);
        closeButton.onClick.AddListener(CloseButtonClick);
        buyButton.onValueChanged.AddListener(LockButtonClick);

    }

    public void Init()
    {
        // Switches the UI camera to orthographic; Back sets it back to perspective when the room
        // closes.
        uiCam.orthographic = true;
        gameObject.SetActive(true);
        isFristBody = true;
        isFristHead = true;
        isFristShoes = true;
        AudioManager.Play(Global.GlobalFolder, Global.ClothRoomOpenSound); //衣帽间开启音效
        AudioManager.Play(Global.GlobalFolder, Global.MainClickSound);
        AudioManager.PlayBGM(Global.GlobalFolder,Global.ClothRoomBGMSound,true,true);


        dicClothUserItem = DataUserProps.GetClothTypeUserItems();
        Items = new List<SzProps>();

        // Items is rebuilt from the owned props on every Init, so anything bought earlier shows up
        // as owned.
        foreach (KeyValuePair<int, SzUserProps> dic in dicClothUserItem)
        {
            Items.Add(dic.Value.Props);
        }

        headItems = new List<SzProps>();
        bodyItems = new List<SzProps>();
        decorItems = new List<SzProps>();
        //记录已装备的数据
        headOnIndex = DataUserDragon.GetDragonHat().PropsId;
        bodyOnIndex = DataUserDragon.GetDragonSkin().PropsId;
        decorOnIndex = DataUserDragon.GetDragonShoe().PropsId;

        //把物品分类存储到集合中
        for (int i = 0; i < Items.Count; i++)
        {
            // Props whose itemtype is not Head, Body or Shoes match no case in the switch and are
            // left out of every list.
            ItemType type = Items[i].itemtype;
            switch (type)
            {
                case ItemType.Head:
                    headItems.Add(Items[i]);
                    break;
                case ItemType.Body:
                    bodyItems.Add(Items[i]);
                    break;
                case ItemType.Shoes:
                    decorItems.Add(Items[i]);
                    break;

            }


        }
        //把各个集合中找到id和已装备的id相等的，并读取出来此时的id
        for (int i = 0; i < headItems.Count; i++)
        {
            // Only a match updates the index. For example, an equipped hat id found at position 2
            // sets headIndex to 2. If no item carries the equipped id, the index keeps its
            // previous value, which must still be in range for the list.
            if (headOnIndex == headItems[i].id)
            {
                headIndex = i;
            }

        }
        for (int i = 0; i < bodyItems.Count; i++)
        {
            if (bodyOnIndex == bodyItems[i].id)
            {
                bodyIndex = i;
            }
        }
        for (int i = 0; i < decorItems.Count; i++)
        {
            if (decorOnIndex == decorItems[i].id)

            {
                decorIndex = i;
            }
        }
        //初始化木偶
        ButtonChange(ItemType.Body);
        // Because of the isFrist flags, these three calls render each slot's equipped item without
        // stepping. Head goes last, so currentItem, and with it the left and right toggles, start
        // on hats. Each list must be non-empty, or the indexing throws.
        ButtonChange(ItemType.Shoes);
        ButtonChange(ItemType.Head);
        clothState = CurrentClothState.Head;
        // The selected tab is tinted grey at 150 (255 minus 105) and the other tabs are reset to
        // white; the tab handlers repeat this pattern.
        headButton.GetComponent<Image>().color = new Color32(255 - 105, 255 - 105, 255 - 105, 255);
        bodyButton.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        decorButton.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
    }

    /// <summary>
    /// Selects the current item for a slot and renders it. The first call for each slot after Init
    /// shows the stored index as it is. Later calls advance the index by one, wrapping to 0 after
    /// the last item, but only when that slot's tab is already active, because the click handlers
    /// set clothState after calling here. Example: with three hats, headIndex 2 and the hat tab
    /// active, pressing the hat tab again gives index 0; pressing it from the body tab keeps 2.
    /// </summary>
    public void ButtonChange(ItemType itemType)
    {
        switch (itemType)
        {
            case ItemType.Head:
                if (isFristHead)
                {
                    currentItem = headItems[headIndex];
                    HeadChange();
                    isFristHead = false;
                    // The early return means the first view never advances, even when clothState
                    // still names this slot from an earlier session.
                    return;
                }

                if (clothState == CurrentClothState.Head)
                {
                    if (headIndex == headItems.Count - 1)
                    {
                        headIndex = 0;
                    }
                    else
                    {
                        headIndex++;
                    }
                }
                currentItem = headItems[headIndex];
                HeadChange();
                break;

            case ItemType.Body:
                if (isFristBody)
                {
                    currentItem = bodyItems[bodyIndex];
                    BodyChange();
                    isFristBody = false;
                    return;
                }

                if (clothState == CurrentClothState.Body)
                {
                    if (bodyIndex == bodyItems.Count - 1)
                    {
                        bodyIndex = 0;
                    }
                    else
                    {
                        bodyIndex++;
                    }
                }
                currentItem = bodyItems[bodyIndex];
                BodyChange();
                break;

            case ItemType.Shoes:
                if (isFristShoes)
                {
                    currentItem = decorItems[decorIndex];
                    DecorChange();
                    isFristShoes = false;
                    return;
                }

                if (clothState == CurrentClothState.Decor)
                {
                    if (decorIndex == decorItems.Count - 1)
                    {
                        decorIndex = 0;
                    }
                    else
                    {
                        decorIndex++;
                    }
                }
                currentItem = decorItems[decorIndex];
                DecorChange();
                break;
        }
    }

    /// <summary>
    /// 处理模型穿戴改变逻辑
    /// </summary>
    private void HeadChange()
    {
        // The icons are set before the ownership check, so an unowned item still shows its picture
        // next to the price.
        string commonImagePath = GlobalResourcesPath.GetCommonImagePath("Item");
        equipIconNobuy.sprite = ResourcesManager.LoadSprite(commonImagePath, headItems[headIndex].id.ToString());
        equipIconBuy.sprite = ResourcesManager.LoadSprite(commonImagePath, headItems[headIndex].id.ToString());

        // Sets headOnIndex and shows the owned panel when the item is owned or Global.isShield is
        // set; otherwise it shows the price panel.
        IsItemContain(headItems[headIndex].id, currentItem.itemtype);

        // Unowned items outside shield mode stop here, which leaves the previously worn hat model
        // on the dragon.
        if (!dicClothUserItem.ContainsKey(headItems[headIndex].id) && !Global.isShield)
        {
            return;
        }

        if (head.childCount != 0)
        {
            // Destroy takes effect at frame end, so the children do not shift during the loop.
            for (int i = 0; i < head.childCount; i++)
            {
                Destroy(head.GetChild(i).gameObject);
            }
        }

        string dressPath = GlobalResourcesPath.GetDressPrefabPath();
        // The hat prefab's name is the prop id followed by "H", so id 1003 loads 1003H; it is
        // loaded from the dress prefab path and parented under head.
        GameObject obj = Instantiate(ResourcesManager.LoadObject(dressPath,
            headItems[headIndex].id.ToString() + "H"), head);

        if (obj.GetComponent<Renderer>())
        {
            // Reassigns the material's shader to the one Shader.Find returns for the same shader
            // name.
            obj.GetComponent<Renderer>().material.shader =
                Shader.Find(obj.GetComponent<Renderer>().material.shader.name);
        }
        // Only the object and its first child are moved to the UI layer; deeper children keep
        // their own layer.
        obj.layer = LayerMask.NameToLayer("UI");

        if (obj.transform.childCount > 0)
        {
            obj.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("UI");
        }
        equipIconNobuy.sprite = ResourcesManager.LoadSprite(commonImagePath, headItems[headIndex].id.ToString());
        equipIconBuy.sprite = ResourcesManager.LoadSprite(commonImagePath, headItems[headIndex].id.ToString());
    }

    /// <summary>
    /// 处理模型穿戴改变逻辑
    /// </summary>
    private void BodyChange()
    {
        string commonImagePath = GlobalResourcesPath.GetCommonImagePath("Item");
        equipIconNobuy.sprite = ResourcesManager.LoadSprite(commonImagePath, bodyItems[bodyIndex].id.ToString());
        equipIconBuy.sprite = ResourcesManager.LoadSprite(commonImagePath, bodyItems[bodyIndex].id.ToString());

        IsItemContain(bodyItems[bodyIndex].id, currentItem.itemtype);

        // As with hats, an unowned item outside shield mode leaves the current body texture in
        // place.
        if (!dicClothUserItem.ContainsKey(bodyItems[bodyIndex].id) && !Global.isShield)
        {
            return;
        }

        // Body items change textures rather than models. The texture named by the id followed by
        // "M" becomes both the main texture and the _EmissionMap of the first material on every
        // renderer in bodys.
        string dressPath = GlobalResourcesPath.GetDressImagePath();
        for (int i = 0; i < bodys.Length; i++)
        {
            bodys[i].GetComponent<SkinnedMeshRenderer>().materials[0].mainTexture =
                ResourcesManager.LoadTexture(dressPath, bodyItems[bodyIndex].id + "M");

            bodys[i].GetComponent<SkinnedMeshRenderer>().materials[0].SetTexture("_EmissionMap",
                ResourcesManager.LoadTexture(dressPath, bodyItems[bodyIndex].id + "M"));
        }

        equipIconNobuy.sprite = ResourcesManager.LoadSprite(commonImagePath, bodyItems[bodyIndex].id.ToString());
        equipIconBuy.sprite = ResourcesManager.LoadSprite(commonImagePath, bodyItems[bodyIndex].id.ToString());
    }

    /// <summary>
    /// 处理模型穿戴改变逻辑
    /// </summary>
    private void DecorChange()
    {
        string commonImgPath = GlobalResourcesPath.GetCommonImagePath("Item");
        equipIconNobuy.sprite = ResourcesManager.LoadSprite(commonImgPath, decorItems[decorIndex].id.ToString());
        equipIconBuy.sprite = ResourcesManager.LoadSprite(commonImgPath, decorItems[decorIndex].id.ToString());

        IsItemContain(decorItems[decorIndex].id, currentItem.itemtype);

        if (!dicClothUserItem.ContainsKey(decorItems[decorIndex].id) && !Global.isShield)
        {
            return;
        }

        // All old shoe children are queued for destruction before the new ones are created. Once
        // the frame ends, each anchor holds only the fresh instance.
        for (int i = 0; i < shoes.Length; i++)
        {
            if (shoes[i].childCount != 0)
            {
                for (int j = 0; j < shoes[i].childCount; j++)
                {
                    Destroy(shoes[i].GetChild(j).gameObject);
                }
            }
        }

        string dressPath = GlobalResourcesPath.GetDressPrefabPath();
        // Each anchor in shoes gets its own prefab, named by the id, then "S", then the anchor
        // index. For id 2005 and two anchors, that is 2005S0 and 2005S1.
        for (int i = 0; i < shoes.Length; i++)
        {
            GameObject obj = Instantiate(ResourcesManager.LoadObject(dressPath,
                (decorItems[decorIndex].id).ToString() + "S" + i.ToString()), shoes[i]);

            if (obj.GetComponent<Renderer>())
            {
                obj.GetComponent<Renderer>().material.shader =
                 Shader.Find(obj.GetComponent<Renderer>().material.shader.name);
            }
            obj.layer = LayerMask.NameToLayer("UI");

        }

        equipIconNobuy.sprite = ResourcesManager.LoadSprite(commonImgPath, decorItems[decorIndex].id.ToString());
        equipIconBuy.sprite = ResourcesManager.LoadSprite(commonImgPath, decorItems[decorIndex].id.ToString());
        IsItemContain(decorItems[decorIndex].id, currentItem.itemtype);
    }

    /// <summary>
    /// 帽子按钮点击处理
    /// </summary>
    private void HeadButtonClick(bool Value)
    {
        // Ignores multi-touch presses and the false callback sent when the toggle turns off, so
        // only a toggle turning on does anything.
        if (Input.touchCount > 1 || !Value)
        {
            return;
        }
        //播放衣服选择按钮的时候的音效
        AudioManager.Play(Global.GlobalFolder, Global.ClothButtonClickSound);
        headButton.GetComponent<Image>().color = new Color32(255 - 105, 255 - 105, 255 - 105, 255);
        bodyButton.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        decorButton.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        // The animator bools set by the tab handlers stay true until BackButtonClick clears all
        // three.
        dragonAnim.SetBool("isCap", true);
        // ButtonChange runs before clothState is updated, so the index advances only when this tab
        // was already active; the body and decor tabs use the same order.
        ButtonChange(ItemType.Head);
        clothState = CurrentClothState.Head;
    }

    /// <summary>
    /// 身体按钮点击处理
    /// </summary>
    private void BodyButtonClick(bool Value)
    {
        if (Input.touchCount > 1 || !Value)
        {
            return;
        }
        AudioManager.Play(Global.GlobalFolder, Global.ClothButtonClickSound);
        headButton.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        bodyButton.GetComponent<Image>().color = new Color32(255 - 105, 255 - 105, 255 - 105, 255);
        decorButton.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        dragonAnim.SetBool("isBody", true);
        ButtonChange(ItemType.Body);
        clothState = CurrentClothState.Body;
    }

    /// <summary>
    /// 装饰按钮点击处理
    /// </summary>
    private void DecorButtonClick(bool Value)
    {
        if (Input.touchCount > 1 || !Value)
        {
            return;
        }
        AudioManager.Play(Global.GlobalFolder, Global.ClothButtonClickSound);
        headButton.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        bodyButton.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        decorButton.GetComponent<Image>().color = new Color32(255 - 105, 255 - 105, 255 - 105, 255);
        dragonAnim.SetBool("isShoe", true);
        ButtonChange(ItemType.Shoes);
        clothState = CurrentClothState.Decor;
    }

    /// <summary>
    /// 左按钮点击处理
    /// </summary>
    private void LeftButtonClick(bool Value)
    {
        if (Input.touchCount > 1 || !Value)
        {
            return;
        }
        AudioManager.Play(Global.GlobalFolder, Global.ClothButtonClickSound);
        // The slot comes from currentItem, so the arrows act on the tab chosen last. Stepping back
        // wraps around: from index 0 it goes to the last item in the list.
        switch (currentItem.itemtype)
        {

            case ItemType.Head:
                if (headIndex == 0)
                {
                    headIndex = headItems.Count - 1;
                }
                else
                {
                    headIndex--;
                }
                HeadChange();
                break;

            case ItemType.Body:
                if (bodyIndex == 0)
                {
                    bodyIndex = bodyItems.Count - 1;
                }
                else
                {
                    bodyIndex--;
                }
                BodyChange();
                break;

            case ItemType.Shoes:
                if (decorIndex == 0)
                {
                    decorIndex = decorItems.Count - 1;
                }
                else
                {
                    decorIndex--;
                }
                DecorChange();
                break;
        }
    }

    /// <summary>
    ///  右按钮点击处理
    /// </summary>
    private void RightButtonClick(bool Value)
    {
        if (Input.touchCount > 1 || !Value)
        {
            return;
        }
        AudioManager.Play(Global.GlobalFolder, Global.ClothButtonClickSound);
        // Steps forward with wrap-around: at the last index it goes back to 0.
        switch (currentItem.itemtype)
        {

            case ItemType.Head:
                if (headIndex == headItems.Count - 1)
                {
                    headIndex = 0;
                }
                else
                {
                    headIndex++;
                }
                HeadChange();
                break;

            case ItemType.Body:
                if (bodyIndex == bodyItems.Count - 1)
                {
                    bodyIndex = 0;
                }
                else
                {
                    bodyIndex++;
                }
                BodyChange();
                break;

            case ItemType.Shoes:
                if (decorIndex == decorItems.Count - 1)
                {
                    decorIndex = 0;
                }
                else
                {
                    decorIndex++;
                }
                DecorChange();
                break;
        }
    }

    /// <summary>
    /// 退出按钮点击处理
    /// </summary>
    private void BackButtonClick(bool Value)
    {
        if (Input.touchCount > 1 || !Value)
        {
            return;
        }
        AudioManager.StopAudio(true, true, true, true);

        // Writes the last owned or bought id for each slot back to the dragon. Leaving therefore
        // keeps the most recent owned item shown, not an unowned item that was only previewed.
        DataUserDragon.ChangeDragonHat(headOnIndex);
        DataUserDragon.ChangeDragonSkin(bodyOnIndex);
        DataUserDragon.ChangeDragonShoe(decorOnIndex);

        dragonAnim.SetBool("isCap", false);
        dragonAnim.SetBool("isBody", false);
        dragonAnim.SetBool("isShoe", false);

        // The rest runs in a coroutine, so the camera and canvas switch after the current frame
        // has rendered.
        StartCoroutine(Back());
    }

    IEnumerator Back()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        yield return new WaitForEndOfFrame();
        uiCam.orthographic = false;
        UI_MainManager.instance.canvasMain.renderMode = RenderMode.ScreenSpaceOverlay;
        // The main dragon is told its clothes changed only after BackButtonClick has saved the new
        // ids.
        XiaolongMainController.instance.ClothChanged();
        Global.isOpenUI = false;
        gameObject.SetActive(false);
        UI_MainManager.instance.SetViewMainCam(true);
        StatisticsManager.GetInstance().CommitStatisticsData("5");
    }

    /// <summary>
    /// 购买按钮点击处理
    /// </summary>
    private void LockButtonClick(bool Value)
    {
        // Only the turn-on callback buys. Unlike the other handlers, this one makes no multi-touch
        // check.
        if (!Value)
        {
            return;
        }
        // This empty record is stored as the dictionary value; the ownership checks read only the
        // key.
        SzUserProps userProps = new SzUserProps(); //准备更新进数据库的数据
        // Charges the price that NoBuy wrote to priceText; int.Parse throws if the text is not a
        // whole number.
        bool isEnough = uI_MainClothZuanShi.ChangeZuanShiNumber(int.Parse(priceText.text.ToString()));
        if (isEnough)
        {
            AudioManager.PlayConflict(Global.GlobalFolder, Global.BuyClothSound, false); //衣帽间购买物品音效
            // The slot comes from clothState, the active tab, rather than from currentItem.
            switch (clothState)
            {
                case CurrentClothState.Head:
                    // Records one unit of the item in the user props data, then adds its id to the
                    // local dictionary so later ownership checks see it. Dictionary.Add throws if
                    // the id is already a key.
                    DataUserProps.ModifyUserItem(headItems[headIndex].id, 1);

                    dicClothUserItem.Add(headItems[headIndex].id, userProps);
                    // These steps repeat HeadChange's model swap, because the item was unowned and
                    // its model was never rendered.
                    if (head.childCount != 0)
                    {
                        for (int i = 0; i < head.childCount; i++)
                        {
                            Destroy(head.GetChild(i).gameObject);
                        }
                    }

                    string dressPath = GlobalResourcesPath.GetDressPrefabPath();
                    GameObject obj = Instantiate(ResourcesManager.LoadObject(dressPath,
                        headItems[headIndex].id.ToString() + "H"), head);
                    if (obj.GetComponent<Renderer>())
                    {
                        obj.GetComponent<Renderer>().material.shader =
                            Shader.Find(obj.GetComponent<Renderer>().material.shader.name);
                    }
                    obj.layer = LayerMask.NameToLayer("UI");
                    if (obj.transform.childCount > 0)
                    {
                        obj.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("UI");
                    }

                    // The bought hat becomes the equipped id that BackButtonClick will save.
                    headOnIndex = headItems[headIndex].id;

                    break;
                case CurrentClothState.Body:
                    DataUserProps.ModifyUserItem(bodyItems[bodyIndex].id, 1);
                    dicClothUserItem.Add(bodyItems[bodyIndex].id, userProps);

                    string dressImgPath = GlobalResourcesPath.GetDressImagePath();

                    for (int i = 0; i < bodys.Length; i++)
                    {
                        bodys[i].GetComponent<SkinnedMeshRenderer>().materials[0].mainTexture =
                         ResourcesManager.LoadTexture(dressImgPath, bodyItems[bodyIndex].id + "M");

                        bodys[i].GetComponent<SkinnedMeshRenderer>().materials[0].SetTexture("_EmissionMap",
                        ResourcesManager.LoadTexture(dressImgPath, bodyItems[bodyIndex].id + "M"));
                    }

                    // The bought body becomes the equipped id that BackButtonClick will save.
                    bodyOnIndex = bodyItems[bodyIndex].id;
                    break;
                case CurrentClothState.Decor:
                    DataUserProps.ModifyUserItem(decorItems[decorIndex].id, 1);
                    dicClothUserItem.Add(decorItems[decorIndex].id, userProps);

                    for (int i = 0; i < shoes.Length; i++)
                    {
                        if (shoes[i].childCount != 0)
                        {
                            for (int j = 0; j < shoes[i].childCount; j++)
                            {
                                Destroy(shoes[i].GetChild(j).gameObject);
                            }
                        }
                    }

                    string decorPath = GlobalResourcesPath.GetDressPrefabPath();
                    for (int i = 0; i < shoes.Length; i++)
                    {
                        GameObject decorObj = Instantiate(ResourcesManager.LoadObject(decorPath,
                            decorItems[decorIndex].id.ToString() + "S" + i), shoes[i]);

                        if (decorObj.GetComponent<Renderer>())
                        {
                            decorObj.GetComponent<Renderer>().material.shader =
                                Shader.Find(decorObj.GetComponent<Renderer>().material.shader.name);
                        }
                        decorObj.layer = LayerMask.NameToLayer("UI");
                    }

                    // The bought shoes become the equipped id that BackButtonClick will save.
                    decorOnIndex = decorItems[decorIndex].id;
                    break;
            }
            // Shows the owned panel in place of the price panel.
            Buy();
        }
        else
        {
            // When the balance is too low, only a sound plays and nothing is recorded.
            AudioManager.PlayConflict(Global.GlobalFolder, Global.NoZuanshiSound, false);
        }
    }

    /// <summary>
    /// 关闭按钮点击处理
    /// </summary>
    private void CloseButtonClick()
    {
        if (Input.touchCount > 1)
        {
            return;
        }
        // Reactivates the dragon animator's object; GoButtonClick reuses this handler.
        dragonAnim.gameObject.SetActive(true);
    }

    /// <summary>
    /// 语音按钮点击处理
    /// </summary>
    private void VoiceButtonClick()
    {
        if (Input.touchCount > 1)
        {
            return;
        }
        AudioManager.PlayConflict(Global.GlobalFolder, Global.XunZhaoSound, false);
    }

    /// <summary>
    /// 搜找按钮点击处理
    /// </summary>
    private void GoButtonClick()
    {
        CloseButtonClick();
    }

    /// <summary>
    /// Shows the price panel and writes the price of the given slot's selected item into priceText,
    /// which LockButtonClick parses when buying.
    /// </summary>
    public void NoBuy(ItemType currentItemType)
    {
        buyObject.SetActive(false);
        noBuyObject.SetActive(true);
        switch (currentItemType)
        {
            case ItemType.Head:
                priceText.text = headItems[headIndex].price.ToString();
                break;

            case ItemType.Body:
                priceText.text = bodyItems[bodyIndex].price.ToString();
                break;

            case ItemType.Shoes:
                priceText.text = decorItems[decorIndex].price.ToString();
                break;
        }
    }

    public void Buy()
    {
        buyObject.SetActive(true);
        noBuyObject.SetActive(false);
    }

    /// <summary>
    /// Chooses between the owned panel and the price panel for an item. In shield mode every item
    /// counts as owned; otherwise an item is owned when its id is a key in dicClothUserItem. An
    /// owned item also becomes the slot's recorded equipped id, so browsing past an owned item
    /// changes what BackButtonClick saves.
    /// </summary>
    private void IsItemContain(int id, ItemType currentItemType)
    {
        if (Global.isShield)
        {
            switch (currentItemType)
            {
                case ItemType.Head:
                    headOnIndex = id;
                    break;
                case ItemType.Body:
                    bodyOnIndex = id;
                    break;
                case ItemType.Shoes:
                    decorOnIndex = id;
                    break;
            }

            Buy();
            return;
        }

        if (dicClothUserItem.ContainsKey(id) && dicClothUserItem != null)
        {
            switch (currentItemType)
            {
                case ItemType.Head:
                    headOnIndex = id;
                    break;
                case ItemType.Body:
                    bodyOnIndex = id;
                    break;
                case ItemType.Shoes:
                    decorOnIndex = id;
                    break;
            }
            Buy();
        }
        else
        {
            NoBuy(currentItemType);
        }
    }
}
