/*
 * Base behaviour for a rescuable animal whose AnimalState is 0, 1, 2 or 3, as the block comment
 * lists; subclasses set the look in Init, HurtObjChange and StateChange. Hurt moves an animal to
 * state 1 and shows the item bullet. ChangeStatus moves it to 2, where it hands out a diamond item
 * and joins TreasureManager.listFollowTargets, or hides it for any other value. Update, skipped
 * while a UI is open, floats the aixin marker, checks visibility of hurt animals and drives the
 * NavMeshAgent. In state 0 the animal wanders and rests; in state 2 or a safe area it follows,
 * keeping the Animator booleans isRun, isGive, isHurt and isClick in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;


/*
没有动物的情况下隐藏本页刻画 2
0未解锁，1未治疗，2已治疗 3移除
*/

public abstract class AnimalController : MonoBehaviour
{
    public Vector3 sizeVec;
    public Transform aixin;
    Vector3 topPos;
    Vector2 clickPos;


    protected NavMeshAgent agent;
    protected Animator anima;
    protected Transform target;

    bool isGiving = false;
    bool isHundunTarget = false;


    public UI_ItemBullet ui_ItemBullet;
    public SzUserAnimal animal;

    /// <summary>
    /// _saveTime counts up to _saveTimeMax (5 s) and gates the chance of becoming the Hundun target
    /// in state 0; setting it to -8 postpones the next try by 13 s.
    /// </summary>
    float _saveTime = 0;
    float _saveTimeMax = 5f;
    public float _time = 0;
    public float _timeMax = 0.1f;
    public float _timeMaxNormal=1;
    /// <summary>
    /// _idelTime rests the agent once above _idelTimeMax (3 s) and resets above _idelDelay (5 s),
    /// giving about 3 s of wandering, then 2 s of rest.
    /// </summary>
    public float _idelTime = 0;
    public float _idelTimeMax = 3;
    public float _idelDelay = 5;
    public int needItemID = 29;

    /// <summary>
    /// Visibility is checked at most every 0.2 s rather than every frame.
    /// </summary>
    float _timeCheckView = 0;
    float _timeCheckViewMax = 0.2f;

    protected abstract void StateChange();

    // Use this for initialization
    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        anima = GetComponent<Animator>();
        aixin.gameObject.SetActive(false);
    }

    private void Start()
    {
        if (TreasureManager.instance.IsSafe)
        {
            // listFollowTargets must hold at least one entry, or index Count - 1 is -1 and the
            // List indexer throws. The animal follows the current last entry and then appends
            // itself, so followers form a chain.
            target = TreasureManager.instance.listFollowTargets[TreasureManager.instance.listFollowTargets.Count - 1];
            TreasureManager.instance.listFollowTargets.Add(this.transform);
        }
    }

    /// <summary>
    /// 初始化根据传进来的 healthytype 设置模型残缺程度，本页刻画是否解锁，是否启用 navmesh ，动画种类， 设置跟随对象
    /// </summary>
    public abstract void Init(SzUserAnimal animal, bool isNew);

    /// <summary>
    /// Removes the animal from dicViewObjs, stores and saves the new state through DataUserAnimal,
    /// then hides the item bullet; any value other than 2 hides the whole object.
    /// </summary>
    public void ChangeStatus(int healthytype)
    {
        TreasureManager.instance.dicViewObjs.Remove(name);

        animal.AnimalState = healthytype;
        DataUserAnimal.UpdateUserAnimal(animal.AnimalState, animal.Id);


        ui_ItemBullet.gameObject.SetActive(false);

        if (animal.AnimalState == 2)
        {
            StateChange();


            // isGiving freezes Update's AI until EndGive is called; isHundunTarget is cleared so a
            // healed animal moves again.
            isGiving = true;
            isHundunTarget = false;
            anima.SetBool("isHurt", false);
            anima.SetBool("isGive", true);

            // A stopping distance of 3 keeps the follower that far behind its target.
            agent.stoppingDistance = 3;
            StartCoroutine(WaitItem());

            transform.LookAt(PlayerXLController.instance.transform);


            target = TreasureManager.instance.listFollowTargets[TreasureManager.instance.listFollowTargets.Count - 1];
            TreasureManager.instance.listFollowTargets.Add(this.transform);
        }
        else
        {
            //banish
            this.gameObject.SetActive(false);

            //隐身
        }
    }

    protected abstract void HurtObjChange();

    /// <summary>
    /// Waits until no UI is open, then spawns a diamond item three units above the animal and hands
    /// it this animal and the bag transform as its destination.
    /// </summary>
    IEnumerator WaitItem()
    {
        while (Global.isOpenUI)
        {
            yield return new WaitForEndOfFrame();
        }

        int itemid = (int)PropsType.DIAMOND;
        string prefabPath = GlobalResourcesPath.GetCommonPrefabPath("Item");
        // The prefab name is the numeric item id followed by Item.
        GameObject itemObj = GameObject.Instantiate(ResourcesManager.LoadObject(prefabPath, itemid + "Item"), null);
        itemObj.transform.position = transform.position + Vector3.up * 3;
        itemObj.GetComponent<RewardItemController>().InitNormal(this, PlayerLDController.instance.bagTrans, itemid);
    }

    public void StopHappy()
    {
        anima.SetBool("isGive", false);

        AudioManager.PlayBGM(string.Empty, string.Empty, false, true);

        TreasureManager.instance.PlayAudio();
    }

    public void EndGive()
    {
        anima.SetBool("isGive", false);
        isGiving = false;
    }
    // Update is called once per frame
    void Update()
    {
        // The aixin marker still moves when animal is null; every step after the null check needs
        // animal.
        if (Global.isOpenUI)
            return;

        AixinController();



        if (animal == null)
            return;

        if (isGiving)
            return;

        // While isClick is true the click animation holds the animal; ClickOver clears it after
        // clickWaitTime seconds.
        if (anima.GetBool("isClick"))
            return;

        _timeCheckView += Time.deltaTime;
        if (_timeCheckView > _timeCheckViewMax)
        {
            _timeCheckView = 0;
            ViewCheck();
        }
        // Once chosen as the Hundun target, the animal keeps its visibility checks but no longer
        // runs its own AI.
        if (isHundunTarget)
            return;

        if (_saveTime < _saveTimeMax)
        {
            _saveTime += Time.deltaTime;
        }

        if (!agent.enabled)
            return;
        AIManager();
        AnimaManager();
    }



    /// <summary>
    /// Only hurt animals in state 1 are reported to TreasureManager.IsInView.
    /// </summary>
    void ViewCheck()
    {
        if (animal.AnimalState == 1)
            TreasureManager.instance.IsInView(this.gameObject, TreasureModelType.Animal);
    }

    /// <summary>
    /// Lerp moves aixin 5 times deltaTime of the remaining way toward topPos, three units above its
    /// start, and hides it within 0.1 below. At 60 fps that is about 8 percent per frame, so it
    /// hides after roughly 40 frames.
    /// </summary>
    void AixinController()
    {
        if (aixin.gameObject.activeSelf)
        {
            aixin.transform.position = Vector3.Lerp(aixin.position, topPos, Time.deltaTime * 5);
            aixin.transform.LookAt(Camera.main.transform);
            if (aixin.position.y > topPos.y - 0.1f)
                aixin.gameObject.SetActive(false);
        }
    }

    void AIManager()
    {
        // Followers re-path to target each frame and stop within stoppingDistance; pathPending is
        // checked so a stale remainingDistance is not used.
        if (animal.AnimalState == 2 || TreasureManager.instance.IsSafe)
        {
            agent.isStopped = false;
            agent.SetDestination(target.position);
            if (!agent.pathPending && agent.remainingDistance <= agent.stoppingDistance)
            {
                agent.isStopped = true;
            }
        }
        else if (animal.AnimalState == 0)
        {
            // Becoming the Hundun target needs review begun, the 5 s timer full, Hundun not down
            // and the player within 12 units.
            if (TreasureManager.instance.IsBeginReview && _saveTime > _saveTimeMax && !HundunController.instance.isDown
                && Vector3.Distance(transform.position, PlayerLDController.instance.transform.position) < 12)
            {
                // Integer Range(0, 10) returns 0 to 9, so 8 or 9 is a 20 percent chance; a miss
                // sets _saveTime to -8, waiting 13 s before the next roll.
                int i = UnityEngine.Random.Range(0, 10);
                //概率
                if (i == 8 || i == 9)
                {
                    isHundunTarget = true;
                    agent.isStopped = true;

                    HundunController.instance.Init(this);
                }
                else
                {
                    _saveTime = -8;
                }
                return;
            }

            _time += Time.deltaTime;
            _idelTime += Time.deltaTime;

            if (_idelTime > _idelTimeMax)
            {
                Rest();
                if (_idelTime > _idelDelay)
                    _idelTime = 0;
                return;
            }

            if (_time > _timeMaxNormal)
            {
                _time = 0;
                agent.isStopped = false;
                // Integer Range(-10, 10) gives -10 to 9, so the wander point lies up to 10 units
                // off on x and z at the same height.
                agent.SetDestination(new Vector3(transform.position.x + UnityEngine.Random.Range(-10, 10), transform.position.y, transform.position.z + UnityEngine.Random.Range(-10, 10)));
            }
        }
    }

    /// <summary>
    /// Sets state 1 and saves it, starts the hurt animation, lets the subclass show its hurt look
    /// and shows the item bullet asking for needItemID.
    /// </summary>
    public void Hurt()
    {
        if (TreasureManager.instance.dicViewObjs.ContainsKey(name))
        {
            TreasureManager.instance.dicViewObjs.Remove(name);
        }

        animal.AnimalState = 1;
        DataUserAnimal.UpdateUserAnimal(animal.AnimalState, animal.Id);

        anima.SetBool("isHurt", true);

        HurtObjChange();

        ui_ItemBullet.Init(needItemID,null,this);


        ui_ItemBullet.gameObject.SetActive(true);
    }

    /// <summary>
    /// In state 1 the hurt animation is left alone; otherwise isRun follows whether the agent is
    /// stopped, and moving also clears isGive.
    /// </summary>
    void AnimaManager()
    {
        //受伤 ，执行受伤动画，结束检测解除工具（把药箱弹出来）
        if (animal.AnimalState == 1)
            return;

        //普通、已治疗
        if (agent.isStopped)
        {
            anima.SetBool("isRun", false);
        }
        else
        {
            anima.SetBool("isGive", false);
            anima.SetBool("isRun", true);
        }
    }


    private void OnMouseDown()
    {
        if (Global.isOpenUI)
            return;

        // The press position lets OnMouseUp tell a tap from a drag by comparing the distance with
        // Global.ClickOffset.
        clickPos = Input.mousePosition;
    }
    private void OnMouseUp()
    {
        if (Global.isOpenUI)
            return;

        if (Vector2.Distance(clickPos, Input.mousePosition) < Global.ClickOffset)
        {
            if (TreasureManager.instance.IsInView(transform))
            {
                if (animal.AnimalState == 1)
                {
                    AudioManager.PlayConflict(Global.GlobalFolder, Global.AnimaJiHurtSound, false);
                }
                else if (PlayerXLController.instance.dragonType == 0 && animal.AnimalState == 2)//如果是小龙龙出来了才不处理
                {
                    // Integer Range(1, 5) picks a sound suffix from 1 to 4.
                    string s = Global.YaoBaiSound + string.Empty + UnityEngine.Random.Range(1, 5);
                    AudioManager.PlayConflict(Global.GlobalFolder, s, false);
                    anima.SetBool("isGive", true);

                    PlayerXLController.instance.transform.LookAt(this.transform);
                    PlayerXLController.instance.SetAnimal(this);

                    PlayerLDController.instance.LookAtTarget(new Vector3(transform.position.x, PlayerLDController.instance.transform.position.y, transform.position.z));

                    transform.LookAt(PlayerXLController.instance.transform);

                    // A marker that is already rising is not restarted, though the greeting still
                    // plays.
                    if (aixin.gameObject.activeSelf)
                        return;

                    aixin.transform.position = transform.position;

                    topPos = new Vector3(aixin.position.x, aixin.position.y + 3, aixin.position.z);
                    aixin.gameObject.SetActive(true);
                }
                //点击
                else if (animal.AnimalState == 0 && !anima.GetBool("isClick"))
                {
                    // A tapped animal in state 0 stops and plays its click animation and sound,
                    // and its Hundun timer is pushed back 13 s.
                    _saveTime = -8;

                    agent.isStopped = true;
                    anima.SetBool("isRun", false);
                    anima.SetBool("isClick", true);
                    StartCoroutine(ClickOver());
                    string folderPath = GlobalResourcesPath.GetTreasureAudioPath("Animal");
                    AudioManager.Play(folderPath, animal.AnimalType + "Click");
                }
            }
        }
    }
    public float clickWaitTime = 2;

    IEnumerator ClickOver()
    {
        yield return new WaitForSeconds(clickWaitTime);
        anima.SetBool("isClick", false);
    }

    void Rest()
    {
        agent.isStopped = true;
    }
}
