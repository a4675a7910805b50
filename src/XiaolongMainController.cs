/*
 * Drives a pet dragon character with a NavMeshAgent for movement and Animator bool parameters for
 * every animation state. Update picks exactly one behaviour per frame, in a fixed priority order:
 * paused while a UI is open, then drag-fall, post-fall wait, dragging, turning a press into a
 * drag, a camera close-up routine, hiding and returning, eating queued food, and finally timed
 * random action sequences. The public methods switch these modes by setting flags that Update
 * reads on the next frame. Many modes share the single _time field as their timer, so each mode
 * resets it when it takes over.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;

public class XiaolongMainController : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake and public static, so any script can reach the dragon without holding a
    /// reference; if several instances wake, the last one wins.
    /// </summary>
    public static XiaolongMainController instance;

    /// <summary>
    /// These four are fetched in Awake from this object or its children and are used by nearly
    /// every state method.
    /// </summary>
    Animator anima;
    NavMeshAgent agent;
    XiaolongAnimaController xiaolongAnima;
    XiaolongBubbletController xiaolongBubblet;

    //在这个列表中随机
    List<DragonRandom> listDragonRandoms;
    //当前随机动画
    public DragonRandom currentDragonRandom;

    //藏起来的target列表
    List<DragonHide> listDragonHide;

    //音频
    AudioSource audioWalk;

    //龙的容器
    public Transform head;
    /// <summary>
    /// Overwritten in Awake with every SkinnedMeshRenderer under the dragon, so whatever the
    /// inspector holds is replaced before ClothChanged retextures them.
    /// </summary>
    public SkinnedMeshRenderer[] bodys;
    /// <summary>
    /// Each slot i receives a prefab whose name ends in "S" plus i, so slot order has to match the
    /// prefab numbering.
    /// </summary>
    public Transform[] shoes;

    //高度边界
    public Transform fristFloorPostion;
    /// <summary>
    /// Draging keeps y between the first floor plus floorHeight and this height minus 1.5;
    /// DragFalling lands at the first floor plus 0.6.
    /// </summary>
    public Transform twoFloorPostion;

    //左右边界
    public Transform leftWallPostion;
    /// <summary>
    /// Draging clamps x between these two walls.
    /// </summary>
    public Transform rightWallPostion;

    //拖拽位置
    //偏移量
    Vector3 ScreenSpace;
    /// <summary>
    /// Pointer-to-dragon world offset, fixed when a drag starts and added to the pointer's world
    /// point on every Draging frame.
    /// </summary>
    Vector3 offset;
    Vector3 curScreenSpace;
    Vector3 curPosition;
    //是否拖拽下落
    bool isDragFalling = false;
    //是否拖拽下落结束
    bool isDragFallingEnd = false;
    //层的高度
    float floorHeight = 1.0f;

    //动画action

    //随机动作触发
    bool isRandomAnimaStart = false;
    //随机动作播放
    bool isRandomAnimaPlaying = false;
    //当前随机动作结束
    bool isRandomAnimaPlayEnd = false;
    //当前播放动画名字
    string currentAnimaName;
    //当前动画结束方式
    AnimaEndType currentAnimaEndType;
    //间隔时间
    int currentWaitTime = 0;
    //延时时间
    public float _time = 0;
    //当前轮次动作
    int currentIndex = 0;

    //初始化
    Transform startParent;
    /// <summary>
    /// Collected once in Start with FindObjectsOfType.
    /// </summary>
    SceneGameObjectController[] modelInfos;

    //下落
    int randomFailling = 1;

    //特殊食物发光
    public List<GameObject> listItemEffect;
    /// <summary>
    /// Keyed by GameObject name; WaitEat looks up the item id followed by "Item", so item 12 uses
    /// the key "12Item". Dictionary.Add throws if two effect objects share a name.
    /// </summary>
    Dictionary<string, GameObject> dicItemEffect;

    XiaolongEatRandomController xiaolongEat;

    //躲藏管控
    bool isDragonHide = false;
    //是否处于躲藏状态
    bool isDragonHiding = false;
    //是否处于回养成状态
    bool isHidingBack = false;
    //躲藏速度
    float hideSpeed = 2.0f;
    //当前躲藏
    DragonHide currentHide;

    //镜头操作标示
    public bool isCamInteraction = false;
    /// <summary>
    /// While true, a press on the dragon plays isComeClick; both DragonInteraction step 1 and
    /// OnMouseDown set it back to false.
    /// </summary>
    public bool isCanDragonInteraction = false;
    //1:出来180度转身 2：速度从背后走到镜头后边 3:暂停 4:速度从后边出来停在镜头前时速度 5:一秒计时 6：镜头前戏法
    //10:赶快开始
    public int interactionIndex = 0;

    //抬头看镜头放大相关
    Camera cam;
    /// <summary>
    /// MoveTowards target for DragonInteraction: it is a world position in step 2 and a
    /// camera-local position in step 4.
    /// </summary>
    Vector3 hideVec;
    /// <summary>
    /// Point the dragon walks back to after the hide routine and after the camera routine;
    /// OnMouseDown moves its x to the dragon's current x.
    /// </summary>
    public Vector3 startVec;
    //最大旋转速度
    float rotationSpeed = 8.0f;

    //吃东西
    //Boolean是否走到这组食物了
    bool isNearFood = false;
    /// <summary>
    /// Set once EatFood has given the agent a food destination; it is cleared to force a fresh
    /// destination on the next food tick.
    /// </summary>
    public bool isBeginNearFood = false;
    //是否播放吃东西动画(插播其他动作都是在此动作结束后播)
    bool isEating = false;
    //食物集合
    public List<EatFoodController> list_FoodTargets;
    //当前食物
    EatFoodController currentFood;
    //吃东西时是否跟着移动
    bool isFollowDragingFood;
    /// <summary>
    /// The dragged food's x and z at the dragon's own height, so the agent follows across the floor
    /// and does not aim up or down.
    /// </summary>
    Vector3 vecFollow;
    //当前最大食物数量
    int limitFoodCount = 3;
    //吃东西时特殊动作随机数量,则Global中写
    public int eatRandomCount = 2;
    //是否开启吃东西时的随机动作
    public bool isLimitFood;
    //当前吃的动作是否结束
    public bool isEatOver;
    //当前播放吃动作animation
    public bool isEatRandomPlaying;
    //当前index
    public int currentEatRandom;
    //等待时间最大值
    float waitEatRandomMax = 5.0f;
    /// <summary>
    /// Counts toward waitEatRandomMax while the eat random animation waits; InteractionClick pushes
    /// it past the maximum to cut the wait short.
    /// </summary>
    float _waitEatRandomTime;

    //食物move test
    public bool isClick;
    /// <summary>
    /// Minimum interval between EatFood decisions. It is normally 0.2 s, OnMouseDown raises it to 3
    /// s, and EatFood sets it back to 0.2 s once that interval has passed.
    /// </summary>
    float _timeFoodFollowMax = 0.2f;

    //龙身上的抚摸
    Vector3 clickPostion;

    //随机移动目标
    public Vector3 targetPostion;
    /// <summary>
    /// Filled from the current random step when that step is a turn.
    /// </summary>
    public Quaternion targetRotation;
    /// <summary>
    /// True when the dragon is within 5 units of the camera on the x axis.
    /// </summary>
    bool isInCam;
    /// <summary>
    /// True while the dragon is walking back toward the camera; it is cleared if the target drifts
    /// more than 3 units from the camera's x.
    /// </summary>
    bool isMoveToTarget;
    /// <summary>
    /// Starts true so that the first RandomAnimaManager frame does not wait on an agent path that
    /// was never requested.
    /// </summary>
    bool isInTarget = true;

    /// <summary>
    /// The quaternion (0,1,0,0) is a 180° turn about Y. The dragon slerps toward it while idle.
    /// </summary>
    public Quaternion targetFaceRotation = new Quaternion(0, 1, 0, 0);
    float rotationRandomSpeed = 3.0f;
    /// <summary>
    /// Depth used to place the dragon under the pointer when a drag starts, and the z of the
    /// walk-back point after hiding.
    /// </summary>
    float faceZ = 6.5f;

    /// <summary>
    /// Caches components and builds the outfit and effect lookup before any Start or Update runs.
    /// </summary>
    private void Awake()
    {
        instance = this;
        startParent = transform.parent;
        cam = Camera.main;
        anima = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        xiaolongAnima = GetComponent<XiaolongAnimaController>();
        xiaolongEat = FindObjectOfType<XiaolongEatRandomController>();
        xiaolongBubblet = GetComponentInChildren<XiaolongBubbletController>();
        audioWalk = GetComponent<AudioSource>();

        // The agent stays off through Awake and is switched on in Start.
        agent.enabled = false;

        currentDragonRandom = null;

        // Must run before ClothChanged, which retextures each renderer in bodys.
        bodys = GetComponentsInChildren<SkinnedMeshRenderer>();
        //初始化换装
        ClothChanged();

        //初始化添加发光物体
        dicItemEffect = new Dictionary<string, GameObject>();
        // Each effect object is registered under its own name so that WaitEat can enable it by
        // item id.
        for (int i = 0; i < listItemEffect.Count; i++)
        {
            dicItemEffect.Add(listItemEffect[i].name, listItemEffect[i]);
        }
    }

    /// <summary>
    /// Loads the random action and hide-spot tables and starts the first idle wait.
    /// </summary>
    void Start()
    {
        _time = 0;

        // RandomAnimaManager picks from this list at random and DragonHide picks from the hide
        // list.
        listDragonRandoms = ServiceDragonRandom.GetAllDragonRandom();
        listDragonHide = ServiceDragonHide.GetDragonHide();

        // Idle seconds before the first random roll; later resets use either this value or the
        // shorter XLBreakRandomTime.
        currentWaitTime = Global.XLWaitRandomTime;

        agent.enabled = true;

        modelInfos = FindObjectsOfType<SceneGameObjectController>();
    }

    //随机回调
    public void EventComplete(string eventName)
    {
        // Only the callback whose name equals the current random's bubblename ends it. A call when
        // no random is active, or a call carrying another name, changes nothing.
        if (currentDragonRandom == null || (!eventName.Equals(currentDragonRandom.bubblename.ToString())))
        {
            return;
        }
        // Returns the dragon to plain idle: the timer restarts at the full wait, step index 0, and
        // no random selected.
        _time = 0;
        currentWaitTime = Global.XLWaitRandomTime;

        isRandomAnimaStart = false;
        currentIndex = 0;

        isBeginNearFood = false;

        currentDragonRandom = null;

        isDragFallingEnd = false;
        isDragFalling = false;

        // Each random animation may use a base bool and an "ing" bool, so both are cleared.
        anima.SetBool(currentAnimaName, false);
        anima.SetBool(currentAnimaName + "ing", false);

        // Clears both fall variants and the drag bool so that no drag animation stays latched
        // after the event ends.
        anima.SetBool("isDragFalling1", false);
        anima.SetBool("isDragEnd1", false);
        //下落2
        anima.SetBool("isDragFalling2", false);
        anima.SetBool("isDragEnd2", false);
        //拖拽
        anima.SetBool("isDraging", false);
        anima.SetBool("isWalk", false);


        isRandomAnimaPlaying = false;
        isRandomAnimaPlayEnd = false;

        // isStopped may only be set on an enabled agent, so the call is skipped while the agent is
        // off.
        if (agent.enabled)
        {
            agent.isStopped = true;
        }
        xiaolongBubblet.gameObject.SetActive(false);
    }

    #region 换装

    //初始化换装
    public void ClothChanged()
    {
        // Reads the three equipped items. Each PropsId selects a prefab or texture by name.
        SzUserDragon hat = DataUserDragon.GetDragonHat();
        SzUserDragon skin = DataUserDragon.GetDragonSkin();
        SzUserDragon shoe = DataUserDragon.GetDragonShoe();

        string folderDress = GlobalResourcesPath.GetDressPrefabPath();
        // Destroys the old hat, the first child of head, before the new one is parented there.
        if (head.childCount > 0)
        {
            Destroy(head.GetChild(0).gameObject);
        }
        // The hat prefab name is PropsId plus "H", so PropsId 101 loads "101H".
        GameObject head1 = Instantiate(ResourcesManager.LoadObject(folderDress, hat.PropsId.ToString() + "H"), head);
        if (head1.GetComponent<Renderer>())
        {
            // Looks up the material's shader again by its own name and assigns the result, so the
            // material uses the shader found at runtime.
            head1.GetComponent<Renderer>().material.shader = Shader.Find(head1.GetComponent<Renderer>().material.shader.name);
        }
        //皮肤
        string folderDressImage = GlobalResourcesPath.GetDressImagePath();
        // The skin texture name is PropsId plus "M". It is set as both the main texture and the
        // emission map of the first material on each body renderer.
        for (int i = 0; i < bodys.Length; i++)
        {
            bodys[i].GetComponent<SkinnedMeshRenderer>().materials[0].mainTexture = ResourcesManager.LoadTexture(folderDressImage, skin.PropsId.ToString() + "M");
            bodys[i].GetComponent<SkinnedMeshRenderer>().materials[0].SetTexture("_EmissionMap", ResourcesManager.LoadTexture(folderDressImage, skin.PropsId.ToString() + "M"));
        }
        // The first pass clears every shoe slot. The second pass fills them, for example PropsId 7
        // gives "7S0" in slot 0 and "7S1" in slot 1.
        for (int i = 0; i < shoes.Length; i++)
        {
            if (shoes[i].childCount > 0)
            {
                Destroy(shoes[i].GetChild(0).gameObject);
            }
        }
        for (int i = 0; i < shoes.Length; i++)
        {
            GameObject shoe1 = Instantiate(ResourcesManager.LoadObject(folderDress, shoe.PropsId.ToString() + "S" + i), shoes[i]);
            if (shoe1.GetComponent<Renderer>())
            {
                shoe1.GetComponent<Renderer>().material.shader = Shader.Find(shoe1.GetComponent<Renderer>().material.shader.name);
            }
        }
    }
    #endregion

    /// <summary>
    /// Each branch returns, so at most one mode runs per frame and a mode earlier in the order
    /// blocks every mode after it.
    /// </summary>
    void Update()
    {
        
            // While any UI is open all dragon logic freezes and the walking loop is muted;
            // RandomAnimaManager unmutes it the next time it starts a walk.
            if (Global.isOpenUI || Global.isOpenFuxiUI)
            {
                if (!audioWalk.mute)
                {
                    audioWalk.mute = true;
                }
                return;
            }

            // Drag-fall outranks everything except an open UI, so a drop always finishes before
            // any other mode resumes.
            if (isDragFalling)
            {
                //下落状态
                DragFalling();
                return;
            }

            // After landing, waits out currentWaitTime before the agent and any event bubble
            // resume.
            if (isDragFallingEnd)
            {
                //下落结束，开启状态机,当前动作如果是随机，判断是不是马上要进行随机停顿，否则直接进行养成
                DragFallingEnd();
                return;
            }

            //拖拽
            if (Global.isDragDragon && anima.GetBool("isDraging"))
            {
                //拖拽
                Draging();
                return;
            }

            //检测点击
            if (isClick && !Global.isDragDragon && !isCamInteraction)
            {
            // A held press becomes a drag only when the dragon is not already being dragged.
            if (!anima.GetBool("isDraging"))
            {
                // The pointer must move more than Global.ClickOffset pixels from the press
                // position. With an offset of 10, a 4 px wobble stays a click and a 15 px move
                // starts a drag.
                if (Vector2.Distance(clickPostion, Input.mousePosition) > Global.ClickOffset)
                {
                    //如果是摸头
                    if ((!anima.GetBool("isDragFalling1") || !anima.GetBool("isDragFalling2")) && (!anima.GetBool("isDragEnd1") || !anima.GetBool("isDragEnd2")))
                    {
                        // Stops whatever random animation was playing before the drag takes over.
                        anima.SetBool(currentAnimaName, false);
                        // The "ing" bool is cleared inside try so that any exception there cannot
                        // stop the drag from starting.
                        try
                        {
                            anima.SetBool(currentAnimaName + "ing", false);
                        }
                        catch { }

                        // Global.isDragDragon together with isDraging routes the following frames
                        // to Draging.
                        Global.isDragDragon = true;
                        anima.SetBool("isDragFalling1", false);
                        anima.SetBool("isDragEnd1", false);
                        //下落2
                        anima.SetBool("isDragFalling2", false);
                        anima.SetBool("isDragEnd2", false);
                        //拖拽
                        anima.SetBool("isDraging", true);

                        // The agent is switched off so that it does not drive the transform while
                        // the dragon is dragged.
                        agent.enabled = false;
                        transform.rotation = new Quaternion(transform.rotation.x, 180, transform.rotation.z, transform.rotation.w);
                        // Puts the dragon under the pointer at depth faceZ, then reads back its
                        // screen depth. Draging reuses that depth, so the dragon moves on a plane
                        // faceZ in front of the camera.
                        ScreenSpace = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, faceZ));
                        transform.position = ScreenSpace;
                        ScreenSpace = Camera.main.WorldToScreenPoint(transform.position);
                        // Because the dragon was just placed under the pointer, this offset starts
                        // close to zero.
                        offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, ScreenSpace.z));
                        // The random sequence restarts from its first step once the dragon is
                        // dropped.
                        currentIndex = 0;
                        _time = 0;

                        xiaolongBubblet.Close();
                        return;
                    }
                }
            }
            }

            // The close-up routine holds the dragon until step 11 clears isCamInteraction.
            if (isCamInteraction)
            {
                //停住随机动作，进行镜头特写
                DragonInteraction();
                return;
            }

            // While hidden, only the ten-second miss timer runs.
            if (isDragonHiding)
            {
                //藏起来状态
                DragonHiding();
                return;
            }

            // The dragon walks back to startVec before random behaviour resumes.
            if (isHidingBack)
            {
                //藏好状态
                DragonHidingBack();
                return;
            }

            // Queued food outranks random actions. BeginEat sets this flag and WaitEat clears it
            // after the last item.
            if (isNearFood)
            {
                EatFood();
                return;
            }

            //正常情况下得随机
            RandomAnimaManager();
        
    }

    //彩蛋躲藏
    void DragonHide()
    {
        // isDragonHide is raised first, so OnMouseDown and OnMouseUp ignore the dragon until
        // DragonHidingBack clears it.
        isDragonHide = true;

        AudioManager.Play(Global.TaltanorAIFolder, Global.TaltanorDragonHideSound);
        // Only spots outside the camera view qualify. If every spot is visible, the hide is
        // abandoned and the flag is dropped.
        List<DragonHide> listHide = new List<DragonHide>();
        for (int i = 0; i < listDragonHide.Count; i++)
        {
            if (!CheckIsInCam(listDragonHide[i].pos))
            {
                listHide.Add(listDragonHide[i]);
            }
        }
        if (listHide.Count == 0)
        {
            isDragonHide = false;
            return;
        }
        // Random.Range with integer bounds excludes the upper bound, so every candidate can be
        // chosen.
        currentHide = listHide[UnityEngine.Random.Range(0, listHide.Count)];

        // The agent is turned off before the teleport so that it does not drive the transform away
        // from the hide spot.
        agent.enabled = false;
        transform.rotation = currentHide.rotation;
        transform.position = currentHide.pos;

        // The animator bool is built from the spot's animaName: name "A" gives "isHideA", and
        // later "isHideMissA" and "isHideClickA".
        anima.SetBool("isHide" + currentHide.animaName, true);
        isDragonHiding = true;
        _time = 0;

        // Shows the XiaolongEatRandomController object 1 unit along +x, 0.2 up and 0.5 along -z
        // from the hidden dragon.
        xiaolongEat.Show(new Vector3(transform.position.x + 1.0f, transform.position.y + 0.2f, transform.position.z - 0.5f));
    }

    //检测是否在镜头内
    private bool CheckIsInCam(Vector3 pos)
    {
        // Viewport coordinates between 0 and 1 on both axes mean the point is inside the frame. A
        // point behind the camera can also land in that range, so the dot product with the
        // camera's forward must be positive as well.
        Vector2 viewPos = cam.WorldToViewportPoint(pos);
        Vector3 dir = (pos - cam.transform.position).normalized;
        float dot = Vector3.Dot(cam.transform.forward, dir);


        if (dot > 0 && viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //藏
    void DragonHiding()
    {
        // If the player has not found the dragon after 10 s, the miss animation plays and the
        // hiding timer stops.
        _time += Time.deltaTime;
        if (_time > 10.0f)
        {
            anima.SetBool("isHideMiss" + currentHide.animaName, true);
            isDragonHiding = false;
            _time = 0;
        }
    }

    //躲藏彩蛋结束
    public void DragonHideOver()
    {
        // Clears all three hide bools for this spot, whichever ending played.
        anima.SetBool("isHideMiss" + currentHide.animaName, false);
        anima.SetBool("isHideClick" + currentHide.animaName, false);
        anima.SetBool("isHide" + currentHide.animaName, false);

        isDragonHiding = false;
        agent.enabled = true;
        agent.isStopped = false;
        // The walk back targets the same x and y at depth faceZ. DragonHidingBack ends the walk
        // within 0.4 units.
        startVec = new Vector3(transform.position.x, transform.position.y, faceZ);
        agent.SetDestination(startVec);
        anima.SetBool("isWalk", true);
        isHidingBack = true;
    }
    //躲好回去
    void DragonHidingBack()
    {
        if (Vector3.Distance(transform.position, startVec) < 0.4f)
        {
            anima.SetBool("isWalk", false);
            isHidingBack = false;
            // Clearing isDragonHide re-enables mouse input, and the reset timer starts a full idle
            // wait.
            isDragonHide = false;
            _time = 0;
        }
    }
    public void DragonHideClick()
    {
        // A found dragon plays the click reaction. Clearing isDragonHiding stops the miss timer,
        // so the two endings cannot both fire.
        anima.SetBool("isHideClick" + currentHide.animaName, true);
        isDragonHiding = false;

        AudioManager.Play(Global.GlobalFolder, Global.ClickSound);
    }

    //镜头互动
    void DragonInteraction()
    {
        // Runs one step per frame. Each step advances interactionIndex when its condition is met.
        // Indexes 6 to 9 have no case, so after a miss the routine idles until interactionIndex is
        // set to 10.
        switch (interactionIndex)
        {
            case 1:
                //1:出来180度转身
                isCanDragonInteraction = false;
                agent.enabled = false;
                anima.SetBool("isWalk", true);
                transform.rotation = new Quaternion(0, 1, 0, 0);
                startVec = transform.position;
                hideVec = new Vector3(transform.position.x, transform.position.y, transform.position.z - 6);
                interactionIndex += 1;
                break;
            case 2:
                //2：速度从背后走到镜头后边
                transform.position = Vector3.MoveTowards(transform.position, hideVec, hideSpeed * Time.deltaTime);
                if (Vector3.Distance(hideVec, transform.position) < 0.1f)
                {
                    interactionIndex += 1;
                    //3:暂停
                    agent.enabled = false;
                    anima.SetBool("isWalk", false);
                    // Sinks the dragon 1 unit in local y once it reaches the target.
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 1, transform.localPosition.z);
                    _time = 0;
                }
                break;
            case 3:
                //一秒计时
                _time += Time.deltaTime;
                if (_time > 1)
                {
                    _time = 0;
                    interactionIndex += 1;

                    //挂在相机上
                    transform.SetParent(cam.transform);
                    transform.localPosition = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), -1.8f, 1.8f);
                    hideVec = new Vector3(transform.localPosition.x, -1.0f, transform.localPosition.z);
                    anima.SetBool("isComeUp", true);
                }
                break;
            case 4:
                //4:速度从后边出来停在镜头前时速度
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, hideVec, hideSpeed * Time.deltaTime);
                if (Vector3.Distance(hideVec, transform.localPosition) < 0.1f)
                {
                    // Snaps exactly onto the target so that the next step starts from a fixed
                    // pose.
                    transform.localPosition = hideVec;
                    interactionIndex += 1;
                }
                break;
            case 5:
                //等待点击
                _time += Time.deltaTime;
                if (_time > 3.0f)
                {
                    //没有点击
                    anima.SetBool("isComeMiss", true);
                    interactionIndex += 1;
                }
                break;

            case 10:
                //6：赶快开始，回去走路
                transform.position = new Vector3(transform.position.x, startVec.y, transform.position.z - 2);
                transform.SetParent(startParent);
                interactionIndex += 1;
                //恢复转身
                transform.rotation = Quaternion.identity;
                anima.SetBool("isWalk", true);
                break;
            case 11:
                // Walks straight back to startVec at hideSpeed without the agent. Within 0.1 units
                // the agent is switched on again and the routine ends.
                transform.position = Vector3.MoveTowards(transform.position, startVec, hideSpeed * Time.deltaTime);
                if (Vector3.Distance(startVec, transform.position) < 0.1f)
                {
                    interactionIndex += 1;
                    //3:暂停
                    agent.enabled = true;
                    anima.SetBool("isWalk", false);
                    isCamInteraction = false;
                }
                break;
        }
    }

    /// <summary>
    /// Queues the food and picks the nearest food that is not being dragged as currentFood. With
    /// foods at 2 and 5 units, the one at 2 wins. Anything farther than 100 units is never chosen.
    /// If every queued food is being dragged, currentFood keeps its previous value.
    /// </summary>
    public void BeginEat(EatFoodController food)
    {
        _time = 0;
        // isNearFood hands the following frames to EatFood and stops the random action in
        // progress.
        isNearFood = true;

        isBeginNearFood = false;
        anima.SetBool("isWalk", false);
        anima.SetBool(currentAnimaName, false);
        anima.SetBool(currentAnimaName + "ing", false);
        currentIndex = 0;
        _time = 0;

        xiaolongBubblet.Close();

        if (list_FoodTargets == null)
        {
            list_FoodTargets = new List<EatFoodController>();
        }
        list_FoodTargets.Add(food);
        // With limitFoodCount 3, the third queued item sets isLimitFood.
        if (list_FoodTargets.Count >= limitFoodCount)
        {
            isLimitFood = true;
        }
        //(龙自身)距离计算
        float minDis = 100.0f;
        for (int i = 0; i < list_FoodTargets.Count; i++)
        {
            //正在拖拽得不计算
            if (list_FoodTargets[i].isDraging)
            {
                continue;
            }
            float dis = Vector3.Distance(list_FoodTargets[i].transform.position, transform.position);
            if (dis < minDis)
            {
                minDis = dis;
                currentFood = list_FoodTargets[i];
            }
        }
    }

    /// <summary>
    /// Coroutine started by WaitEat after an item is eaten while more food is queued. It stops the
    /// dragon and, after the end of the frame, chooses the next food.
    /// </summary>
    public IEnumerator ChangeTarget()
    {
        agent.isStopped = true;
        anima.SetBool("isWalk", false);
        anima.SetBool(currentAnimaName, false);
        anima.SetBool(currentAnimaName + "ing", false);
        currentIndex = 0;
        _time = 0;

        xiaolongBubblet.Close();

        isBeginNearFood = false;

        yield return new WaitForEndOfFrame();

        //距离计算
        if (list_FoodTargets.Count > 1)
        {
            float minDis = 100.0f;
            for (int i = 0; i < list_FoodTargets.Count; i++)
            {
                //正在拖拽得不计算
                if (list_FoodTargets[i].isDraging)
                {
                    continue;
                }
                float dis = Vector3.Distance(list_FoodTargets[i].transform.position, transform.position);
                if (dis < minDis)
                {
                    minDis = dis;
                    currentFood = list_FoodTargets[i];
                }
            }
        }
        else
        {
            currentFood = list_FoodTargets[0];
            isFollowDragingFood = list_FoodTargets[0].isDraging;
        }
    }

    //计算距离最近的时候改变当前食物
    public void ChangeCurrentFood(EatFoodController food, bool isDrag)
    {
            if (food == currentFood)
            {
                isBeginNearFood = false;
                isFollowDragingFood = isDrag;
            }
    }

    //吃东西
    IEnumerator WaitEat(bool isHight = false)
    {
        anima.SetBool("isWalk", false);
        anima.SetBool("isHeadUp", false);
        anima.SetBool("isHungryUp", false);

        if (isHight)
        {
            anima.SetBool("isUpEat", true);
        }
        else
        {
            anima.SetBool("isEatFood", true);
        }

        // isEating is set before the first yield, so EatFood's guard stops a second WaitEat from
        // starting on the next tick.
        isEating = true;

        yield return new WaitForSeconds(0.5f);

        AudioManager.Play(Global.DragonAIFolder, Global.DragonEatSound);
        // Read before the food is destroyed, because the effect, animator bool and sound names
        // below all depend on it.
        int itemid = currentFood.userItem.Props.id;

        if (dicItemEffect.ContainsKey(itemid + "Item"))
        {
            dicItemEffect[itemid + "Item"].SetActive(true);
        }

        currentFood.Eated();
        // The food leaves the queue, is hidden at once and destroyed. currentFood becomes null
        // until ChangeTarget or BeginEat sets it again.
        list_FoodTargets.Remove(currentFood);
        //隐藏食物，显示吃特殊动作
        currentFood.gameObject.SetActive(false);
        Destroy(currentFood.gameObject);
        currentFood = null;

        yield return new WaitForSeconds(1.0f);

        // Stops the agent in place so that it stays still during the item animation.
        agent.SetDestination(transform.position);
        agent.isStopped = true;

        anima.SetBool("isEatFood", false);
        anima.SetBool("isUpEat", false);
        anima.SetBool("isItem" + itemid, true);

        // Reads back true only when the Animator has a bool for this item. Only then does the item
        // sound play and the coroutine wait until isEatOver is set to true.
        if (anima.GetBool("isItem" + itemid))
        {
            AudioManager.Play(Global.DragonAIFolder, "Item" + itemid);

            isEatOver = false;
            while (!isEatOver)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        anima.SetBool("isItem" + itemid, false);

        if (dicItemEffect.ContainsKey(itemid + "Item"))
        {
            dicItemEffect[itemid + "Item"].SetActive(false);
        }

        //播放随机动画
        //1. 随机表情 2. 无情绪表情
        int eat = UnityEngine.Random.Range(0, 10);
        if (eat > 5)
        {
            //正常表情
            Quaternion faceRotation = new Quaternion(0, 1, 0, 0);
            currentEatRandom = UnityEngine.Random.Range(1, eatRandomCount + 1);
            anima.SetBool("isEatRandomBegin" + currentEatRandom, true);
            isEatRandomPlaying = true;
            _waitEatRandomTime = 0;
            // Each pass waits for isEatRandomN, then for up to 5 s while the dragon turns toward
            // faceRotation. If no click ended it, the miss variant plays. The timer is not reset
            // here, so later passes only keep turning the dragon once per frame until
            // isEatRandomPlaying is cleared.
            while (isEatRandomPlaying)
            {
                //等待动作播放完成,然后等待时间可计算
                while (!anima.GetBool("isEatRandom" + currentEatRandom))
                {
                    transform.rotation = Quaternion.Lerp(transform.rotation, faceRotation, Time.deltaTime * rotationRandomSpeed);
                    yield return new WaitForEndOfFrame();
                }
                //等待时间
                while (_waitEatRandomTime < waitEatRandomMax)
                {
                    transform.rotation = Quaternion.Lerp(transform.rotation, faceRotation, Time.deltaTime * rotationRandomSpeed);
                    _waitEatRandomTime += Time.deltaTime;
                    yield return new WaitForEndOfFrame();
                }
                //playEnd
                if (!anima.GetBool("isEatRandomEnd" + currentEatRandom))
                {
                    xiaolongEat.Close();
                    transform.rotation = Quaternion.Lerp(transform.rotation, faceRotation, Time.deltaTime * rotationRandomSpeed);
                    anima.SetBool("isEatRandomMiss" + currentEatRandom, true);
                }
                transform.rotation = Quaternion.Lerp(transform.rotation, faceRotation, Time.deltaTime * rotationRandomSpeed);
                yield return new WaitForEndOfFrame();
            }
        }

        // All four eat random bools are cleared, whichever ending played.
        anima.SetBool("isEatRandomBegin" + currentEatRandom, false);
        anima.SetBool("isEatRandom" + currentEatRandom, false);
        anima.SetBool("isEatRandomEnd" + currentEatRandom, false);
        anima.SetBool("isEatRandomMiss" + currentEatRandom, false);

        // More food keeps the dragon in eating mode via ChangeTarget. Otherwise eating ends and
        // the agent returns to the short stopping distance.
        if (list_FoodTargets.Count > 0)
        {
            StartCoroutine(ChangeTarget());
        }
        else
        {
            isLimitFood = false;
            isNearFood = false;
            agent.stoppingDistance = 0.2f;

            // An event random interrupted by eating resumes with its bubble after the shorter
            // XLBreakRandomTime wait. The "Kitchen" event does not resume.
            if (currentDragonRandom != null && currentDragonRandom.randomtype == DragonRandomType.EventAnima)
            {
                //如果吃完还在随机动画里
                if (currentDragonRandom.bubblename.ToString() != "Kitchen")
                {
                    xiaolongBubblet.gameObject.SetActive(true);
                    isRandomAnimaStart = true;
                    currentWaitTime = Global.XLBreakRandomTime;
                }
                else
                {
                    isRandomAnimaStart = false;
                }
            }
            else
            {
                isRandomAnimaStart = false;
            }

            isRandomAnimaPlaying = false;
            isRandomAnimaPlayEnd = false;

            agent.enabled = true;
            agent.isStopped = false;

            currentIndex = 0;
            _time = 0;
        }

        isEating = false;
    }

    /// <summary>
    /// Only works while the looping eat random bool is set. Pushing the timer to waitEatRandomMax +
    /// 1 (6 s) ends WaitEat's timed wait on its next frame.
    /// </summary>
    public void InteractionClick()
    {
        if (isEatRandomPlaying && anima.GetBool("isEatRandom" + currentEatRandom))
        {
            anima.SetBool("isEatRandomEnd" + currentEatRandom, true);
            AudioManager.Play(Global.DragonAIFolder, "EatRandomEnd");
            _waitEatRandomTime = waitEatRandomMax + 1;
        }
    }

    /// <summary>
    /// Makes a food decision at most once per _timeFoodFollowMax. Right after a press on the
    /// dragon, that means a 3 s gap before the next decision.
    /// </summary>
    void EatFood()
    {
        if (isEating)
        {
            return;
        }

        if (_time < _timeFoodFollowMax)
        {
            _time += Time.deltaTime;
            return;
        }
        else
        {
            _timeFoodFollowMax = 0.2f;
            _time = 0;
        }
        //如果近食物高度，静止后播动画，静止了走,拖拽了跟随
        if (isBeginNearFood && agent.remainingDistance <= agent.stoppingDistance)
        {
            if (!isFollowDragingFood)
            {
                StartCoroutine(WaitEat());
            }
        }
        else
        {
            agent.enabled = true;
            agent.isStopped = false;
            //任何时候，静止都能播动画
            if (isFollowDragingFood)
            {
                //当前距离
                float dis = Vector3.Distance(transform.position, new Vector3(currentFood.transform.position.x, transform.position.y, currentFood.transform.position.z));
                if (dis < agent.stoppingDistance + 0.1f)
                {
                    anima.SetBool("isWalk", false);
                    dis = Mathf.Abs(transform.position.y - currentFood.transform.position.y);
                    if (dis < 0.5f)
                    {
                        StartCoroutine(WaitEat());
                    }
                    else if (dis >= 0.5f && dis <= 1.2f)
                    {
                        StartCoroutine(WaitEat(true));
                    }
                    else if (dis > 1.5f)
                    {
                        anima.SetBool("isHungryUp", true);
                    }
                }
                else
                {
                    anima.SetBool("isHeadUp", false);
                    anima.SetBool("isHungryUp", false);
                    // Chases the food's x and z at the dragon's own height and stops 0.4 units
                    // short.
                    vecFollow = new Vector3(currentFood.transform.position.x, transform.position.y, currentFood.transform.position.z);
                    agent.SetDestination(vecFollow);
                    agent.stoppingDistance = 0.4f;
                    anima.SetBool("isWalk", true);
                }
            }
            else
            {
                // A still food is walked to directly with a 1.2 unit stopping distance.
                // isBeginNearFood makes the next tick check for arrival.
                agent.SetDestination(currentFood.transform.position);
                isBeginNearFood = true;
                agent.stoppingDistance = 1.2f;
                anima.SetBool("isWalk", true);
            }
        }
    }

    void Draging()
    {
        // With more than one touch the first touch leads. Otherwise the mouse position is used,
        // which Unity also fills from a single touch.
        if (Input.touchCount > 1)
        {
            curScreenSpace = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, ScreenSpace.z);
        }
        else
        {
            curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, ScreenSpace.z);
        }
        curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
        //高度或者左右边缘限制
        if (curPosition.y < fristFloorPostion.position.y + floorHeight || curPosition.y > twoFloorPostion.position.y - 1.5f)
        {
            curPosition = new Vector3(Mathf.Clamp(curPosition.x, leftWallPostion.position.x, rightWallPostion.position.x), Mathf.Clamp(transform.position.y, fristFloorPostion.position.y + floorHeight, twoFloorPostion.position.y - 1.5f), curPosition.z);
        }
        else if (curPosition.x < leftWallPostion.position.x || curPosition.x > rightWallPostion.position.x)
        {
            curPosition = new Vector3(Mathf.Clamp(transform.position.x, leftWallPostion.position.x, rightWallPostion.position.x), curPosition.y, curPosition.z);
        }
        transform.position = curPosition;
    }

    void DragFalling()
    {
        // Falling continues until the chosen variant's end bool is set.
        if (!anima.GetBool("isDragEnd" + randomFailling))
        {
            // Drops 2 units per second along the dragon's local y, since Translate defaults to
            // self space.
            transform.Translate(0, -2.0f * Time.deltaTime, 0);

            AudioManager.PlayWaitOrder(Global.DragonAIFolder, Global.DragonDropSound, false, true);

            // Lands once y is under the first floor plus 0.6. The drop loop stops and the landing
            // sound named like the bool, "isDragEnd1" or "isDragEnd2", plays.
            if (transform.position.y < fristFloorPostion.position.y + 0.6f)
            {
                AudioManager.PlayWaitOrder(string.Empty, string.Empty, true, true);

                string play = "isDragEnd" + randomFailling;
                anima.SetBool("isDragEnd" + randomFailling, true);
                AudioManager.Play(Global.DragonAIFolder, play);

                agent.enabled = true;
                agent.isStopped = false;
                isDragFalling = false;
                Global.isDragDragon = false;

                StartCoroutine(WaitDragEnd());

                // With a random active, landing enters the post-fall wait. An event random resumes
                // after the shorter XLBreakRandomTime.
                if (currentDragonRandom != null)
                {
                    isDragFallingEnd = true;
                    isRandomAnimaStart = false;
                    if (currentDragonRandom.randomtype == DragonRandomType.EventAnima)
                    {
                        isRandomAnimaStart = true;
                        currentWaitTime = Global.XLBreakRandomTime;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the drag and fall bools 2 s after landing, unless a new drag or fall has begun in the
    /// meantime.
    /// </summary>
    IEnumerator WaitDragEnd()
    {
        yield return new WaitForSeconds(2.0f);
        if (!isDragFalling && !Global.isDragDragon)
        {
            anima.SetBool("isDragFalling1", false);
            anima.SetBool("isDragEnd1", false);
            //下落2
            anima.SetBool("isDragFalling2", false);
            anima.SetBool("isDragEnd2", false);
            //拖拽
            anima.SetBool("isDraging", false);
        }
    }

    /// <summary>
    /// Counts up to currentWaitTime before resuming. It then restarts the event bubble only when no
    /// food is queued.
    /// </summary>
    void DragFallingEnd()
    {
        _time += Time.deltaTime;
        if (_time < currentWaitTime)
        {
            return;
        }

        isDragFallingEnd = false;

        isRandomAnimaPlaying = false;
        isRandomAnimaPlayEnd = false;
        if (currentDragonRandom != null && currentDragonRandom.randomtype == DragonRandomType.EventAnima && list_FoodTargets.Count == 0)
        {
            xiaolongBubblet.InitAgain();
        }

        agent.enabled = true;
        agent.isStopped = false;
    }

    #region 控制点击拖拽

    /// <summary>
    /// First handles the close-up click, then starts a possible drag or tap unless a UI, hiding,
    /// close-up, eating, falling or landing blocks it.
    /// </summary>
    private void OnMouseDown()
    {
        if (isCanDragonInteraction)
        {
            startVec = new Vector3(transform.position.x, startVec.y, startVec.z);
            anima.SetBool("isComeClick", true);
            isCanDragonInteraction = false;
            AudioManager.Play(Global.GlobalFolder, Global.ClickSound);
        }

        if (Global.isOpenUI || Global.isOpenVerificationUI || isDragonHide || isCamInteraction || isEating || isDragFalling || anima.GetBool("isDragEnd1") || anima.GetBool("isDragEnd2"))
            return;

        AudioManager.Play(Global.GlobalFolder, Global.ClickSound);

        // isClick plus clickPostion let Update turn the press into a drag once the pointer moves
        // beyond Global.ClickOffset.
        isClick = true;

        clickPostion = Input.mousePosition;
        isDragFallingEnd = false;
        isDragFalling = false;

        isBeginNearFood = false;
        // Holds off EatFood's next decision for 3 s so the dragon does not walk off under the
        // pointer.
        _timeFoodFollowMax = 3.0f;
        anima.SetBool("isDragFalling1", false);
        anima.SetBool("isDragEnd1", false);
        //下落2
        anima.SetBool("isDragFalling2", false);
        anima.SetBool("isDragEnd2", false);
        //拖拽
        anima.SetBool("isDraging", false);

        //倾听
        anima.SetBool("isListen", false);
        anima.SetBool("isListening", false);
    }

    /// <summary>
    /// Uses the same guard as OnMouseDown, so a release that was never allowed to start is ignored.
    /// </summary>
    private void OnMouseUp()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI || isDragonHide || isCamInteraction || isEating || isDragFalling || anima.GetBool("isDragEnd1") || anima.GetBool("isDragEnd2"))
            return;

        Vector2 mousePosition = Vector2.zero;
        if (Input.touchCount > 1)
        {
            mousePosition = Input.GetTouch(0).position;
        }
        else
        {
            mousePosition = Input.mousePosition;
        }
        StartCoroutine(DragEnd());
    }

    /// <summary>
    /// A release that ended a drag starts a fall. A release without a drag plays a tap reaction.
    /// </summary>
    IEnumerator DragEnd()
    {
        isClick = false;

        if (Global.isDragDragon)
        {
            // A drop below the first floor plus floorHeight is lifted back to that height before
            // falling.
            if (transform.position.y < fristFloorPostion.position.y + floorHeight)
            {
                //高度纠正
                transform.position = new Vector3(transform.position.x, fristFloorPostion.position.y + floorHeight, transform.position.z);
            }
            isDragFalling = true;
            // Random.Range(1, 3) returns 1 or 2 and picks the fall variant and its matching end
            // bool.
            randomFailling = UnityEngine.Random.Range(1, 3);
            anima.SetBool("isDragFalling" + randomFailling, true);
        }
        else
        {
            if (!isCamInteraction)
            {
                // Both click bools are cleared, then one is set a frame later, so the Animator
                // sees a change even when the same variant is picked twice.
                anima.SetBool("isClick1", false);
                anima.SetBool("isClick2", false);

                yield return new WaitForEndOfFrame();
                anima.SetBool("isClick" + UnityEngine.Random.Range(1, 3), true);
            }
        }
    }

    #endregion

    //动画随机manager
    void RandomAnimaManager()
    {
        if (!isRandomAnimaStart)
        {
            // Only the x distance counts. Beyond 5 units the dragon walks at speed 4 toward a
            // point within ±1 of the camera's x.
            float distance = Mathf.Abs(transform.position.x - cam.transform.position.x);
            isInCam = distance < 5.0f;
            if (!isInCam)
            {
                //是否在镜头内
                if (!isMoveToTarget)
                {
                    audioWalk.mute = false;
                    audioWalk.Play();

                    targetPostion = new Vector3(cam.transform.position.x + UnityEngine.Random.Range(-1.0f, 1.0f), transform.position.y, transform.position.z);
                    agent.enabled = true;
                    agent.isStopped = false;
                    agent.speed = 4.0f;
                    anima.SetBool("isWalk", true);
                    agent.SetDestination(targetPostion);
                    isMoveToTarget = true;
                    isInTarget = false;

                    _time = 0;
                }
                else
                {
                    //check
                    distance = Mathf.Abs(targetPostion.x - cam.transform.position.x);
                    // If the camera has moved so that the target is more than 3 units from it, a
                    // new target is picked on the next frame.
                    if (distance > 3.0f)
                    {
                        isMoveToTarget = false;
                    }
                }
            }
            if (!isInTarget)
            {

                // pathPending is checked first so that remainingDistance is not read before the
                // path exists. Within 0.3 units the walk ends and speed goes back to 2.
                if (!agent.pathPending && agent.remainingDistance <= 0.3f)
                {
                    audioWalk.Stop();
                    agent.isStopped = true;
                    agent.speed = 2.0f;
                    anima.SetBool("isWalk", false);
                    isMoveToTarget = false;
                    isInTarget = true;
                }
                else
                {
                    return;
                }
            }

            transform.rotation = Quaternion.Slerp(transform.rotation, targetFaceRotation, rotationSpeed * Time.deltaTime);

            #region 随机播放动作管理

            //正常情况，随机时间进来就播
            _time += Time.deltaTime;
            if (_time > currentWaitTime)
            {
                // Random.Range(2, 10) returns 2 to 9. Values 2 to 7 (75%) start a random sequence,
                // 8 starts the close-up, and 9 tries to hide.
                int randomInteraction = UnityEngine.Random.Range(2, 10);
                if (randomInteraction < 8)
                {
                    _time = 0;
                    currentWaitTime = Global.XLWaitRandomTime;
                    isRandomAnimaStart = true;
                    currentIndex = 0;
                    currentDragonRandom = listDragonRandoms[UnityEngine.Random.Range(0, listDragonRandoms.Count)];
                    // While Global.isShield is set, event randoms are rerolled until a non-event
                    // one is drawn.
                    if (Global.isShield)
                    {
                        while (currentDragonRandom.randomtype == DragonRandomType.EventAnima)
                        {
                            currentDragonRandom = listDragonRandoms[UnityEngine.Random.Range(0, listDragonRandoms.Count)];
                        }
                    }


                    // An event random plays a voice line named after its bubble and opens the
                    // bubble. EventComplete ends it when that bubble reports back.
                    if (currentDragonRandom.randomtype == DragonRandomType.EventAnima)
                    {
                        AudioManager.PlayConflict(ResourcesManager.GetAudio(Global.TaltanorAIFolder, currentDragonRandom.bubblename.ToString()), false);
                        xiaolongBubblet.Init(currentDragonRandom.bubbletype, currentDragonRandom.bubblename);
                    }
                }
                else if (randomInteraction == 8)
                {
                    //亮相动作
                    isCamInteraction = true;
                    //播动作
                    interactionIndex = 1;
                    return;
                }
                else if (randomInteraction == 9)
                {
                    // Hiding is tried only when the dragon itself is out of view. Otherwise _time
                    // is not reset, so the roll repeats on the next frame.
                    if (!CheckIsInCam(transform.position))
                    {
                        //藏起来
                        DragonHide();
                    }
                    return;
                }
                #endregion
            }   //waitrandom _time ends
        }
        else
        {
            // The first frame of each step starts it. The step then stays in the playing state
            // until its end type is met.
            if (isRandomAnimaStart && !isRandomAnimaPlaying && !isRandomAnimaPlayEnd)
            {
                isRandomAnimaPlaying = true;
                CheckRandomAnima();
            }
            else
            {
                if (isRandomAnimaPlaying)
                {
                    switch (currentAnimaEndType)
                    {
                        case AnimaEndType.Move:
                            // A move step ends only when both the agent's remaining distance and
                            // the direct distance to targetPostion are under the stopping
                            // distance.
                            if (agent.remainingDistance < agent.stoppingDistance)
                            {
                                if (Vector3.Distance(transform.position, targetPostion) < agent.stoppingDistance)
                                {
                                    RandomListNext();
                                }
                            }
                            break;
                        case AnimaEndType.Rotate:
                            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
                            // A turn step ends once the Euler angles are within 5 units of the
                            // target.
                            if (Vector3.Distance(transform.rotation.eulerAngles, targetRotation.eulerAngles) < 5.0f)
                            {
                                RandomListNext();
                            }
                            break;
                        // A wait step lasts its configured duration in seconds.
                        case AnimaEndType.Wait:
                            _time += Time.deltaTime;
                            if (_time > currentDragonRandom.list_extend[currentIndex].duration)
                            {
                                _time = 0;
                                RandomListNext();
                            }
                            break;
                        // An endless step is dropped after 10 s, together with the whole sequence
                        // and its bubble.
                        case AnimaEndType.Infinite:
                            _time += Time.deltaTime;
                            if (_time > 10.0f)
                            {
                                isRandomAnimaStart = false;
                                isRandomAnimaPlaying = false;
                                isRandomAnimaPlayEnd = false;
                                isRandomAnimaPlaying = false;
                                anima.SetBool(currentAnimaName, false);
                                anima.SetBool(currentAnimaName + "ing", false);
                                currentIndex = 0;
                                xiaolongBubblet.gameObject.SetActive(false);
                            }
                            break;
                    }
                }
                else if (isRandomAnimaPlayEnd)
                {
                    // A 0.5 s gap separates steps. With three steps, index 3 ends the sequence and
                    // the timer restarts for the next idle wait.
                    _time += Time.deltaTime;
                    if (_time > 0.5f)
                    {
                        isRandomAnimaPlayEnd = false;
                        currentIndex += 1;
                        if (currentIndex >= currentDragonRandom.list_extend.Count)
                        {
                            _time = 0;
                            //动画播放完成
                            isRandomAnimaStart = false;
                        }
                    }
                }
            }   //rendom anima ends
        }
    }

    /// <summary>
    /// The step's end type is chosen in order: move, turn, duration above 0, then duration -1. Any
    /// other duration keeps the previous step's end type.
    /// </summary>
    void CheckRandomAnima()
    {
        if (currentDragonRandom.list_extend[currentIndex].ismove)
        {
            //行走
            currentAnimaEndType = AnimaEndType.Move;
            targetPostion = new Vector3(currentDragonRandom.list_extend[currentIndex].posx, currentDragonRandom.list_extend[currentIndex].posy, currentDragonRandom.list_extend[currentIndex].posz);
            agent.isStopped = false;
            agent.SetDestination(targetPostion);
        }
        else if (currentDragonRandom.list_extend[currentIndex].isrotation)
        {
            //转身
            currentAnimaEndType = AnimaEndType.Rotate;
            targetRotation = currentDragonRandom.list_extend[currentIndex].rotation;
        }
        else
        {
            if (currentDragonRandom.list_extend[currentIndex].duration > 0)
            {
                //静止动画
                _time = 0;
                AudioManager.Play(Global.DragonAIFolder, currentDragonRandom.list_extend[currentIndex].animaname);
                currentAnimaEndType = AnimaEndType.Wait;
            }
            else if (currentDragonRandom.list_extend[currentIndex].duration == -1)
            {
                //真无限时间
                _time = 0;
                currentAnimaEndType = AnimaEndType.Infinite;
            }
        }
        //播放动作
        if (currentDragonRandom.list_extend[currentIndex].animaname.Length > 0)
        {
            // Remembered so that EventComplete, BeginEat and a drag can clear the bool and its
            // "ing" variant. A step with an empty name plays no animation.
            currentAnimaName = currentDragonRandom.list_extend[currentIndex].animaname;
            anima.SetBool(currentDragonRandom.list_extend[currentIndex].animaname, true);
        }
    }

    /// <summary>
    /// Moves the step into the gap phase and clears its animation bool, if it has one.
    /// </summary>
    void RandomListNext()
    {
        isRandomAnimaPlaying = false;
        //设置播放完毕
        isRandomAnimaPlayEnd = true;
        //关闭动作状态机
        if (currentDragonRandom.list_extend[currentIndex].animaname.Length > 0)
        {
            anima.SetBool(currentDragonRandom.list_extend[currentIndex].animaname, false);
        }
    }
}
