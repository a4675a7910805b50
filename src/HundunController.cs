/*
 * Drives Hundun through scripted encounters, each a coroutine that moves it with lerps and fixed
 * translate steps while toggling Animator bools and playing sounds. Init starts FlyDown, a descent
 * from 20 units above an animal or chest that ends by hurting the animal, casting on the chest, or
 * fleeing from the big dragon. IsTrouble randomly starts FlyDownChest, which flies a chest away,
 * or RunChest, which carries it off on the NavMesh; each runs at most once per instance. The chest
 * coroutines wait for isDown to clear, then set it. SetChestNull clears it and the waiting flags
 * when an episode ends, and ReturnState aborts everything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;


/// <summary>
/// 混沌。
/// </summary>
public class HundunController : MonoBehaviour
{
    public static HundunController instance;//单例

    /// <summary>
    /// Carry anchor: chests parented to it move with Hundun until they are unparented again.
    /// </summary>
    public Transform main;

    Animator anima;//动画器

    NavMeshAgent agent;//寻路组件

    AnimalController currentAnimal;//当前动物
    ChestController currentChest;//当前宝箱
    ChestController oldChest;//旧宝箱
    /// <summary>
    /// FlyDown's start point, which Hundun climbs back to at the end of every descent.
    /// </summary>
    Vector3 beginVec;//起始位置
    Vector3 currentPostion;//当前目标点

    /// <summary>
    /// FlyDown turns to face this point on arrival; it holds the target's position.
    /// </summary>
    Vector3 currentRotationDown;//降落点旋转朝向

    /// <summary>
    /// 混沌是否正在行动
    /// </summary>
    public bool isDown;//下降中
    /// <summary>
    /// Set when FlyDown met the big dragon; checked after the climb to play an extra line.
    /// </summary>
    bool isBigIn;//遇大龙

    /// <summary>
    /// 招魂中
    /// </summary>
    public bool isTrouble;//招魂中

    /// <summary>
    /// 控制建议招怪物
    /// </summary>
    public bool isWaiting;//遇物体等待

    /// <summary>
    /// 打开宝箱
    /// </summary>
    public bool isUIWin;//宝箱破解

    /// <summary>
    /// 宝箱打开
    /// </summary>
    public bool isUI;//宝箱打开

    // 物体  声音播放及粒子效果播放距离 调节参数
    private float offY;

    /// <summary>
    /// Set by IsTrouble and reset only in Awake, so each of the fly-away and carry-off episodes
    /// happens at most once per instance.
    /// </summary>
    bool isRuned;//是否跑走了
    bool isFlyed;//是否飞走了
    /// <summary>
    /// Handle to the running RunChest enumerator, kept so IsTrouble and ReturnState stop that exact
    /// run.
    /// </summary>
    IEnumerator runChest;

    /// <summary>
    /// Local position of the chest's monster model before carrying, restored when the chest is
    /// dropped.
    /// </summary>
    Vector3 chestOldPostion;//宝箱旧位置

    /// <summary>
    /// Fixed local pose given to the chest's monster model while RunChest carries it.
    /// </summary>
    Quaternion chestUpRotation = new Quaternion(-0.7f, -0.6f, -0.2f, 0.4f);
    Vector3 chestUpPostion = new Vector3(-1.7f, 1.3f, 1.3f);

    void Awake()
    {
        instance = this;
        agent = GetComponent<NavMeshAgent>();
        // The agent is enabled only while RunChest steers Hundun; the other coroutines move the
        // transform directly.
        agent.enabled = false;
        anima = GetComponent<Animator>();
        isRuned = false;
        isFlyed = false;
    }

    /// <summary>
    /// 赋值动物。
    /// </summary>
    /// <param name="animal"></param>
    public void Init(AnimalController animal)
    {
        StopCoroutine(FlyDown());
        // Deactivating the object halts every coroutine running on it before the new descent is
        // set up.
        gameObject.SetActive(false);
        isDown = true;
        currentAnimal = animal;
        // For example, an animal at (4, 0, 10) places Hundun at (4, 20, 13), and LookAt turns it
        // to face along -z toward the point above the animal.
        beginVec = transform.position = new Vector3(currentAnimal.transform.position.x, currentAnimal.transform.position.y + 20, currentAnimal.transform.position.z + 3);
        transform.LookAt(beginVec + Vector3.back * 3);
        // The landing target uses the animal's x, LD's height plus offY, and 5 units past the
        // animal on z. FlyDown stops its lerp within 2 units of it.
        currentPostion = new Vector3(currentAnimal.transform.position.x, PlayerLDController.instance.transform.position.y + offY, currentAnimal.transform.position.z + 5);//当前动物(目标点)
        currentRotationDown = currentAnimal.transform.position;
        gameObject.SetActive(true);

        StartCoroutine(FlyDown());//开始下降（特效）
    }

    /// <summary>
    /// 赋值宝箱。
    /// </summary>
    /// <param name="chest"></param>
    public void Init(ChestController chest)
    {
        StopCoroutine(FlyDown());
        gameObject.SetActive(false);
        isDown = true;
        // An animal left from a descent that SetActive(false) cut short would take FlyDown's animal
        // branch, so it is dropped.
        currentAnimal = null;
        currentChest = chest;
        beginVec = transform.position = new Vector3(currentChest.transform.position.x, currentChest.transform.position.y + 20, currentChest.transform.position.z + 5);
        transform.LookAt(beginVec + Vector3.back * 5);
        // Clears the result of any earlier chest challenge before this chest's episode.
        isUIWin = false;
        // With XL as the big dragon, the landing height is the chest's y plus offY. Otherwise half
        // the x scale of XL's first child is added; a scale of 2 gives the chest's y plus 1.
        currentPostion = new Vector3(currentChest.transform.position.x, PlayerXLController.instance.dragonType == DragonType.Big ? currentChest.transform.position.y + offY : (currentChest.transform.position.y + (PlayerXLController.instance.transform.GetChild(0).localScale.x * 0.5f)), currentChest.transform.position.z + 5);//当前宝箱(目标点)
        currentRotationDown = currentChest.transform.position;
        gameObject.SetActive(true);

        StartCoroutine(FlyDown());//开始下降（特效）
    }

    /// <summary>
    /// 遇到有事的宝箱。
    /// </summary>
    /// <param name="chest"></param>
    public bool IsTrouble(ChestController chest)
    {
        // Returns true when an episode was started, and false when the roll or a once-only flag
        // refuses one.
        isWaiting = true;
        isUI = false;
        //宝箱被调换了
        if (currentChest != null)
        {
            // The chest already held becomes oldChest, so SetChestNull later releases it rather
            // than the new one.
            oldChest = currentChest;
            currentChest = null;
            StopCoroutine(runChest);
        }
        currentChest = chest;
        // Integer Random.Range excludes its max, so tempIndex is 0 to 9. Rolls of 0, 2 or 4 (30%)
        // try the fly-away, 1, 3 or 5 (30%) try the carry-off, and 6 to 9 (40%) start nothing.
        int tempIndex = Random.Range(0, 10);
        if (tempIndex == 0
            || tempIndex == 2
            || tempIndex == 4)
        {
            // An episode kind that already ran is refused, and the chest is dropped.
            if (isFlyed)
            {
                currentChest = null;
                return false;
            }
            isFlyed = true;
            isTrouble = true;
            StartCoroutine(FlyDownChest());
        }
        else if (tempIndex == 1
            || tempIndex == 3
            || tempIndex == 5)
        {
            if (isRuned)
            {
                currentChest = null;
                return false;
            }
            isRuned = true;
            isTrouble = true;
            // The enumerator is stored before starting so this run can be stopped later.
            StartCoroutine(runChest = RunChest());
        }
        else
        {
            StopCoroutine(runChest);
            currentChest = null;
            return false;
        }
        return true;
    }

    /// <summary>
    /// 无交互状态，供子协程调用。
    /// </summary>
    void SetChestNull()
    {
        isDown = false;
        isWaiting = false;
        isTrouble = false;
        // After a swap, only oldChest is released here and currentChest keeps its reference;
        // otherwise currentChest is detached from Hundun and released.
        if (oldChest != null)
        {
            oldChest.TroubledState();
            oldChest = null;
        }
        else
        {
            currentChest.transform.SetParent(null);
            currentChest.TroubledState();
            currentChest = null;
        }
    }

    /// <summary>
    /// 控制器返回初始状态。
    /// </summary>
    public void ReturnState()
    {
        // Nothing happens unless a chest episode holds a chest.
        if (currentChest != null
            || oldChest != null)
        {
            if (currentChest != null)
            {
                currentChest.transform.SetParent(null);
                // Each held chest is detached and sent back with ResetPostion before SetChestNull
                // runs.
                currentChest.ResetPostion();

            }
            if (oldChest != null)
            {
                oldChest.transform.SetParent(null);
                oldChest.ResetPostion();

            }
            SetChestNull();
            StopCoroutine(runChest);
            StopCoroutine(FlyDownChest());
            if (agent.enabled)
            {
                agent.isStopped = true;
                agent.enabled = false;
            }
            if (currentAnimal == null)
            {
                isDown = false;
            }
            isWaiting = false;
            isTrouble = false;
            // The chest-episode Animator bools are reset so the next episode starts from idle.
            anima.SetBool("isMagic", false);
            anima.SetBool("isChestFlyTalk", false);
            anima.SetBool("isChestRest", false);
            anima.SetBool("isSlip", false);
            anima.SetBool("isSliping", false);
            anima.SetBool("isSliped", false);
            anima.SetBool("isFell", false);
            anima.SetBool("isCarry", false);
            anima.SetBool("isChestRun", false);
            anima.SetBool("isHideRest", false);
            anima.SetBool("isBoom", false);
            // Hundun is parked at (0, 40, 0).
            transform.position = new Vector3(0f, 40f, 0f);
        }
    }

    #region 协程
    /// <summary>
    /// 飞走宝箱方法。
    /// </summary>
    /// <returns></returns>
    IEnumerator FlyDownChest()
    {

        //先从生成宝箱字典中移除该宝箱
        TreasureManager.instance.dicViewObjs.Remove(currentChest.name);

        //怪兽站立
        currentChest.animaBaoxiangguai.SetBool("isFind", false);
        currentChest.animaBaoxiangguai.SetBool("isFear", true);

        // Waits for a running descent or episode to release isDown, then claims it for this
        // episode.
        while (isDown)
        {
            yield return new WaitForEndOfFrame();
        }
        isDown = true;

        // Starts 30 units above the chest and heads for 3 units above it and 1 unit along z. The
        // chest's rotation turned 180 degrees about y makes Hundun face the opposite way from the
        // chest.
        transform.position = new Vector3(currentChest.transform.position.x, currentChest.transform.position.y + 30, currentChest.transform.position.z);
        currentPostion = new Vector3(currentChest.transform.position.x, currentChest.transform.position.y + 3, currentChest.transform.position.z + 1);
        transform.rotation = currentChest.transform.rotation;
        transform.Rotate(0f, 180f, 0f);
        float flyDownSpeed = 5;

        // Vector2.Distance ignores z, so the loop ends once x and y are within 0.1. A lerp at rate
        // 5 leaves about 27·e^(-5t) units, so the 27-unit drop takes roughly 1.1 seconds at a
        // steady frame rate.
        while (Vector2.Distance(transform.position, currentPostion) > 0.1f)
        {
            transform.position = Vector3.Lerp(transform.position, currentPostion, flyDownSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        string audioPath = GlobalResourcesPath.GetTreasureAudioPath("Hundun");
        AudioManager.Play(audioPath, Global.HundunSound);
        yield return new WaitForSeconds(0.3f);
        anima.SetBool("isMagic", true);
        yield return new WaitForSeconds(0.2f);
        currentChest.animationZhua.gameObject.SetActive(true);
        currentChest.animationZhua.Play("BoxView");

        currentChest.ChestState(true);
        AudioManager.Play(audioPath, Global.HundunMagicSound);
        yield return new WaitForSeconds(0.4f);
        anima.SetBool("isMagic", false);
        anima.SetBool("isChestFlyTalk", true);
        // The talk animation lasts as long as the loaded clip.
        AudioClip clip = ResourcesManager.LoadAudioClip(audioPath, Global.HundunChestFlyTalkSound);
        AudioManager.Play(clip);
        yield return new WaitForSeconds(clip.length);
        anima.SetBool("isChestFlyTalk", false);
        anima.SetBool("isChestRest", true);
        isWaiting = true;
        bool isBig = false;
        // Loops until isWaiting is cleared by SetChestNull, ReturnState or outside code. This
        // class only ever sets isUI and isUIWin to false.
        while (isWaiting)
        {
            // With XL as the big dragon before the chest UI opens, the dragon roars, Hundun slips
            // 3 units down, rises 30 units, and SetChestNull ends the wait.
            if (PlayerXLController.instance.dragonType == DragonType.Big && !isUI)
            {
                isBig = true;
                yield return new WaitForSeconds(1f);
                StartCoroutine(PlayerXLController.instance.DragonRoar());
                yield return new WaitForSeconds(2f);
                currentChest.animationZhua.Play("BoxRoar");
                yield return new WaitForSeconds(0.5f);
                anima.SetBool("isSlip", true);
                yield return new WaitForSeconds(0.2f);
                anima.SetBool("isSliping", true);
                currentChest.animationZhua.gameObject.SetActive(false);
                int tempIndex = 0;
                while (tempIndex < 3)
                {
                    tempIndex++;
                    transform.Translate(Vector3.down);
                    yield return new WaitForEndOfFrame();
                }
                anima.SetBool("isSliped", true);
                AudioManager.Play(audioPath, Global.HundunHitSound);
                yield return new WaitForSeconds(2f);
                anima.SetBool("isChestFlyTalk", false);
                anima.SetBool("isChestRest", false);
                anima.SetBool("isSlip", false);
                anima.SetBool("isSliping", false);
                anima.SetBool("isSliped", false);
                tempIndex = 0;
                while (tempIndex < 30)
                {
                    tempIndex++;
                    transform.Translate(Vector3.up);
                    yield return new WaitForEndOfFrame();
                }
                SetChestNull();
            }
            yield return new WaitForEndOfFrame();
        }

        // The UI outcome plays only when the big-dragon path did not run. isUIWin chooses between
        // Hundun being blown 30 units up and Hundun flying off with the chest.
        if (!isBig && isUI)
        {
            if (isUIWin)
            {
                currentChest.ChestClose();
                currentChest.animationZhua.Play("BoxWin");
                yield return new WaitForSeconds(0.3f);
                anima.SetBool("isBoom", true);
                AudioManager.Play(audioPath, Global.HundunFlownSound);
                yield return new WaitForSeconds(2f);
                anima.SetBool("isChestRest", false);
                anima.SetBool("isBoom", false);
                transform.position = new Vector3(transform.position.x, transform.position.y + 30, transform.position.z);
                currentChest.animationZhua.gameObject.SetActive(false);
                SetChestNull();
            }
            else
            {
                currentChest.ChestClose();
                anima.SetBool("isChestRest", false);
                anima.SetBool("isChestFlyTalk", true);
                clip = ResourcesManager.LoadAudioClip(audioPath, Global.HundunGiggleSound);
                AudioManager.Play(clip);
                yield return new WaitForSeconds(clip.length);
                anima.SetBool("isChestFlyTalk", false);
                // Parented to main, the chest rises with Hundun: 40 steps of 0.5 lift both 20
                // units before the chest is unparented and hidden.
                currentChest.transform.SetParent(main);
                int tempIndex = 0;
                while (tempIndex < 40)
                {
                    tempIndex++;
                    transform.Translate(Vector3.up * 0.5f);
                    yield return new WaitForEndOfFrame();
                }
                currentChest.transform.SetParent(null);
                currentChest.gameObject.SetActive(false);
                SetChestNull();

            }
        }
    }

    /// <summary>
    /// 抬走宝箱方法。
    /// </summary>
    /// <returns></returns>
    IEnumerator RunChest()
    {

        //从生成宝箱字典中移除该宝箱
        TreasureManager.instance.dicViewObjs.Remove(currentChest.name);
        //怪兽站立状态
        currentChest.animaBaoxiangguai.SetBool("isFind", false);
        currentChest.animaBaoxiangguai.SetBool("isFear", true);

        // Waits for isDown to be released, as FlyDownChest does.
        while (isDown)
        {
            yield return new WaitForEndOfFrame();
        }
        isDown = true;
        //等待时间
        yield return new WaitForSeconds(1f);
        string audioPath = GlobalResourcesPath.GetTreasureAudioPath("Hundun");
        AudioManager.Play(audioPath, Global.HundunCarrySound);
        anima.SetBool("isCarry", true);
        yield return new WaitForEndOfFrame();
        // The chest's yinying child, if it has one, is hidden for the carry.
        Transform tempYinying = currentChest.transform.Find("yinying");
        if (tempYinying != null)
        {
            tempYinying.gameObject.SetActive(false);
        }
        // Hundun is placed 1.2 units up and 2.6 along z from the chest, turned 180 degrees from
        // the chest's facing.
        transform.position = new Vector3(currentChest.transform.position.x, currentChest.transform.position.y + 1.2f, currentChest.transform.position.z + 2.6f);
        transform.rotation = currentChest.transform.rotation;
        transform.Rotate(0f, 180f, 0f);
        yield return new WaitForEndOfFrame();

        // From here the chest follows Hundun. The monster model's local position is saved and
        // replaced by the fixed carry pose.
        currentChest.transform.SetParent(main);
        chestOldPostion = currentChest.animaBaoxiangguai.transform.localPosition;
        currentChest.animaBaoxiangguai.transform.localPosition = chestUpPostion;
        currentChest.animaBaoxiangguai.transform.localRotation = chestUpRotation;
        yield return new WaitForSeconds(2f);
        anima.SetBool("isChestHideTalk", true);
        AudioClip clip = ResourcesManager.LoadAudioClip(audioPath, Global.HundunChestHideTalkSound);
        AudioManager.Play(clip);


        // Waits 1.5 seconds less than the clip, so the run starts while the line is still playing.
        yield return new WaitForSeconds(clip.length - 1.5f);

        anima.SetBool("isChestHideTalk", false);
        anima.SetBool("isChestRun", true);
        currentChest.ChestClose();

        agent.enabled = true;
        agent.isStopped = false;
        float disStartPostion = 0;
        int tempTargetIndex = 0;
        // Picks the StartPostions child farthest from Hundun. Only a strictly larger distance
        // replaces the pick, so distances 5, 12, 12 choose index 1.
        for (int i = 0; i < TreasureManager.instance.StartPostions.childCount; i++)
        {
            float dis = Vector3.Distance(TreasureManager.instance.StartPostions.GetChild(i).position, transform.position);
            if (dis > disStartPostion)
            {
                disStartPostion = dis;
                tempTargetIndex = i;
            }
        }
        agent.SetDestination(TreasureManager.instance.StartPostions.GetChild(tempTargetIndex).position);
        agent.speed = 15;
        float _time = 0;
        // For the first 3 seconds Hundun runs at speed 15 with no checks. After that the speed
        // drops to 8 and LD's distance is tested each frame.
        float _saveTime = 3;

        isWaiting = true;
        bool isBig = false;
        bool isDis = false;
        Vector3 vec = Vector3.zero;
        Quaternion rotation = Quaternion.identity;


        while (isWaiting)
        {
            if (_time < _saveTime)
            {
                _time += Time.deltaTime;
                yield return new WaitForEndOfFrame();
                continue;
            }
            agent.speed = 8;
            float dis = Vector3.Distance(transform.position, PlayerLDController.instance.transform.position);
            // With XL as the big dragon, LD within 10 units and no close catch yet, the dragon
            // roars and Hundun drops the chest. It then rises 20 units and SetChestNull ends the
            // loop.
            if (!isDis && PlayerXLController.instance.dragonType == DragonType.Big && dis < 10f)
            {
                //碰撞体放大
                currentChest.BackCollider();
                isBig = true;
                agent.isStopped = true;
                agent.enabled = false;
                yield return new WaitForSeconds(1f);
                StartCoroutine(PlayerXLController.instance.DragonRoar());
                yield return new WaitForSeconds(2f);
                anima.SetBool("isFell", true);
                currentChest.transform.SetParent(null);
                // The chest is set down at LD's height, upright and no longer carried.
                currentChest.transform.position = new Vector3(currentChest.transform.position.x, PlayerLDController.instance.transform.position.y, currentChest.transform.position.z);
                currentChest.transform.rotation = Quaternion.identity;
                AudioManager.Play(audioPath, Global.HundunHitSound);
                yield return new WaitForSeconds(2f);
                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 1);
                anima.SetBool("isFell", false);
                anima.SetBool("isCarry", false);
                anima.SetBool("isChestRun", false);
                anima.SetBool("isHideRest", false);
                int tempIndex = 0;
                while (tempIndex < 40)
                {
                    tempIndex++;
                    transform.Translate(Vector3.up * 0.5f);
                    yield return new WaitForEndOfFrame();
                }
                currentChest.animaBaoxiangguai.transform.localPosition = chestOldPostion;
                SetChestNull();
            }
            else if (!isBig && dis <= 2)
            {
                //碰撞体放大
                currentChest.BackCollider();
                // LD caught up within 2 units: the chest is dropped the same way but without a
                // roar.
                isDis = true;
                agent.isStopped = true;
                agent.enabled = false;
                anima.SetBool("isFell", true);
                currentChest.transform.SetParent(null);
                currentChest.transform.position = new Vector3(currentChest.transform.position.x, PlayerLDController.instance.transform.position.y, currentChest.transform.position.z);
                currentChest.transform.rotation = Quaternion.identity;
                AudioManager.Play(audioPath, Global.HundunHitSound);
                yield return new WaitForSeconds(2f);
                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 1);
                anima.SetBool("isFell", false);
                anima.SetBool("isCarry", false);
                anima.SetBool("isChestRun", false);
                anima.SetBool("isHideRest", false);
                int tempIndex = 0;
                while (tempIndex < 40)
                {
                    tempIndex++;
                    transform.Translate(Vector3.up * 0.5f);
                    yield return new WaitForEndOfFrame();
                }
                currentChest.animaBaoxiangguai.transform.localPosition = chestOldPostion;
                SetChestNull();
            }
            else if (!isDis && !isBig)
            {
                // Beyond 25 units Hundun stops and leaves the chest standing beside it; the
                // chest's carried local pose is saved in vec and rotation.
                if (dis > 25f && !anima.GetBool("isHideRest"))
                {//如果已经躲起来了，就不用再执行该句了
                    anima.SetBool("isHideRest", true);
                    AudioManager.Play(audioPath, Global.HundunGaspSound);
                    vec = currentChest.transform.localPosition;
                    rotation = currentChest.transform.localRotation;
                    currentChest.transform.rotation = transform.rotation;
                    currentChest.transform.localPosition = new Vector3(0.025f, 0.05f, 0);
                    currentChest.transform.SetParent(null);
                    agent.isStopped = true;
                }
                else if (anima.GetBool("isHideRest") && dis < 10f)
                {
                    // Hiding and resuming use different distances. LD at 30 units makes Hundun
                    // hide, 15 keeps it hidden, and 9 reparents the chest with the saved pose and
                    // restarts the run.
                    currentChest.transform.SetParent(main);
                    currentChest.transform.localPosition = vec;
                    currentChest.transform.localRotation = rotation;
                    anima.SetBool("isHideRest", false);
                    agent.isStopped = false;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 飞下方法。
    /// </summary>
    /// <returns></returns>
    IEnumerator FlyDown()
    {
        // isBigIn is cleared for this descent and set only if the big dragon interrupts it.
        isBigIn = false;
        float flyDownSpeed = 5f;
        float flyUpSpeed = 10f;
        anima.speed = 1;
        // Vector2.Distance drops z. A lerp at rate 5 stops once x and y are within 2 units, so a
        // 20-unit gap closes after about 0.46 seconds.
        while (Vector2.Distance(transform.position, currentPostion) > 2)
        {
            transform.position = Vector3.Lerp(transform.position, currentPostion, flyDownSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        string audioPath = GlobalResourcesPath.GetTreasureAudioPath("Hundun");
        transform.LookAt(currentRotationDown);
        // Chest target: Hundun casts Magic on the chest, shows the plot UI with its voice clip,
        // and talks for 9 seconds.
        if (currentChest != null && currentAnimal == null)
        {
            AudioManager.Play(audioPath, Global.HundunSound);
            yield return new WaitForSeconds(0.3f);
            anima.SetBool("isMagic", true);
            yield return new WaitForSeconds(0.2f);
            AudioManager.Play(audioPath, Global.HundunMagicSound);
            yield return new WaitForSeconds(0.4f);
            anima.SetBool("isMagic", false);
            currentChest.Magic();

            string tao = "我是混沌，一个大帅哥，要想打开宝箱，必须解除我的法术，哎嘿嘿嘿！";
            UI_TreasureManager.instance.ShowPlotUI(tao, ResourcesManager.LoadAudioClip(audioPath, Global.HundunStoneMagicSound), transform);
            yield return new WaitForSeconds(3);
            anima.SetBool("isStoneTalk", true);
            yield return new WaitForSeconds(9);
            anima.SetBool("isStoneTalk", false);
            yield return new WaitForSeconds(1);
            // Clearing currentChest lets a later IsTrouble treat the chest as new rather than
            // swapped.
            currentChest = null;
        }
        else if (PlayerXLController.instance.dragonType == DragonType.Big)
        {
            // Any other target while XL is the big dragon: Hundun roars, drops the rest of the way
            // at a steady 20 units per second, and flies away with twice the climb speed.
            isBigIn = true;
            AudioManager.Play(audioPath, Global.HundunShockSound);
            transform.LookAt(new Vector3(PlayerXLController.instance.transform.position.x, transform.position.y, PlayerXLController.instance.transform.position.z));
            flyUpSpeed = 20f;
            StartCoroutine(PlayerXLController.instance.DragonRoar());
            yield return new WaitForSeconds(1f);
            anima.SetBool("isDrop", true);
            while (Vector2.Distance(transform.position, currentPostion) > 0.1f)
            {
                transform.position = Vector3.MoveTowards(transform.position, currentPostion, flyDownSpeed * 4f * Time.deltaTime);//此处运动不需要渐变，只需要平行匀速运动
                yield return new WaitForEndOfFrame();
            }
            AudioManager.Play(audioPath, Global.HundunRunAwaySound);
            anima.SetBool("isUp", true);
            yield return new WaitForSeconds(3);
            anima.SetBool("isFlyAway", true);
            anima.speed = 1.5f;
        }
        else
        {
            AudioManager.Play(audioPath, Global.HundunSound);
            yield return new WaitForSeconds(0.3f);
            anima.SetBool("isAtk", true);
            yield return new WaitForSeconds(0.2f);
            AudioManager.Play(audioPath, Global.HundunMagicSound);
            yield return new WaitForSeconds(2f);
            anima.SetBool("isAtk", false);
            // Otherwise the animal is attacked, Hurt is called and the reference is dropped.
            currentAnimal.Hurt();
            currentAnimal = null;
        }
        // Climbs back to beginVec at a constant 10 units per second, or 20 after a scare.
        while (Vector3.Distance(transform.position, beginVec) > 1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, beginVec, flyUpSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        // The extra line plays only when this descent was a scare and XL is still the big dragon.
        if (isBigIn && PlayerXLController.instance.dragonType == DragonType.Big)
        {
            AudioManager.Play(Global.TaltanorAIFolder, Global.TaltanorShyHundunSound);
        }
        transform.rotation = Quaternion.identity;
        anima.SetBool("isDrop", false);
        anima.SetBool("isUp", false);
        anima.SetBool("isFlyAway", false);
        // Releasing isDown lets a waiting FlyDownChest or RunChest continue.
        isDown = false;
    }

    #endregion
}
