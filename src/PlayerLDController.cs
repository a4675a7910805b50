/*
 * Moves the main character with a CharacterController while the mouse is held, keeps the camera at
 * a fixed offset, and switches between walking, riding maAnimal and the huaban board. At Start it
 * dresses the model from the DataUserDragon hat, skin and shoe entries. Each Update, unless a UI
 * is open or the isOpen animation runs, MoveManager applies gravity, steers toward the pointer's
 * raycast hit through Move, and plays random move or idle voice clips after timed waits.
 * MoveMaType and MoveType park PlayerXLController.instance as a hidden child while riding or
 * boarding and release it on the way off.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerLDController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it points at the last instance to wake. PlayerXLController and
    /// MountsController reach this character through it.
    /// </summary>
    public static PlayerLDController instance;

    /// <summary>
    /// Moved to each raycast hit in Move, and its position is the steering goal.
    /// </summary>
    public GameObject target;

    public bool isInBoat;

    public Transform bagTrans;

    private Transform m_trans;
    private CharacterController m_player;
    //摄像机的位置
    private Transform mainCam;
    [HideInInspector]
    public Animator anima;
    public bool isAnimalPlayOver;

    //切换动画的对象
    public GameObject normal1Obj;
    public GameObject normal2Obj;
    public GameObject huabanObj;
    public Animator maAnimal;
    [HideInInspector]
    public List<Transform> listZuoqi;

    public bool isRiding;
    [HideInInspector]
    public bool isPloting;

    private Ray ray;
    private RaycastHit hit;

    public float mov_speed = 5;
    private float gravity = 20;
    private Vector3 move_Direction = Vector3.zero;

    public int stopDis;

    /// <summary>
    /// Seconds the button must be held before the walk animation and continuous movement start. A
    /// single press still calls Move once.
    /// </summary>
    private float _downtimemax = 0.2f;
    private bool isIdel = true;

    private TreasureEffectController treasureEffect;

    public HuabanController huaban;

    public SkinnedMeshRenderer[] bodys;
    public Transform[] heads;
    public Transform[] shoes;

    /// <summary>
    /// Loaded once in Awake. Either list may be null or empty, and MoveManager checks for both
    /// before it picks a clip.
    /// </summary>
    List<AudioClip> listMoveClips;
    List<AudioClip> listIdelClips;

    /// <summary>
    /// Camera rotation captured at Start. LateUpdate reapplies it each frame, so the camera keeps
    /// this angle while it follows.
    /// </summary>
    private Quaternion rotationNormal;

    public bool isBoom;

    private float _downtime;
    private float _waitIdelTime;
    private bool isMoveTalk;
    private float _waitMoveTime;
    private float _time;
    private float _waitIdelTimeMax = 10;
    /// <summary>
    /// Rerolled on each press to 3 or 4, because Random.Range(3, 5) with ints excludes 5.
    /// </summary>
    private float _waitMoveTimeMax = 3;

    /// <summary>
    /// Minimum seconds between ground click effects. A press sets _time to this value, so the first
    /// ground hit of a press shows an effect at once.
    /// </summary>
    private float _timeMax = 0.2f;

    void Awake()
    {
        instance = this;
        // Starts with an empty mount list. MoveMaType(false) later reactivates the inactive
        // entries in it beside the player.
        listZuoqi.Clear();
        listMoveClips = ResourcesManager.GetAudioList(Global.TaltanorAIFolder + "/TreasureMove");
        listIdelClips = ResourcesManager.GetAudioList(Global.TaltanorAIFolder + "/TreasureIdel");
    }

    void Start()
    {
        mainCam = Camera.main.transform;
        anima = GetComponent<Animator>();

        m_trans = transform;

        // Reuses an existing CharacterController or adds one, so m_player is set for every later
        // Move call.
        m_player = GetComponent<CharacterController>() ? GetComponent<CharacterController>() : gameObject.AddComponent<CharacterController>();

        treasureEffect = FindObjectOfType<TreasureEffectController>();

        rotationNormal = mainCam.rotation;

        // Puts one hat prefab under each head transform. The skin texture becomes both the main
        // texture and the emission map on each body's first material.
        SzUserDragon itemSZ = DataUserDragon.GetDragonHat();
        string prefabPath = GlobalResourcesPath.GetDressPrefabPath();
        for (int i = 0; i < heads.Length; i++)
        {
            GameObject DressObjs = Instantiate(ResourcesManager.LoadObject(prefabPath, itemSZ.PropsId.ToString() + "H"), heads[i]);
            if (DressObjs.GetComponent<Renderer>())
            {
                Shader DressHShader = new Shader();
                DressHShader = DressObjs.GetComponent<Renderer>().material.shader;
                DressHShader = Shader.Find(DressHShader.name);
            }
        }

        itemSZ = DataUserDragon.GetDragonSkin();
        string imagePath = GlobalResourcesPath.GetDressImagePath();
        for (int i = 0; i < bodys.Length; i++)
        {
            bodys[i].GetComponent<SkinnedMeshRenderer>().materials[0].mainTexture = ResourcesManager.LoadTexture(imagePath, itemSZ.PropsId + "M");
            bodys[i].GetComponent<SkinnedMeshRenderer>().materials[0].SetTexture("_EmissionMap", ResourcesManager.LoadTexture(imagePath, itemSZ.PropsId + "M"));
        }

        itemSZ = DataUserDragon.GetDragonShoe();
        int shoeID = 0;
        // Shoe prefabs carry suffixes S0 to S3, and shoeID wraps to 0 after 3. With eight shoe
        // slots the suffixes run S0 to S3 twice.
        for (int i = 0; i < shoes.Length; i++)
        {
            if (shoeID == 4)
            {
                shoeID = 0;
            }
            GameObject DressObjs = Instantiate(ResourcesManager.LoadObject(prefabPath, itemSZ.PropsId.ToString() + "S" + (shoeID++).ToString()), shoes[i]);
            if (DressObjs.GetComponent<Renderer>())
            {
                Shader DressHShader = new Shader();
                DressHShader = DressObjs.GetComponent<Renderer>().material.shader;
                DressHShader = Shader.Find(DressHShader.name);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Movement pauses while either UI flag is set or the isOpen bool is true. OpenChest sets
        // that bool and JumpAnimaOver clears it.
        if (Global.isOpenUI || Global.isOpenVerificationUI || anima.GetBool("isOpen"))
        {
            return;
        }

        MoveManager();
    }

    /// <summary>
    /// Riding sets speed 12 and walking 6. Mounting hides PlayerXLController.instance and parents
    /// it here at local zero. Dismounting moves inactive listZuoqi entries to the player's x and z
    /// and shows them, then unparents and shows the companion.
    /// </summary>
    public void MoveMaType(bool isMa)
    {
        mov_speed = isMa ? 12 : 6;

        if (isMa)
        {
            PlayerXLController.instance.gameObject.SetActive(false);
            PlayerXLController.instance.transform.SetParent(transform);
            PlayerXLController.instance.transform.localPosition = Vector3.zero;
        }
        else
        {
            for (int i = 0; i < listZuoqi.Count; i++)
            {
                if (!listZuoqi[i].gameObject.activeSelf)
                {
                    listZuoqi[i].transform.position = new Vector3(transform.position.x, listZuoqi[i].transform.position.y, transform.position.z);
                    listZuoqi[i].gameObject.SetActive(true);
                }
            }
            PlayerXLController.instance.transform.localPosition = Vector3.zero;
            PlayerXLController.instance.transform.LookAt(transform);
            PlayerXLController.instance.transform.SetParent(null);
            PlayerXLController.instance.gameObject.SetActive(true);
        }

        normal1Obj.SetActive(!isMa);
        normal2Obj.SetActive(!isMa);
        maAnimal.gameObject.SetActive(isMa);
        isRiding = isMa;
    }

    /// <summary>
    /// The board sets speed 15 and walking 6. When leaving the board, the companion is released
    /// only if huabanObj was showing, so a call with false while already on foot leaves it alone.
    /// isCDOver also hides the huaban placed in the world.
    /// </summary>
    public void MoveType(bool isHuaban, bool isCDOver = false)
    {
        mov_speed = isHuaban ? 15 : 6;

        if (isHuaban)
        {
            PlayerXLController.instance.gameObject.SetActive(false);
            PlayerXLController.instance.transform.SetParent(transform);
            PlayerXLController.instance.transform.localPosition = Vector3.zero;
            huaban.gameObject.SetActive(false);
        }
        else
        {
            if (huabanObj.activeSelf)
            {
                PlayerXLController.instance.transform.localPosition = Vector3.zero;
                PlayerXLController.instance.transform.LookAt(transform);
                PlayerXLController.instance.transform.SetParent(null);
                PlayerXLController.instance.gameObject.SetActive(true);
            }
        }

        normal1Obj.SetActive(!isHuaban);
        normal2Obj.SetActive(!isHuaban);
        huabanObj.SetActive(isHuaban);
        if (isCDOver)
        {
            huaban.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Moves forward at a fixed 3 units per second with Translate rather than the
    /// CharacterController, and copies the flag into isWalk.
    /// </summary>
    public void IsMove(bool isMove)
    {
        if(isMove)
        {
            transform.Translate(Vector3.forward * 3 * Time.deltaTime);
        }

        anima.SetBool("isWalk", isMove);
    }

    void OnMouseDown()
    {
        LeaveBorad();
    }

    public void BoradFollow()
    {
        huaban.transform.rotation = transform.rotation;
        huaban.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
    }

    /// <summary>
    /// Drops the board into the world at the player's pose and returns to walking. It does nothing
    /// unless the player is on the board and the world board is hidden. A click on the player calls
    /// it through OnMouseDown.
    /// </summary>
    public void LeaveBorad()
    {
        if (huabanObj.activeSelf)
        {
            if (!huaban.gameObject.activeSelf)
            {
                huaban.transform.rotation = transform.rotation;
                huaban.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                huaban.gameObject.SetActive(true);
                MoveType(false, false);
            }
        }
    }

    public void ClickChest()
    {
        anima.SetBool("isWalk", false);
    }

    public void OpenChest()
    {
        anima.SetBool("isOpen", true);
    }

    /// <summary>
    /// With JumpAnimaOver this chains the chest sequence: isOpen, then isJump, then both cleared,
    /// after which Update resumes movement.
    /// </summary>
    void OpenAnimaOver()
    {
        anima.SetBool("isJump", true);
    }

    void JumpAnimaOver()
    {
        anima.SetBool("isOpen", false);
        anima.SetBool("isJump", false);
    }

    void TouchShardOver()
    {
        isAnimalPlayOver = true;
    }

    /// <summary>
    /// Turns fully toward the point, pitch included, and steps forward one frame's worth at
    /// mov_speed. Call it every frame for continuous motion.
    /// </summary>
    public void LookAtTarget(Vector3 postion)
    {
        transform.LookAt(postion);

        m_player.Move(m_trans.forward * mov_speed * Time.deltaTime);
    }

    /// <summary>
    /// Runs after movement so the camera follows this frame's position. While isPloting, everything
    /// here is skipped, the camera included. A press cancels any pending ui_OpenWord or
    /// currentWaitBox by setting isFail and clearing the reference.
    /// </summary>
    void LateUpdate()
    {
        if (isPloting)
        {
            return;
        }

        if (UI_TreasureManager.instance.ui_OpenWord != null)
        {
            if (Input.GetMouseButtonDown(0))
            {
                UI_TreasureManager.instance.ui_OpenWord.isFail = true;
                UI_TreasureManager.instance.ui_OpenWord = null;
            }
        }
        if (TreasureManager.instance.currentWaitBox != null)
        {
            if (Input.GetMouseButtonDown(0))
            {
                TreasureManager.instance.currentWaitBox.isFail = true;
                TreasureManager.instance.currentWaitBox = null;
            }
        }

        if (isBoom)
        {
            // isBoom adds a random 0 to 0.5 units on each axis to the base offset (4.15, 15.86,
            // -16.35), which shakes the camera.
            mainCam.transform.position = new Vector3(transform.position.x + 4.15f + Random.Range(0f, 0.5f), transform.position.y + 15.86f + Random.Range(0f, 0.5f), transform.position.z - 16.35f + Random.Range(0f, 0.5f));
            mainCam.rotation = rotationNormal;
        }
        else
        {
            mainCam.transform.position = new Vector3(transform.position.x + 4.15f, transform.position.y + 15.86f, transform.position.z - 16.35f);
            mainCam.rotation = rotationNormal;
        }
    }

    public void LookAtCam()
    {
        // Uses the player's own height as the target, so the turn is only around the vertical
        // axis.
        transform.LookAt(new Vector3(mainCam.transform.position.x, transform.position.y, mainCam.transform.position.z));
    }

    public void TimeReset()
    {
        _waitIdelTime = 0;
        _waitMoveTime = 0;
    }

    void MoveManager()
    {
        // move_Direction holds only the falling speed built by gravity at 20 units per second
        // squared. It is applied before the increase, so each frame's gravity acts on the next
        // frame.
        m_player.Move(move_Direction * Time.deltaTime);

        move_Direction.y -= gravity * Time.deltaTime;

        // On the press frame this stops idle talk, rerolls the move-talk wait, primes the click
        // effect and moves once.
        if (Input.GetMouseButtonDown(0))
        {
            anima.SetBool("isIdelTalk", false);
            isMoveTalk = false;
            _waitMoveTime = 0;
            _waitMoveTimeMax = Random.Range(3, 5);
            _time = _timeMax;
            _downtime = 0;
            Move();
            isIdel = false;
            _waitIdelTime = 0;
        }
        else if (Input.GetMouseButton(0))
        {
            _waitMoveTime += Time.deltaTime;
            if (_waitMoveTime > _waitMoveTimeMax)
            {
                if (!isMoveTalk)
                {
                    isMoveTalk = true;

                    // Draws of 8 or 9, so 2 in 10, skip the clip. isMoveTalk is already set, so a
                    // hold makes at most one attempt. The return also skips the rest of
                    // MoveManager for that frame.
                    if (Random.Range(0, 10) > 7)
                    {
                        return;
                    }
                    if (!AudioManager.PlayConflictPlayStatus())
                    {
                        if (listMoveClips != null)
                        {
                            if (listMoveClips.Count > 0)
                            {
                                AudioManager.PlayConflict(listMoveClips[Random.Range(0, listMoveClips.Count)], false);
                            }
                        }
                    }
                }
            }
            isIdel = false;
            _waitIdelTime = 0;
            _downtime += Time.deltaTime;
            // Until the hold passes _downtimemax (0.2 s) only the timers advance. After that, each
            // frame walks and calls Move.
            if (_downtime < _downtimemax)
            {
                return;
            }
            anima.SetBool("isWalk", true);
            if (maAnimal.gameObject.activeSelf)
            {
                maAnimal.SetBool("isRun", true);
            }
            // The board sound takes priority over the riding sound. Either starts only when
            // PlayWaitOrderPlayStatus returns false.
            if (huabanObj.activeSelf && !AudioManager.PlayWaitOrderPlayStatus())
            {
                AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.MoveHuabanSound, false, true);
            }
            else if (maAnimal.gameObject.activeSelf && !AudioManager.PlayWaitOrderPlayStatus())
            {
                AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.MoveQiMaSound, false, true);
            }
            Move();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (huabanObj.activeSelf || maAnimal.gameObject.activeSelf)
            {
                if (AudioManager.PlayWaitOrderPlayStatus())
                {
                    AudioManager.PlayWaitOrder(string.Empty, string.Empty, true, true);
                }
            }
            anima.SetBool("isWalk", false);
            if (maAnimal.gameObject.activeSelf)
            {
                maAnimal.SetBool("isRun", false);
            }
            isIdel = true;
        }

        // After 10 idle seconds the timer resets. Random.Range(0, 10) > 5 returns for 6 to 9, so 4
        // in 10 checks skip and the rest play an idle clip if no conflicting clip is playing.
        if (isIdel)
        {
            _waitIdelTime += Time.deltaTime;
            if (_waitIdelTime > _waitIdelTimeMax)
            {
                _waitIdelTime = 0;

                if (Random.Range(0, 10) > 5)
                {
                    return;
                }

                if (!AudioManager.PlayConflictPlayStatus())
                {
                    if (listIdelClips != null)
                    {
                        if (listIdelClips.Count > 0)
                        {
                            AudioManager.PlayConflict(listIdelClips[Random.Range(0, listIdelClips.Count)], false);
                        }
                    }
                }
            }
        }
    }

    void Move()
    {
        // With two or more touches the first touch position steers. Otherwise the mouse position
        // steers.
        if (Input.touchCount > 1)
        {
            ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
        }
        else
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        }

        // A ray that hits nothing within 1000 units leaves the target and heading unchanged.
        if (Physics.Raycast(ray, out hit, 1000))
        {
            target.transform.position = hit.point;
            // Only hits on a collider named diban, in any letter case, spawn the ground effect.
            if (hit.collider.name.ToLower().Equals("diban"))
            {
                MoveEffect();
            }

            //方向 目标位置-现在位置
            Vector3 dir = target.transform.position - m_trans.position;
            // Atan2(x, z) gives the yaw measured from +z. For example, dir (1, 0, 1) gives 45
            // degrees. Lerp by 0.3 covers 30% of the remaining turn each frame, so the turn eases
            // in.
            float angle = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
            //物体转向
            m_trans.rotation = Quaternion.Lerp(m_trans.rotation, Quaternion.AngleAxis(angle, Vector3.up), 0.3f);

            //位置间隔 target-现在位置>3
            if (Vector3.Distance(target.transform.position, m_trans.position) > 3)
            {
                m_player.Move(m_trans.forward * mov_speed * Time.deltaTime);
            }
               
        }
    }

    public void MoveEffect()
    {
        // Limits the click effect to one per _timeMax seconds of calls and places it at the last
        // raycast hit stored in hit.
        _time += Time.deltaTime;
        if (_time > _timeMax)
        {
            _time = 0;
            treasureEffect.CreateClickEffect(TreasureEffectType.MouseClick, hit.point, null);
        }
    }
}
