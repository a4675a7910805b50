/*
 * Drives the companion character's idle behaviour, greeting and tap-to-talk responses, and exposes
 * itself as a static instance. After ten idle seconds, Update picks a random group from
 * ServiceTaltanorRandom and steps through its list. Each step is a NavMeshAgent move, a rotation,
 * a timed wait or an endless hold, and may set an Animator bool named after the step.
 * CheckRandomAnima starts a step, Update watches for its end and RandomListNext advances; a
 * finished group either ends through AnimaEnd or, for event groups, sets its "End" bool and locks
 * input until AnimaEnd runs. Taps and DragonEvent play speech over the current state, and
 * isSayHello, isCanNext, isCanClick and isDragonEvent keep these paths from overlapping.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class TaltanorMainController : MonoBehaviour 
{
    public static TaltanorMainController instance;

    //位置代理
    public NavMeshAgent agent;
    //动画状态器
    public Animator anima;
    //是否正在龙语事件中
    private bool isDragonEvent;

    //AI资源父物体
    public Transform taltanorAI;
    //随机动画组
    private List<TaltanorRandom> listRandoms;
    //当前执行的随机动画类
    private TaltanorRandom currentRandom;
    //[警告]随机语句
    private List<AudioClip> listRandomPower;
    //随机语句
    private List<AudioClip> listRandom;
    //AI的当前事件动画结束类型
    public AnimaEndType currentAnimaEndType;
    //AI的当前事件动画名称
    public string currentAnimaName;

    //AI随机时间
    public float _time;
    //AI待机切换事件最大时间
    private float _timeWaitMax = 10f;
    //AI当前动画的AnimaController
    public Animator currentAnimalController;
    //AI角度切换速度
    private float rotationSpeed = 8f;
    //开始装载随机动画组
    private bool isBeginRandomAnima;
    //随机动画组的动画是否在播放
    private bool isRandomAnimaPlaying;
    //目标位置
    private Vector3 targetPostion;
    //目标角度
    private Quaternion targetRotation;
    //当前所在的随机动画索引
    private int currentIndex;
    //AI的朝向
    private Quaternion quaternionFace = new Quaternion(0, 1, 0, 0);
    //测试用的随机动画索引
    public int tempIndex = -1;
    //开始说话的状态，避免和动画冲突
    public bool isSayHello = true;
    //判断是否可以打开下一个动画
    public bool isCanNext = true;
    //判断是否可以和隆迪互动
    public bool isCanClick = true;
    //点击时记录鼠标位置
    private Vector3 clickPos;


    void Awake()
    {
        // Whichever instance wakes last becomes the static instance that TaltanorAnimaController
        // reads.
        instance = this;
        agent = GetComponent<NavMeshAgent>();
        anima = GetComponent<Animator>();
        listRandoms = ServiceTaltanorRandom.GetAllRandoms();
        listRandom = ResourcesManager.GetAudioList(Global.TaltanorAIFolder + "/Random");
        listRandomPower = ResourcesManager.GetAudioList(Global.TaltanorAIFolder + "/RandomPower");

        // A non-empty Global.listItems skips the greeting. Otherwise isSayHello stays true,
        // blocking taps, until WelCome finishes.
        if (Global.listItems.Count > 0)
        {
            isSayHello = false;
        }
        else
        {
            StartCoroutine(WelCome());
        }
    }

    /// <summary>
    /// 打开游戏，问候
    /// </summary>
    /// <returns></returns>
    IEnumerator WelCome()
    {
        AudioClip clip;
        if (Global.isFirstOpenGame)
        {
            Global.isFirstOpenGame = false;
            // Hours 6 to 9 pick greeting 1, 10 to 14 greeting 2, 15 to 18 greeting 3, and 19
            // through 5 greeting 4. For example, 14:30 has Hour 14 and gets greeting 2.
            if (System.DateTime.Now.Hour > 5 && System.DateTime.Now.Hour <= 9)
            {
                clip = ResourcesManager.GetAudio(Global.TaltanorAIFolder, Global.WelComeOpenSound + "1");
            }
            else if (System.DateTime.Now.Hour > 9 && System.DateTime.Now.Hour <= 14)
            {
                clip = ResourcesManager.GetAudio(Global.TaltanorAIFolder, Global.WelComeOpenSound + "2");
            }
            else if (System.DateTime.Now.Hour > 14 && System.DateTime.Now.Hour <= 18)
            {
                clip = ResourcesManager.GetAudio(Global.TaltanorAIFolder, Global.WelComeOpenSound + "3");
            }
            else
            {
                clip = ResourcesManager.GetAudio(Global.TaltanorAIFolder, Global.WelComeOpenSound + "4");
            }
        }
        else
        {
            // The integer Random.Range returns 0 to 99, so 71 to 99 choose variant 1, about 29
            // percent of loads.
            int t = Random.Range(0, 100);
            if (t > 70)
            {
                clip = ResourcesManager.GetAudio(Global.TaltanorAIFolder, Global.WelComeLoadSceneSound + "1");
            }
            else
            {
                clip = ResourcesManager.GetAudio(Global.TaltanorAIFolder, Global.WelComeLoadSceneSound + "0");
            }
        }
        // With the UI open the greeting is skipped, but isSayHello is still cleared below so taps
        // work again.
        if (!Global.isOpenUI)
        {
            AudioManager.Play(clip);
            // Only a non-null clip drives the hello pose, and it holds for the clip's length.
            if (clip != null)
            {
                anima.SetBool("isHello", true);
                yield return new WaitForSeconds(clip.length);
                anima.SetBool("isHello", false);
            }
        }

        isSayHello = false;
    }

    void Update()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI) return;
        // The idle branch runs only between groups. _time is shared with the Wait step timer, so
        // it is reset whenever a group starts, a Wait step starts or a group ends.
        if (!isBeginRandomAnima && _time < _timeWaitMax)
        {
            //待机时间计时器
            _time += Time.deltaTime;
            // While idle, the body turns toward quaternionFace, a half turn about the y axis, at
            // half the step rotation speed.
            transform.rotation = Quaternion.Lerp(transform.rotation, quaternionFace, rotationSpeed / 2 * Time.deltaTime);
            if (_time >= _timeWaitMax)
            {
                _time = 0;
                //取随机动画
                currentRandom = listRandoms[Random.Range(0, listRandoms.Count)];
                //获得测试的随机动画
                if (tempIndex != -1) currentRandom = listRandoms[tempIndex];
                currentIndex = 0;
                isBeginRandomAnima = true;
                isCanNext = true;
            }
        }
        else if (isBeginRandomAnima && !isRandomAnimaPlaying)
        {
            //检查是否可播放动画
            CheckRandomAnima();
        }
        else if (isRandomAnimaPlaying)
        {
            //检查是否可进行下一个动画
            if (!isCanNext) return;
            // Steps advance only while isCanNext is true; AIOn, AIOverBegin and the end of an
            // event group clear it.
            switch (currentAnimaEndType)
            {
                case AnimaEndType.Move:
                    // Both the agent's remaining path and the straight-line distance to
                    // targetPostion must be under stoppingDistance before the step ends.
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
                    // The rotation counts as done when the Euler angle vectors differ by less than
                    // 5.
                    if (Vector3.Distance(transform.rotation.eulerAngles, targetRotation.eulerAngles) < 5)
                    {
                        RandomListNext();
                    }
                    break;
                case AnimaEndType.Wait:
                    _time += Time.deltaTime;
                    // duration is compared with accumulated frame time in seconds. For example,
                    // 2.5 ends the step on the first frame past 2.5 seconds.
                    if (_time > currentRandom.listExtends[currentIndex].duration)
                    {
                        _time = 0;
                        RandomListNext();
                    }
                    break;
                // An Infinite step never advances here. It stays until something calls AnimaEnd,
                // such as a tap on a non-event group through TalkingManager.
                case AnimaEndType.Infinite:
                    break;
            }
        }
    }
    /// <summary>
    /// 动画动作结束后整理动画
    /// </summary>
	public void AnimaEnd()
    {
        
        // Clearing isBeginRandomAnima with _time at zero restarts the ten-second idle countdown in
        // Update.
        _time = 0;
        isCanNext = true;
        isCanClick = true;
        isBeginRandomAnima = false;
        isRandomAnimaPlaying = false;
        // These bools are cleared by name, so this must run before currentAnimaName is emptied
        // below.
        anima.SetBool(currentAnimaName, false);
        anima.SetBool(currentAnimaName + "ing", false);
        anima.SetBool(currentAnimaName + "Talk", false);
        anima.SetBool(currentAnimaName + "End", false);
        if (currentAnimalController != null)
        {
            currentAnimalController.SetBool(currentAnimaName, false);
            currentAnimalController.SetBool(currentAnimaName + "ing", false);
            currentAnimalController.SetBool(currentAnimaName + "Talk", false);
            currentAnimalController.SetBool(currentAnimaName + "End", false);
        }
        currentAnimalController = null;
        currentAnimaName = string.Empty;
        currentRandom = null;
        // Stopping the agent halts any unfinished Move step.
        agent.isStopped = true;
    }
    /// <summary>
    /// 检查动画动作
    /// </summary>
    private void CheckRandomAnima()
    {
        // Branches are checked in the order move, rotate, positive duration, then -1. A step
        // matching none keeps the previous currentAnimaEndType.
        if (currentRandom.listExtends[currentIndex].isMove)
        {
            targetPostion = currentRandom.listExtends[currentIndex].pos;
            // A target already within stoppingDistance skips the step at once, before its
            // animation bool is set.
            if (Vector3.Distance(transform.position, targetPostion) < agent.stoppingDistance)
            {
                RandomListNext();
                return;
            }
            currentAnimaEndType = AnimaEndType.Move;
            agent.isStopped = false;
            agent.SetDestination(targetPostion);
        }
        else if (currentRandom.listExtends[currentIndex].isRotation)
        {
            targetRotation = currentRandom.listExtends[currentIndex].quaternion;
            if (Vector3.Distance(transform.rotation.eulerAngles, targetRotation.eulerAngles) < 5)
            {
                RandomListNext();
                return;
            }
            currentAnimaEndType = AnimaEndType.Rotate;
        }
        else if (currentRandom.listExtends[currentIndex].duration > 0)
        {
            _time = 0;
            currentAnimaEndType = AnimaEndType.Wait;
        }
        else if (currentRandom.listExtends[currentIndex].duration == -1)
        {
            _time = 0;
            currentAnimaEndType = AnimaEndType.Infinite;
        }
        //需要播放AI动画
        if (currentRandom.listExtends[currentIndex].animaName.Length > 0)
        {
            currentAnimaName = currentRandom.listExtends[currentIndex].animaName;
            // An optional child of taltanorAI with the same name holds a second Animator driven
            // alongside the companion.
            Transform animaTransform = taltanorAI.Find(currentAnimaName);
            if (animaTransform != null)
            {
                currentAnimalController = animaTransform.GetComponentInChildren<Animator>();
                currentAnimalController.SetBool(currentAnimaName, true);
            }
            anima.SetBool(currentAnimaName, true);
        }
        // This flag stops Update from calling CheckRandomAnima again until RandomListNext clears
        // it.
        isRandomAnimaPlaying = true;
    }

    /// <summary>
    /// 随机动画组动画执行一个结束，进行下个动画
    /// </summary>
    private void RandomListNext()
    {
        // Example: with three steps, finishing index 2 gives 3 >= 3 and ends the group, while
        // finishing 0 or 1 moves to the next step.
        if (currentIndex + 1 >= currentRandom.listExtends.Count)
        {
            _time = 0;
            //整个随机动画组结束，整理动画
            if (currentRandom.isEvent)
            {
                // For an event group, currentRandom stays set and the flags below are cleared, so
                // Update stops advancing and taps are refused until AnimaEnd runs.
                anima.SetBool(currentAnimaName + "End", true);
                if (currentAnimalController != null) currentAnimalController.SetBool(currentAnimaName + "End", true);
                isCanNext = false;
                isCanClick = false;
                //事件动画暂停随机，等待点击事件说话
            }
            else
            {
                AnimaEnd();
            }
        }
        else
        {
            // Only the finished step's own bool is cleared here; the last step's bool is cleared
            // by AnimaEnd instead.
            if (currentRandom.listExtends[currentIndex].animaName.Length > 0)
            {
                anima.SetBool(currentRandom.listExtends[currentIndex].animaName, false);
            }
            isRandomAnimaPlaying = false;
            currentIndex++;
        }
    }

    private void OnMouseDown()
    {
        // Press and release check the same guards, so a release after a guard turns on mid-tap is
        // ignored.
        if (!isCanClick || isDragonEvent || isSayHello || Global.isOpenUI || Global.isOpenFuxiUI || Global.isOpenVerificationUI) return;
        clickPos = Input.mousePosition;
    }
    private void OnMouseUp()
    {
        if (!isCanClick || isDragonEvent || isSayHello || Global.isOpenUI || Global.isOpenFuxiUI || Global.isOpenVerificationUI) return;
        //检查鼠标起点
        if (Vector2.Distance(clickPos, Input.mousePosition) > Global.ClickOffset) return;

        // Wait and Rotate steps are cut short and their group ended, which leaves currentRandom
        // null so TalkingManager plays idle chatter. Move and Infinite steps keep their group and
        // speak with the step's Talk clip.
        if (currentRandom != null && (currentAnimaEndType == AnimaEndType.Wait || currentAnimaEndType == AnimaEndType.Rotate))
        {
            AnimaEnd();
        }
        // isSayHello blocks further taps and holds DragonEvent in its wait loop until
        // TalkingManager finishes.
        isSayHello = true;
        StartCoroutine(TalkingManager());
    }

    /// <summary>
    /// 根据点击进行对话动画
    /// </summary>
    /// <returns></returns>
	IEnumerator TalkingManager()
    {
        AudioClip clip = null;
        if (currentRandom != null)
        {
            // Looks up a "Talk" clip named after the current step; a missing clip gives no wait.
            clip = ResourcesManager.GetAudio(Global.TaltanorAIFolder, currentRandom.listExtends[currentIndex].animaName + "Talk");
            AudioManager.PlayConflict(clip, false);

            isCanClick = false;
            // An event group raises its Talk bool, then its End bool, and leaves isCanClick false.
            // A normal group drops its step animation, shows isTalk for the clip and then ends the
            // group.
            if (currentRandom.isEvent)
            {
                anima.SetBool(currentAnimaName + "Talk", true);
                if (currentAnimalController != null) currentAnimalController.SetBool(currentAnimaName + "Talk", true);
                yield return new WaitForSeconds(clip != null ? clip.length : 0f);
                anima.SetBool(currentAnimaName + "End", true);
                if (currentAnimalController != null) currentAnimalController.SetBool(currentAnimaName + "End", true);
            }

            else
            {
                anima.SetBool(currentAnimaName, false);
                //普通动画直接播放说话动画
                anima.SetBool("isTalk", true);
                yield return new WaitForSeconds(clip != null ? clip.length : 0f);
                anima.SetBool("isTalk", false);
                AnimaEnd();
            }
        }
        else
        {
            _time = 0;
            //播放待机对话
            if (Global.NowPower != 100) clip = listRandomPower[Random.Range(0, listRandomPower.Count)];
            else clip = listRandom[Random.Range(0, listRandom.Count)];
            AudioManager.PlayConflict(clip, false);

            anima.SetBool("isTalk", true);
            yield return new WaitForSeconds(clip.length);
            anima.SetBool("isTalk", false);
        }
        isSayHello = false;
    }
    /// <summary>
    /// 龙语播放的特殊动画
    /// </summary>
    /// <param name="clip"></param>
    public IEnumerator DragonEvent(AudioClip clip)
    {

        // Callers run this with StartCoroutine. isDragonEvent blocks taps from the start, even
        // while still waiting.
        isDragonEvent = true;
        bool isCanEventTalk = false;
        while (!isCanEventTalk)
        {
            // Polls once per frame until steps may advance, no greeting or tap speech is running,
            // and neither the main nor the Fuxi UI is open.
            if (!isCanNext || isSayHello || Global.isOpenUI || Global.isOpenFuxiUI)
            {
                yield return new WaitForEndOfFrame();
                continue;
            }
            isCanEventTalk = true;
        }
        // After the wait, the given clip follows the same three cases as TalkingManager. It must
        // not be null, since its length sets each wait.
        if (currentRandom == null)
        {
            _time = 0;
            //播放待机对话
            AudioManager.PlayConflict(clip, false);
            anima.SetBool("isTalk", true);
            yield return new WaitForSeconds(clip.length);
            anima.SetBool("isTalk", false);
        }
        else
        {
            AudioManager.PlayConflict(clip, false);
            if (currentRandom.isEvent)
            {
                anima.SetBool(currentAnimaName + "Talk", true);
                if (currentAnimalController != null) currentAnimalController.SetBool(currentAnimaName + "Talk", true);
                yield return new WaitForSeconds(clip.length);
                anima.SetBool(currentAnimaName + "End", true);
                if (currentAnimalController != null) currentAnimalController.SetBool(currentAnimaName + "End", true);
            }

            else//普通动画直接播放说话动画
            {
                anima.SetBool(currentAnimaName, false);
                //普通动画直接播放说话动画
                anima.SetBool("isTalk", true);
                yield return new WaitForSeconds(clip.length);
                anima.SetBool("isTalk", false);
                AnimaEnd();
            }
        }
        isDragonEvent = false;
    }
}
