/*
 * Controls the companion dragon, a NavMesh agent that follows PlayerLDController.instance. When
 * TreasureManager.instance.dicViewObjs has entries, it runs to one of them, and on request it
 * plays on a bengchuang. Awake dresses it like the player, and Start waits a frame with the agent
 * disabled, then places it one unit lower on z than the player. Update picks one mode per frame:
 * approaching a bengchuang, playing on it, finding, or following. DragonTypeChange switches scale
 * and flight for item effects, and DragonRoar faces HundunController.instance and pauses Update
 * until it ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class PlayerXLController : MonoBehaviour
{
    public static PlayerXLController instance;

    private AnimalController currentAnimal;

    public NavMeshAgent agent;
    public Animator anima;
    public SkinnedMeshRenderer[] bodys;
    public Transform head;
    public Transform[] shoes;
    public GameObject changeEffectObj;

    public QiqiuController qiqiuController;
    public DragonType dragonType;
    /// <summary>
    /// True for the length of a roar. Update does nothing meanwhile, and WaitDragonRoar waits for
    /// it to clear.
    /// </summary>
    private bool isDragonRoar;
    private int itemid;

    /// <summary>
    /// isPlayToys covers the walk to bengchuangCurrent and isPlayingToys covers the play itself.
    /// BengchuangEnd clears the second flag and the reference, and PlayBengchuang needs that
    /// reference null before it accepts a new request.
    /// </summary>
    private bool isPlayToys;
    private bool isPlayingToys;
    private BengchuangController bengchuangCurrent;

    private Transform currentTarget;

    void Awake()
    {
        instance = this;

        agent = GetComponent<NavMeshAgent>();
        anima = GetComponent<Animator>();
        bodys = GetComponentsInChildren<SkinnedMeshRenderer>();

        SzUserDragon itemSZ = DataUserDragon.GetDragonHat();
        string prefabPath = GlobalResourcesPath.GetDressPrefabPath();
        GameObject DressObjs = Instantiate(ResourcesManager.LoadObject(prefabPath, itemSZ.PropsId.ToString() + "H"), head);
        if (DressObjs.GetComponent<Renderer>())
        {
            Shader DressHShader = new Shader();
            DressHShader = DressObjs.GetComponent<Renderer>().material.shader;
            DressHShader = Shader.Find(DressHShader.name);
        }

        itemSZ = DataUserDragon.GetDragonSkin();
        string imagePath = GlobalResourcesPath.GetDressImagePath();
        for (int i = 0; i < bodys.Length; i++)
        {
            bodys[i].GetComponent<SkinnedMeshRenderer>().materials[0].mainTexture = ResourcesManager.LoadTexture(imagePath, itemSZ.PropsId + "M");
            bodys[i].GetComponent<SkinnedMeshRenderer>().materials[0].SetTexture("_EmissionMap", ResourcesManager.LoadTexture(imagePath, itemSZ.PropsId + "M"));
        }

        itemSZ = DataUserDragon.GetDragonShoe();
        for (int i = 0; i < shoes.Length; i++)
        {
            // Shoe prefabs use S plus the slot index directly, with no wrap after 3 as in the
            // player's shoes.
            GameObject DressObjss = Instantiate(ResourcesManager.LoadObject(prefabPath, itemSZ.PropsId.ToString() + "S" + i.ToString()), shoes[i]);
            if (DressObjss.GetComponent<Renderer>())
            {
                Shader DressHShader = new Shader();
                DressHShader = DressObjss.GetComponent<Renderer>().material.shader;
                DressHShader = Shader.Find(DressHShader.name);
            }
        }
    }

    IEnumerator Start()
    {
        // The agent stays off while the position is set directly and is re-enabled a frame later,
        // so it resumes from the new spot.
        agent.enabled = false;
        yield return new WaitForEndOfFrame();
        if (!Global.isOpenUI)
        {
            transform.position = new Vector3(PlayerLDController.instance.transform.position.x, PlayerLDController.instance.transform.position.y, PlayerLDController.instance.transform.position.z - 1);
        }
        agent.enabled = true;
    }

    /// <summary>
    /// Teleports with the agent disabled and clears walk and run. It re-enables the agent a frame
    /// later before it sets a destination, and must be started with StartCoroutine.
    /// </summary>
    public IEnumerator TaskType(Vector3 posTemp)
    {
        agent.enabled = false;
        transform.position = posTemp;
        anima.SetBool("isWalk", false);
        anima.SetBool("isRun", false);
        yield return new WaitForEndOfFrame();
        agent.enabled = true;
        agent.SetDestination(instance.transform.position);
    }

    /// <summary>
    /// With isOpen the type takes effect: Big plays the eat sound and scales to 25 after a second,
    /// Small scales to 2, and Fly sets isFly and shows the qiqiu. Other types only store the type
    /// and id. Without isOpen the dragon lands if the qiqiu is showing and becomes Default. It
    /// returns to scale 5 at once, or to 6 once a running roar ends.
    /// </summary>
    public void DragonTypeChange(int itemid, int type, bool isOpen = false)
    {
        dragonType = (DragonType)type;
        this.itemid = itemid;
        if (isOpen)
        {
            switch (dragonType)
            {
                case DragonType.Big:
                    AudioManager.Play(Global.DragonAIFolder, Global.DragonEatSound);
                    StartCoroutine(WaitDragonChange(new Vector3(25, 25, 25)));
                    break;
                case DragonType.Small:
                    StartCoroutine(WaitDragonChange(new Vector3(2, 2, 2)));
                    break;
                case DragonType.Fly:
                    anima.SetBool("isWalk", false);
                    anima.SetBool("isRun", false);
                    anima.SetBool("isFly", true);
                    qiqiuController.gameObject.SetActive(true);
                    break;
            }
        }
        else
        {
            if (qiqiuController.gameObject.activeSelf)
            {
                anima.SetBool("isFly", false);
                UI_TreasureManager.instance.HuifuXL();
                qiqiuController.gameObject.SetActive(false);
            }

            dragonType = DragonType.Default;
            if (isDragonRoar)
            {
                StartCoroutine(WaitDragonRoar());
            }
            else
            {
                transform.localScale = new Vector3(5, 5, 5);
            }
        }
    }

    /// <summary>
    /// After one second this shows the change effect, plays the change sound and the item's Bag
    /// sound, and applies the scale. The effect is hidden three seconds later.
    /// </summary>
    IEnumerator WaitDragonChange(Vector3 changeVec)
    {
        yield return new WaitForSeconds(1f);
        changeEffectObj.gameObject.SetActive(true);
        AudioManager.Play(Global.DragonAIFolder, Global.DragonChangeSound);
        string audioPath = GlobalResourcesPath.GetCommonAudioPath("Item");
        AudioManager.Play(audioPath, itemid.ToString() + "Bag");
        transform.localScale = changeVec;
        yield return new WaitForSeconds(3f);
        changeEffectObj.gameObject.SetActive(false);
    }

    IEnumerator WaitDragonRoar()
    {
        while (isDragonRoar)
        {
            yield return new WaitForEndOfFrame();
        }

        // The scale is restored only if no other type was chosen while the roar played.
        if (dragonType == DragonType.Default)
        {
            transform.localScale = new Vector3(6, 6, 6);
            dragonType = DragonType.Default;
        }
    }

    /// <summary>
    /// Must be started with StartCoroutine. A frame in, it faces HundunController.instance on the
    /// horizontal plane, plays the roar sound at one second, and ends at three.
    /// </summary>
    public IEnumerator DragonRoar()
    {
        isDragonRoar = true;
        anima.SetBool("isWalk", false);
        anima.SetBool("isRoar", true);
        yield return new WaitForEndOfFrame();
        transform.LookAt(new Vector3(HundunController.instance.transform.position.x, transform.position.y, HundunController.instance.transform.position.z));
        yield return new WaitForSeconds(1f);
        AudioManager.Play(Global.DragonAIFolder, Global.DragonRoarSound);
        yield return new WaitForSeconds(2f);
        isDragonRoar = false;
        anima.SetBool("isRoar", false);
    }

    void Update()
    {
        // A disabled agent also stops Update, which covers the frames inside Start and TaskType.
        if (Global.isOpenUI || isDragonRoar || !agent.enabled)
        {
            return;
        }

        if (isPlayToys)
        {
            // Within 2.5 units the approach ends: the agent stops in place, the dragon faces the
            // bengchuang, and play begins. isBengchuang is then set each frame until it holds.
            if (Vector3.Distance(bengchuangCurrent.transform.position, transform.position) < 2.5f)
            {
                agent.SetDestination(transform.position);
                agent.isStopped = true;
                transform.LookAt(new Vector3(bengchuangCurrent.transform.position.x, transform.position.y, bengchuangCurrent.transform.position.z));
                isPlayToys = false;
                anima.SetBool("isWalk", false);
                anima.SetBool("isRun", false);
                isPlayingToys = true;
            }
        }
        else if (isPlayingToys)
        {
            if (!anima.GetBool("isBengchuang"))
            {
                anima.SetBool("isBengchuang", true);
            }
        }
        else
        {
            // Finding happens only in Default or Find. Other types keep following the player even
            // while items are visible.
            if (TreasureManager.instance.dicViewObjs.Count > 0 && (dragonType == DragonType.Default || dragonType == DragonType.Find))
            {
                FindMoveManager();
            }
            else
            {
                MoveManager();
            }
        }
    }

    public void PlayBengchuang(BengchuangController bengchuangCurrent)
    {
        // The request is ignored while another is pending or under way, when the type is neither
        // Default nor Find, or while the player is on the board or riding.
        if (isPlayToys || this.bengchuangCurrent != null || (dragonType != DragonType.Default && dragonType != DragonType.Find) || PlayerLDController.instance.huabanObj.activeSelf || PlayerLDController.instance.maAnimal.gameObject.activeSelf)
        {
            return;
        }

        this.bengchuangCurrent = bengchuangCurrent;

        isPlayToys = true;
        agent.enabled = true;
        agent.speed = 6f;
        agent.isStopped = false;
        // A stopping distance of 2 lets the agent settle inside the 2.5-unit range that Update
        // checks.
        agent.stoppingDistance = 2;
        agent.SetDestination(bengchuangCurrent.transform.position);
    }

    void BengchuangJump()
    {
        if (!Global.isOpenUI)
        {
            AudioManager.Play(Global.DragonAIFolder, Global.DragonJumpSound);
        }
    }

    void BengchuangDisappear()
    {
        if (!Global.isOpenUI)
        {
            AudioManager.Play(Global.DragonAIFolder, Global.DragonChangeSound);
        }
        // Relies on bengchuangCurrent, which is set from PlayBengchuang until BengchuangEnd.
        bengchuangCurrent.Effect();
    }

    void BengchuangEnd()
    {
        isPlayingToys = false;
        anima.SetBool("isBengchuang", false);
        bengchuangCurrent = null;
    }

    void FindMoveManager()
    {
        if (dragonType == DragonType.Default)
        {
            dragonType = DragonType.Find;
        }
        // Takes the first entry the dictionary enumerates. Dictionary order is not guaranteed, so
        // the item chased can change as entries are added or removed.
        foreach (var item in TreasureManager.instance.dicViewObjs)
        {
            currentTarget = item.Value.transform;
            break;
        }
        agent.isStopped = false;
        anima.speed = 1;
        agent.speed = 10;
        agent.SetDestination(currentTarget.position);
        AnimaController();
    }

    void MoveManager()
    {
        if (dragonType == DragonType.Find)
        {
            dragonType = DragonType.Default;
        }

        // The companion follows only beyond 3 units: beyond 8 the agent speed is 10 with faster
        // animation, and between 3 and 8 it is 5.5. Big always animates at half speed. Within 3
        // units the current path is left as it is.
        if (Vector3.Distance(PlayerLDController.instance.transform.position, transform.position) > 3)
        {
            if (Vector3.Distance(PlayerLDController.instance.transform.position, transform.position) > 8)
            {
                if (dragonType == DragonType.Big)
                {
                    anima.speed = 0.5f;
                }
                else
                {
                    anima.speed = 1.5f;
                }
                agent.speed = 10;
            }
            else
            {
                if (dragonType == DragonType.Big)
                {
                    anima.speed = 0.5f;
                }
                else
                {
                    anima.speed = 1;
                }
                agent.speed = 5.5f;
            }

            if (currentAnimal != null)
            {
                currentAnimal.StopHappy();
                currentAnimal = null;
            }
            agent.isStopped = false;
            agent.SetDestination(PlayerLDController.instance.transform.position);
        }
        AnimaController();
    }

    void AnimaController()
    {
        if (dragonType == DragonType.Fly)
        {
            return;
        }

        // At the end of the path walk and run stop, and in Find mode the dragon turns to face the
        // target at its own height. Fly returns earlier so the flight animation is left alone.
        if (agent.remainingDistance <= agent.stoppingDistance)
        {
            anima.SetBool("isWalk", false);
            anima.SetBool("isRun", false);
            if (dragonType == DragonType.Find)
            {
                transform.LookAt(new Vector3(currentTarget.position.x, transform.position.y, currentTarget.position.z));
            }
        }
        else
        {
            if (dragonType == DragonType.Find)
            {
                anima.SetBool("isRun", true);
            }
            else
            {
                anima.SetBool("isWalk", true);
            }
        }
    }

    /// <summary>
    /// MoveManager calls StopHappy on this animal and drops it once the player is more than 3 units
    /// away.
    /// </summary>
    public void SetAnimal(AnimalController currentAnimal)
    {
        this.currentAnimal = currentAnimal;
    }
}
