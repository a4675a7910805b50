/*
 * Drives a chest whose creature, named baoxiangguai, watches the player, takes clicks, and reveals
 * and hands out a reward. Every 0.2 seconds Update reports visibility to TreasureManager and turns
 * the creature toward a nearby player. A short click goes through the power, bind, safe, review,
 * trouble and cage checks in OnMouseUp, then Open starts the open UI coroutine. ChestOpened either
 * rolls a task item through WaitTaskOpen or picks a reward in WaitOpen, and both finish with
 * CloseChest, which hides the chest. Global.isOpenUI and Global.isCanRest are shared flags that
 * pause input and rest while a sequence plays.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChestController : MonoBehaviour
{

    public Transform point;

    public GameObject obj_Chest;

    [HideInInspector]
    public GameObject obj_Baoxiangguai;

    public GameObject AnimalEffect;


    /// <summary>
    /// 控制动画
    /// </summary>
    [HideInInspector]
    public Animation animationZhua;

    /// <summary>
    /// 宝箱怪视图
    /// </summary>
    [HideInInspector]
    public Transform baoxiangguaiView;

    /// <summary>
    /// Only OpenFail writes this flag, and it sets it to false.
    /// </summary>
    bool isOpen = false;

    private GameObject obj_Stone;

    private UI_OpenWordUIController ui_Open;
    private IEnumerator openRoutine;

    [HideInInspector]
    public Animator animaBaoxiangguai;

    [HideInInspector]
    public Animator animaChest;

    private BoxCollider boxCollider;

    bool isOpening = false;

    /// <summary>
    /// 光柱
    /// </summary>
    private GameObject effectObj;

    /// <summary>
    /// Set when a click puts the chest in trouble. Until isOvercomeTroubled is also set, the chest
    /// ignores view checks, turning and opening.
    /// </summary>
    private bool isTroubled = false;

    private bool isOvercomeTroubled = false;

    /// <summary>
    /// ReturnState clears the trouble flags only while this is true.
    /// </summary>
    private bool isNeedReturn = true;

    private bool isCage = false;

    /// <summary>
    /// Set by Open so further clicks are ignored until OpenFail clears it.
    /// </summary>
    private bool isClick = false;

    private Vector3 chestDefaultPostion;

    private ItemOpenType itemOpenType;

    private bool isStone = false;

    /// <summary>
    /// World position saved on the click that may start trouble; ResetPostion moves the chest back
    /// there.
    /// </summary>
    private Vector3 oldPostion;

    private float _timeCheckViewMax = 0.2f;
    private float _timeCheckView;

    private Vector2 clickPos;

    private Vector2 lastPos;

    private float lookSpeed = 0.2f;

    /// <summary>
    /// 宝箱怪初始化
    /// </summary>
    void Awake()
    {
        // The stone, creature, view pivot, glow effect and grab animation are all found by child
        // name or component, so the prefab must contain them.
        obj_Stone = GetComponentInChildren<StoneController>().gameObject;
        obj_Baoxiangguai = transform.Find("baoxiangguai").gameObject;
        baoxiangguaiView = transform.Find("BaoxiangguaiView");
        animaBaoxiangguai = obj_Baoxiangguai.GetComponent<Animator>();
        // Saved so TroubledState can snap the creature back to its starting local position.
        chestDefaultPostion = animaBaoxiangguai.transform.localPosition;

        animaChest = obj_Chest.GetComponent<Animator>();
        boxCollider = GetComponent<BoxCollider>();
        effectObj = transform.Find("ChestOpenBig").gameObject;
        effectObj.SetActive(false);
        animationZhua = GetComponentInChildren<Animation>();
        animationZhua.gameObject.SetActive(false);
        obj_Chest.SetActive(false);
    }

    void Update()
    {
        if (Global.isOpenUI)
        {
            return;
        }

        // The checks run at most once every _timeCheckViewMax seconds instead of every frame.
        _timeCheckView += Time.deltaTime;
        if (_timeCheckView > _timeCheckViewMax)
        {
            _timeCheckView = 0;
            ViewCheck();
            if (isTroubled && !isOvercomeTroubled)
            {
                return;
            }

            if (Vector3.Distance(PlayerLDController.instance.transform.position, transform.position) < Global.UseDis)
            {
                baoxiangguaiView.LookAt(PlayerLDController.instance.transform);
                // Each check covers 20% of the remaining turn, so the creature turns toward the
                // player in steps five times a second.
                animaBaoxiangguai.transform.rotation = Quaternion.Lerp(animaBaoxiangguai.transform.rotation, baoxiangguaiView.rotation, lookSpeed);
                animaBaoxiangguai.SetBool("isFind", true);
            }
            else
            {
                animaBaoxiangguai.SetBool("isFind", false);
            }
        }
    }

    /// <summary>
    /// 视野监测
    /// </summary>
    void ViewCheck()
    {
        // A stone, opened or hidden creature is not reported to TreasureManager.
        if (obj_Baoxiangguai.activeSelf && !isStone && !isOpen)
        {
            if (isTroubled && !isOvercomeTroubled)
            {
                return;
            }
            TreasureManager.instance.IsInView(gameObject, TreasureModelType.Chest);
        }
    }

    /// <summary>
    /// 显示石像
    /// </summary>
    /// <param name="isNeedReview"></param>
    public void ReviewCheck(bool isNeedReview)
    {
        // The collider is fetched here if it has not been cached yet.
        if (boxCollider == null)
        {
            boxCollider = GetComponent<BoxCollider>();
        }
        // A chest that is already opening keeps its current look.
        if (isOpening)
        {
            return;
        }
        //需要洗礼
        if (isNeedReview)
        {
            boxCollider.enabled = false;
            obj_Baoxiangguai.SetActive(false);
            obj_Stone.SetActive(true);
        }
        else
        {
            boxCollider.enabled = true;
            obj_Baoxiangguai.SetActive(true);
            isStone = false;
            obj_Stone.SetActive(false);
        }
    }

    /// <summary>
    /// 宝箱打开
    /// </summary>
    public void ChestOpened()
    {
        PlayerLDController.instance.OpenChest();

        // Safe chests clear rewarditemid first so they can still roll for the task item.
        if (TreasureManager.instance.IsSafe)
        {
            UI_WordManager.instance.word.rewarditemid = -1;
        }
        if (NPCManager.instance.currentNPC != null)
        {
            // The roll is skipped when LearnCount equals sceneIndex times StageWord minus one,
            // because WaitOpen then gives the special item. For example, sceneIndex 2 and
            // StageWord 10 skip it at LearnCount 19.
            if ((TreasureManager.instance.LearnCount != TreasureManager.instance.sceneIndex * Global.StageWord - 1) && (UI_WordManager.instance.word.rewarditemid == -1))
            {
                // Range(0, 100) gives 0 to 99, so with nowFindRate 10 there are 11 hits in 100. A
                // miss doubles the rate to 20.
                int rate = UnityEngine.Random.Range(0, 100);
                if (rate <= NPCManager.instance.nowFindRate)
                {
                    StartCoroutine(WaitTaskOpen());
                    return;
                }
                else
                {
                    NPCManager.instance.nowFindRate += NPCManager.instance.nowFindRate;
                }
            }
        }

        StartCoroutine(WaitOpen());
    }

    /// <summary>
    /// 宝箱打开并出现任务物品
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitTaskOpen()
    {
        // UI and rest stay locked for the whole task sequence.
        Global.isOpenUI = true;
        Global.isCanRest = false;

        animaBaoxiangguai.SetBool("isFind", false);
        animaBaoxiangguai.SetBool("isChangeTo", true);
        UI_TreasureManager.instance.HideButton(false);
        TreasureManager.instance.UpdateChestStatus();

        AudioClip clip = ResourcesManager.LoadAudioClip(GlobalResourcesPath.GetWordAudioPath(UI_WordManager.instance.word.id, "Word"), UI_WordManager.instance.word.id + "m");
        AudioManager.PlayWaitOrder(clip, false, true);

        yield return new WaitForSeconds(1f);

        obj_Baoxiangguai.SetActive(false);

        obj_Chest.transform.parent.rotation = baoxiangguaiView.rotation;
        obj_Chest.SetActive(true);
        yield return new WaitForSeconds(0.8f);

        UI_WordMagicManager.instance.Init();
        // Polls once per frame until the word magic UI hides itself.
        while (UI_WordMagicManager.instance.gameObject.activeSelf)
        {
            yield return new WaitForEndOfFrame();
        }

        effectObj.SetActive(true);
        AudioManager.Play(Global.GlobalFolder, Global.StoneRightSound);

        if (PlayerXLController.instance.dragonType == DragonType.Fly)
        {
            PlayerXLController.instance.qiqiuController.CloseQiqiu();
        }

        animaChest.SetBool("isAnimalOpen", true);
        AnimalEffect.SetActive(true);
        AudioManager.Play(Global.GlobalFolder, Global.OpenChestSound);
        TreasureManager.instance.PlayAudio();
        PlayerLDController.instance.TimeReset();
        isOpening = true;

        yield return new WaitForSeconds(1.0f);

        // The task item is spawned from the prefab that matches the current task's item name, then
        // detached so it survives the chest being hidden.
        NPCManager.instance.currentItemObj = Instantiate(NPCManager.instance.dicItemPrefabs[NPCManager.instance.currentNPC.currentTask.itemName], transform);
        NPCManager.instance.currentItemObj.transform.SetParent(null);

        yield return new WaitForSeconds(0.5f);

        UI_TaskItemManager.instance.Init(NPCManager.instance.currentNPC.currentTask.itemName);
        while (UI_TaskItemManager.instance.gameObject.activeSelf)
        {
            yield return new WaitForEndOfFrame();
        }
        NPCManager.instance.OpenTaskSecondStage();

        StartCoroutine(CloseChest());
    }


    /// <summary>
    /// 宝箱打开
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitOpen()
    {
        GameObject currentObj = null;
        itemOpenType = ItemOpenType.UnknowBox;
        string prefabPath = string.Empty;

        // The reward is chosen before any animation. It stays UnknowBox only when LearnCount plus
        // one is a multiple of 10 and the chest is not safe. For example, LearnCount 9 gives 10 %
        // 10 == 0.
        if (TreasureManager.instance.LearnCount == TreasureManager.instance.sceneIndex * Global.StageWord - 1)
        {
            itemOpenType = ItemOpenType.Special;
            currentObj = FindObjectOfType<ShenhuaController>().objShenhuaItem;
        }
        else if ((TreasureManager.instance.LearnCount + 1f) % 10f != 0f || TreasureManager.instance.IsSafe)
        {
            // Range(0, 10) gives 0 to 9, so values 0 to 7 give an item, 80% of the time. The
            // remaining 20% splits evenly between the special interaction prefab and a toy.
            int rate = UnityEngine.Random.Range(0, 10);
            if (rate < 8)
            {
                itemOpenType = ItemOpenType.Item;
                List<SzProps> dropItemID = DataItem.GetAllRandomItems();
                // The chosen id is stored on the word and is also used to build the prefab name,
                // for example id 5 loads "5Item".
                UI_WordManager.instance.word.rewarditemid = dropItemID[UnityEngine.Random.Range(0, dropItemID.Count)].id;
                prefabPath = GlobalResourcesPath.GetCommonPrefabPath("Item");
                currentObj = ResourcesManager.LoadObject(prefabPath, UI_WordManager.instance.word.rewarditemid + "Item");
            }
            else
            {
                rate = UnityEngine.Random.Range(0, 2);
                switch (rate)
                {
                    case 0:
                        itemOpenType = ItemOpenType.Special;
                        prefabPath = GlobalResourcesPath.GetTreasurePrefabPath("Interaction");
                        currentObj = ResourcesManager.LoadObject(prefabPath, "100");
                        break;
                    case 1:
                        itemOpenType = ItemOpenType.Toys;
                        prefabPath = GlobalResourcesPath.GetTreasurePrefabPath("Toys");
                        List<SzUserProps> dropToys = DataUserProps.GetUserItemsByTypeID(ItemType.Toy);
                        // The toy prefab is named after the prop id of a random toy the user owns.
                        currentObj = ResourcesManager.LoadObject(prefabPath, dropToys[UnityEngine.Random.Range(0, dropToys.Count)].Props.id.ToString());
                        break;
                }
            }
        }
        animaBaoxiangguai.SetBool("isFind", false);
        animaBaoxiangguai.SetBool("isChangeTo", true);
        UI_TreasureManager.instance.HideButton(false);
        TreasureManager.instance.UpdateChestStatus();

        AudioClip clip = ResourcesManager.LoadAudioClip(GlobalResourcesPath.GetWordAudioPath(UI_WordManager.instance.word.id, "Word"), UI_WordManager.instance.word.id + "m");
        AudioManager.PlayWaitOrder(clip, false, true);

        yield return new WaitForSeconds(1f);

        obj_Baoxiangguai.SetActive(false);

        // The opened chest faces the way the creature last looked.
        obj_Chest.transform.parent.rotation = baoxiangguaiView.rotation;
        obj_Chest.SetActive(true);
        yield return new WaitForSeconds(0.8f);

        UI_WordMagicManager.instance.Init();
        while (UI_WordMagicManager.instance.gameObject.activeSelf)
        {
            yield return new WaitForEndOfFrame();
        }

        effectObj.SetActive(true);
        AudioManager.Play(Global.GlobalFolder, Global.StoneRightSound);

        if (PlayerXLController.instance.dragonType == DragonType.Fly)
        {
            PlayerXLController.instance.qiqiuController.CloseQiqiu();
        }

        switch (itemOpenType)
        {
            case ItemOpenType.Item:
                animaChest.SetBool("isOpen", true);
                yield return new WaitForSeconds(0.3f);
                break;
            default:
                animaChest.SetBool("isAnimalOpen", true);
                AnimalEffect.SetActive(true);
                yield return new WaitForSeconds(1f);
                break;
        }

        AudioManager.Play(Global.GlobalFolder, Global.OpenChestSound);
        TreasureManager.instance.PlayAudio();
        PlayerLDController.instance.TimeReset();
        isOpening = true;

        // Every reward but the item (whose flight to the bag ends it) hands input and rest back
        // here; the special item locks them again as it wakes.
        if (itemOpenType != ItemOpenType.Item)
        {
            Global.isOpenUI = false;
            Global.isCanRest = true;
        }
        switch (itemOpenType)
        {
            case ItemOpenType.Item:
                GameObject obj = Instantiate(currentObj, point);
                obj.transform.SetParent(null);
                // The item's timing is the length of the chest's current animation state on layer
                // 0, minus half a second.
                obj.GetComponent<RewardItemController>().Init(animaChest.GetCurrentAnimatorStateInfo(0).length - 0.5f, PlayerLDController.instance.bagTrans, this, UI_WordManager.instance.word.rewarditemid);
                break;
            case ItemOpenType.UnknowBox:
                // The box is parented to the chest, moved to its origin, then detached, which
                // places it at the chest's world position.
                Transform unknowBox = TreasureManager.instance.GetUnKnowBox();
                unknowBox.SetParent(transform);
                unknowBox.localPosition = Vector3.zero;
                unknowBox.SetParent(null);
                UnKnownBoxController unKnownBoxController = unknowBox.GetComponent<UnKnownBoxController>();
                unKnownBoxController.Init(true);
                break;
            case ItemOpenType.Special:
                GameObject specialObj = Instantiate(currentObj, point);
                specialObj.transform.SetParent(null);
                // With no parent, the local position is the world position, so this puts the
                // object at world height 0.5.
                specialObj.transform.localPosition = new Vector3(specialObj.transform.localPosition.x, 0.5f, specialObj.transform.localPosition.z);
                break;
            case ItemOpenType.Toys:
                GameObject toysObj = Instantiate(currentObj, point);
                toysObj.transform.localPosition = Vector3.zero;
                toysObj.transform.SetParent(null);
                break;
            default:
                break;
        }
        StartCoroutine(CloseChest());
    }

    void OnMouseDown()
    {
        if (Global.isOpenUI || isClick)
        {
            return;
        }
        if (Input.touchCount > 0)
        {
            clickPos = Input.GetTouch(0).position;
        }
        else
        {
            clickPos = Input.mousePosition;
        }
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    void OnMouseUp()
    {
        if (Global.isOpenUI || isClick)
        {
            return;
        }
        if (Input.touchCount > 0)
        {
            lastPos = Input.GetTouch(0).position;
        }
        else
        {
            lastPos = Input.mousePosition;
        }

        // A press and release that moved less than Global.ClickOffset counts as a click, and only
        // on a chest that TreasureManager sees in view.
        if ((Vector2.Distance(clickPos, lastPos) < Global.ClickOffset) && TreasureManager.instance.IsInView(transform))
        {
            if (Global.NowPower == 0)
            {
                UI_PowerHintManager.instance.Show();
                return;
            }

            if (!isOpen)
            {
                PlayerLDController.instance.ClickChest();
                if (TreasureManager.instance.isNeedBind())
                {
                    return;
                }
                if (TreasureManager.instance.IsSafe)
                {
                    Open();
                    return;
                }

                // Review needed: the creature shows fear and is marked as troubled and overcome at
                // once. Unless HundunController is already down, it is removed from the view list,
                // marked as stone and handed to HundunController, and the chest does not open.
                if (TreasureManager.instance.IsNeedReview())
                {
                    //钻出去的魔兽是流泪的状态
                    animaBaoxiangguai.SetBool("isFear", true);
                    isTroubled = true;
                    isOvercomeTroubled = true;
                    isNeedReturn = false;
                    if (!HundunController.instance.isDown)
                    {
                        if (TreasureManager.instance.dicViewObjs.ContainsKey(name))
                        {
                            isStone = true;
                            TreasureManager.instance.dicViewObjs.Remove(name);
                        }
                        UI_TreasureManager.instance.HideButton(true);
                        HundunController.instance.Init(this);
                    }
                    return;
                }
                else
                {
                    if (TreasureManager.instance.IsBeginReview)
                    {
                        //是否在禁区内
                        if (!HundunController.instance.isDown && !HundunController.instance.isTrouble)
                        {
                            oldPostion = transform.position;
                            // Only the first qualifying click can start trouble. It returns before
                            // opening, and later clicks stay blocked by the check below until
                            // TroubledState runs.
                            if (!isTroubled && HundunController.instance.IsTrouble(this))
                            {
                                animaBaoxiangguai.SetBool("isFear", true);
                                isTroubled = true;
                                return;
                            }
                        }

                        if (isCage && !isOvercomeTroubled)
                        {
                            HundunController.instance.isUI = true;
                            UI_TreasureManager.instance.ShowChestCageUI();
                            return;
                        }
                        else
                        {
                            if (isTroubled && !isOvercomeTroubled)
                            {
                                return;
                            }
                        }
                    }
                }
                Open();
            }
        }
    }

    private void Open()
    {
        isClick = true;
        PlayerLDController.instance.LookAtTarget(new Vector3(transform.position.x, PlayerLDController.instance.transform.position.y, transform.position.z));

        // The open UI is placed at the screen position of whatever the pointer ray hits.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        Physics.Raycast(ray, out hit);
        Vector2 pos = Camera.main.WorldToScreenPoint(hit.point);

        TreasureManager.instance.StopAudio();
        PlayerLDController.instance.TimeReset();
        boxCollider.enabled = false;
        isNeedReturn = false;
        AudioManager.Play(Global.GlobalFolder, Global.ChestFindSound);
        // The three UI prefabs are created once under UI_TreasureManager, and only the open UI's
        // controller is kept.
        if (ui_Open == null)
        {
            string prefabPath = GlobalResourcesPath.GetTreasurePrefabPath("UI");
            ui_Open = Instantiate(ResourcesManager.LoadObject(prefabPath, "OpenUI"), UI_TreasureManager.instance.transform).GetComponent<UI_OpenWordUIController>();
            Instantiate(ResourcesManager.LoadObject(prefabPath, "WordUI"), UI_TreasureManager.instance.transform);
            Instantiate(ResourcesManager.LoadObject(prefabPath, "WordMagic"), UI_TreasureManager.instance.transform);
        }
        ui_Open.transform.position = pos;
        // The routine is stored so OpenFail can stop it.
        StartCoroutine(openRoutine = ui_Open.Open(this));
    }

    /// <summary>
    /// Undoes Open: the chest becomes clickable, blocking and returnable again, the UI routine is
    /// stopped and the global input and rest flags are released.
    /// </summary>
    public void OpenFail()
    {
        isOpen = false;
        isClick = false;
        GetComponent<UnityEngine.AI.NavMeshObstacle>().enabled = true;
        boxCollider.enabled = true;
        isNeedReturn = true;
        StopCoroutine(openRoutine);
        Global.isOpenUI = false;
        Global.isCanRest = true;
    }

    public void ResetPostion()
    {
        this.transform.position = oldPostion;
        this.transform.rotation = Quaternion.identity;
        obj_Baoxiangguai.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Clears trouble and cage state only when neither Open, TroubledState nor the review path has
    /// cleared isNeedReturn.
    /// </summary>
    public void ReturnState()
    {
        if (isNeedReturn)
        {
            this.isTroubled = false;
            this.isOvercomeTroubled = false;
            this.isCage = false;
            boxCollider.enabled = true;
            animationZhua.gameObject.SetActive(false);
        }
    }

    public void ChestClose()
    {
        boxCollider.enabled = false;
    }

    public void ChestState(bool isHide)
    {
        isCage = isHide;
    }

    public void BackCollider()
    {
        boxCollider.enabled = true;
    }

    /// <summary>
    /// Marks the trouble as overcome, so the view checks, turning and opening work again.
    /// </summary>
    public void TroubledState()
    {
        this.isNeedReturn = false;
        this.isOvercomeTroubled = true;
        boxCollider.enabled = true;
        animaBaoxiangguai.transform.localPosition = chestDefaultPostion;
        animaBaoxiangguai.SetBool("isFear", false);
    }

    public void Magic()
    {
        TreasureManager.instance.UpdateReview();
    }

    /// <summary>
    /// After about 2.2 seconds the chest leaves TreasureManager's view list and is hidden.
    /// </summary>
    public IEnumerator CloseChest()
    {
        yield return new WaitForSeconds(1.0f);
        animaChest.SetBool("isClose", true);
        yield return new WaitForSeconds(1.2f);
        TreasureManager.instance.dicViewObjs.Remove(this.name);
        gameObject.SetActive(false);
    }
}
