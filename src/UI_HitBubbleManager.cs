/*
 * Runs one round of a bubble game: each cannon shot launches three bubbles, the player can pop
 * bubbles by spending mifeng tokens, and a dragon picks a remaining bubble at random, runs under
 * it and jumps to it, scoring on a good bubble and losing a heart on a bad one. The dragon's
 * behaviour is a chain of boolean phase flags advanced in Update, with one shared timer, _time,
 * that is reset or preset at each hand-off. Bubbles call back into BeginThink, BubbleManager,
 * Effect, Eat and Hurt. listBubbles holds the bubbles the dragon may still target, and Next
 * refills it once it is empty. Four points start the win sequence; zero hearts open the lose
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_HitBubbleManager : UI_ToysGameUI
{
    public AudioClip clipStart;
    public AudioClip clipAtk;
    public AudioClip clipDragonJump;
    public AudioClip clipHitIce;
    public AudioClip clipHitStar;
    public AudioClip clipWin;
    public UI_BeeController ui_Bee;
    public Image[] imageMifeng;
    public UI_ToysCannon ui_Cannon;
    public UI_ToysBubble[] ui_Bubble;
    public Animator animaDragon;
    public GameObject objEffect;
    public GameObject objIce;

    public Image[] imageArrHearts;
    public Sprite spriteHeartBorder;
    Sprite spriteHeartDefault;

    /// <summary>
    /// Bubbles read this in Init and show spriteJiangbei when it is 3, since that bubble would give
    /// the fourth point. The round is won when it equals 4 after a landing.
    /// </summary>
    public int winPoint;
    /// <summary>
    /// Init sets this to 3. Each hit lowers it and then uses it as the index of the heart image to
    /// empty, so it doubles as a pointer to the last full heart. It is passed to GetItem on a win.
    /// </summary>
    int heart;

    /// <summary>
    /// Seconds of thinking before a target is chosen. After a landing or a lost target, BeginThink
    /// starts _time at half this value, so the wait drops to 1 s.
    /// </summary>
    float _timeThinkWait = 2;
    float _timeJumpWait = 0.5f;
    float _timeWaitJumpDownMax = 0.5f;
    float _timeWaitJumpEndMax = 0.5f;

    [HideInInspector]
    public int mifengIndex;

    /// <summary>
    /// Components of 0.7 (about √½) give roughly ±90° turns about Y for running right or left.
    /// faceRotation is a 180° turn about Y, used while standing, jumping and winning.
    /// </summary>
    Quaternion rightRotation = new Quaternion(0, 0.7f, 0, 0.7f);
    Quaternion leftRotation = new Quaternion(0, -0.7f, 0, 0.7f);
    Quaternion faceRotation = new Quaternion(0, 1, 0, 0);

    float moveSpeed = 3;
    float jumpSpeed = 6;
    float rotationSpeed = 10;

    /// <summary>
    /// Bubbles still open to the dragon. Entries are removed by name when a bubble is clicked or
    /// reached.
    /// </summary>
    List<UI_ToysBubble> listBubbles;

    /// <summary>
    /// Starts true, so Update idles until Init runs. It is set again when the round is won or lost.
    /// </summary>
    bool isDone = true;

    bool isThink;
    float _time;


    /// <summary>
    /// The dragon's current target. It is set to null when the player pops it (Effect) or after it
    /// is eaten or hit, and Update checks for null to abort a run or jump.
    /// </summary>
    UI_ToysBubble currentToysBubble;
    Vector3 beginPos;
    Vector3 targetPos;
    Vector3 targetBackPos;

    /// <summary>
    /// Phases run in this order: run, jump wait, jump up, then either eat wait or hurt wait, then
    /// wait before the drop, drop, and landing. All of them share _time.
    /// </summary>
    bool isRunToTarget;
    bool isJumpWait;
    bool isJumpBegin;
    bool isWaitJumpDown;
    bool isJumpDown;
    bool isWaitHurt;
    bool isWaitEat;
    bool isJumpEnd;

    bool isWaitWin;
    bool isWaitWinAnima;
    float _timeWaitAnima;
    bool isRight;

    void Awake()
    {
        listBubbles = new List<UI_ToysBubble>();
        // Keeps the inspector sprite of the first heart as the full-heart look that Init restores
        // on every heart.
        spriteHeartDefault = imageArrHearts[0].sprite;
    }

    void OnApplicationFocus()
    {
        // Focus changes during play re-init the controller. This is skipped once the win sequence
        // has begun, so the win panel can still show.
        if (!isDone && !isWaitWin && !isWaitWinAnima)
        {
            UI_ToysGameController.instance.Init(true);
        }
    }

    public override void Init()
    {
        // The round uses camera space with an orthographic camera. Both the win and the lose path
        // switch them back.
        UI_ToysGameController.instance.canvas.renderMode = RenderMode.ScreenSpaceCamera;
        UI_ToysGameController.instance.uiCamera.orthographic = true;
        beginPos = animaDragon.transform.localPosition;
        for (int i = 0; i < imageArrHearts.Length; i++)
        {
            imageArrHearts[i].sprite = spriteHeartDefault;
        }

        isDone = false;

        UI_ToysGameController.instance.Init(false);
        heart = 3;
        winPoint = 0;
        objIce.SetActive(false);
        // Next comes after the heart and point reset and rearms the cannon, tokens and bubbles.
        Next();

        isWaitWin = false;
        isWaitWinAnima = false;
        ui_Bee.gameObject.SetActive(false);
        objEffect.SetActive(false);
        animaDragon.transform.rotation = faceRotation;
        animaDragon.transform.localPosition = beginPos;
        AudioManager.Play(clipStart);
        gameObject.SetActive(true);
        UI_ToysHintController.instance.ChooseHint(HintType.Click, ui_Cannon.transform.localPosition, true);
    }



    //发射炸弹
    public void Atk(Vector3 vecCannon)
    {
        AudioManager.Play(clipAtk);
        Vector2 posMouse;
        if (Input.touchCount > 1)
        {
            posMouse = UI_ToysGameController.instance.uiCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
        }
        else
        {
            posMouse = UI_ToysGameController.instance.uiCamera.ScreenToWorldPoint(Input.mousePosition);
        }
        posMouse = vecCannon;
        // Indices from GetRandomList(3) decide which ui_Bubble entry takes each target: straight
        // up, a quarter canvas width to the left, or to the right, all a quarter canvas height up.
        // Only the left bubble plays the arrival sound.
        List<int> random3 = Global.GetRandomList(3);
        ui_Bubble[random3[0]].Init(posMouse, new Vector2(0, Global.canvasSize.y * 0.25f), this, false);
        ui_Bubble[random3[1]].Init(posMouse, new Vector2(-Global.canvasSize.x / 4, Global.canvasSize.y * 0.25f), this, true);
        ui_Bubble[random3[2]].Init(posMouse, new Vector2(Global.canvasSize.x / 4, Global.canvasSize.y * 0.25f), this, false);
    }

    //气泡管理，传值用于移除气泡
    public void BubbleManager(UI_ToysBubble ui_ToysBubble)
    {
        // The match is by name, and the loop stops after the first hit. A second call for the same
        // bubble finds nothing and changes nothing.
        for (int i = 0; i < listBubbles.Count; i++)
        {
            if (listBubbles[i].name == ui_ToysBubble.name)
            {
                listBubbles.Remove(ui_ToysBubble);
                break;
            }
        }
    }

    //受伤
    public void Hurt()
    {
        // Example: with heart at 3 the first hit empties imageArrHearts[2], and the third hit
        // empties [0]. The -1 check keeps the index in range if a hit lands after 0.
        heart--;
        // Update finishes the hit 0.2 s later.
        isWaitHurt = true;
        AudioManager.Play(clipHitIce);
        if (heart == -1)
        {
            return;
        }
        imageArrHearts[heart].sprite = spriteHeartBorder;
    }

    //吃气泡
    public void Eat()
    {
        // The point counts at once, while the eat effect plays 0.2 s later in Update.
        winPoint++;
        isWaitEat = true;
        AudioManager.Play(clipHitStar);
    }


    //动画管理
    public void Effect(Vector3 vec, GameObject objBubble)
    {
        // With no tokens left, a click has no effect at all.
        if (mifengIndex == 0)
        {
            return;
        }



        // If the player popped the dragon's own target, clearing it makes the run or jump end
        // without eating.
        if (currentToysBubble != null && currentToysBubble.name == objBubble.name)
        {
            currentToysBubble = null;
        }
        // Tokens are used from the end. With 3 tokens, the first pop hides imageMifeng[2].
        mifengIndex--;
        imageMifeng[mifengIndex].gameObject.SetActive(false);
        objEffect.transform.localPosition = vec;
        ui_Bee.transform.localPosition = vec;
        ui_Bee.Init(objBubble, objEffect);
    }
    //开始思考
    public void BeginThink(float timeWait = 0)
    {
        // Every arriving bubble calls this, so only the first call starts thinking. timeWait
        // becomes the starting value of _time, so a larger value means a shorter wait.
        if (!isThink)
        {
            isThink = true;
            animaDragon.SetBool("isThink", true);
            _time = timeWait;
        }
    }
    //准备炸弹
    void Next()
    {
        ui_Cannon.Init(this);
        for (int i = 0; i < imageMifeng.Length; i++)
        {
            imageMifeng[i].gameObject.SetActive(true);
        }
        // Refills every token and returns all bubbles to the target list while they are hidden
        // until the next shot.
        mifengIndex = imageMifeng.Length;
        listBubbles.Clear();
        for (int i = 0; i < ui_Bubble.Length; i++)
        {
            ui_Bubble[i].gameObject.SetActive(false);
            listBubbles.Add(ui_Bubble[i]);
        }
        isThink = false;
        isRunToTarget = false;
        isWaitHurt = false;
        isWaitEat = false;
        isJumpBegin = false;
    }
    void Update()
    {
        //判定游戏是否开始
        if (UI_ToysGameController.instance.isBegin)
        {
            return;
        }

        //判定游戏结束
        if (isDone)
        {
            return;
        }
        //胜利动画结束
        if (isWaitWinAnima)
        {
            _timeWaitAnima += Time.deltaTime;
            // A Lerp factor of 1 snaps the dragon straight to faceRotation. After 2.8 s the win
            // panel opens with the item for the remaining hearts.
            animaDragon.transform.rotation = Quaternion.Lerp(animaDragon.transform.rotation, faceRotation, 1f);
            if (_timeWaitAnima > 2.8f)
            {
                animaDragon.SetBool("isWin", false);
                UI_ToysGameWin.instance.Init(UI_ToysGameController.instance.GetItem(heart), gameObject);
                isDone = true;
                UI_ToysGameController.instance.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
                UI_ToysGameController.instance.uiCamera.orthographic = false;
            }
            return;
        }
        //等待胜利动画
        if (isWaitWin)
        {
            // The step is 6 units per frame, not scaled by time. Vector2.Distance ignores z when
            // checking arrival.
            animaDragon.transform.localPosition = Vector3.MoveTowards(animaDragon.transform.localPosition, beginPos, moveSpeed * 2);
            if (Vector2.Distance(animaDragon.transform.localPosition, beginPos) < 0.1f)
            {
                isWaitWinAnima = true;
                _timeWaitAnima = 0;
                animaDragon.SetBool("isRun", false);
                animaDragon.SetBool("isWin", true);
                AudioManager.Play(clipWin);
            }
            return;
        }

        //思考时间
        if (isThink)
        {
            _time += Time.deltaTime;
            if (_time > _timeThinkWait)
            {
                // _time is zeroed here and is not advanced during the run, so the jump wait later
                // counts from 0.
                _time = 0;
                FindTarget();
            }
        }

        //寻找气泡
        if (isRunToTarget)
        {

            if (isRight)
            {
                animaDragon.transform.rotation = Quaternion.Lerp(animaDragon.transform.rotation, rightRotation, rotationSpeed * Time.deltaTime);
            }
            else
            {
                animaDragon.transform.rotation = Quaternion.Lerp(animaDragon.transform.rotation, leftRotation, rotationSpeed * Time.deltaTime);
            }
            // The dragon moves in world space toward the point under the bubble, at its own height
            // and depth.
            animaDragon.transform.position = Vector3.MoveTowards(animaDragon.transform.position, targetPos, moveSpeed * Time.deltaTime);
            if (Vector3.Distance(animaDragon.transform.position, targetPos) < 0.1f)
            {
                animaDragon.SetBool("isRun", false);
                //判定当前气泡是否存在
                if (currentToysBubble == null)
                {
                    isRunToTarget = false;
                    BeginThink(_timeThinkWait / 2);
                }
                else
                {
                    animaDragon.SetBool("isJumpBegin", true);
                    // The jump goes straight up to 2 units below the bubble's world y.
                    // targetBackPos keeps the ground spot for the drop.
                    targetPos = new Vector3(animaDragon.transform.position.x, currentToysBubble.transform.position.y - 2, animaDragon.transform.position.z);
                    targetBackPos = animaDragon.transform.position;
                    isJumpWait = true;
                    isRunToTarget = false;
                }
            }
        }
        //开始跳跃等待
        if (isJumpWait)
        {
            // The dragon turns back to faceRotation while waiting 0.5 s before it leaves the
            // ground.
            animaDragon.transform.rotation = Quaternion.Lerp(animaDragon.transform.rotation, faceRotation, rotationSpeed * Time.deltaTime);
            _time += Time.deltaTime;
            if (_time > _timeJumpWait)
            {
                AudioManager.Play(clipDragonJump);
                isJumpWait = false;
                isJumpBegin = true;
            }
        }
        //开始跳跃
        if (isJumpBegin)
        {

            animaDragon.transform.position = Vector3.MoveTowards(animaDragon.transform.position, targetPos, jumpSpeed * Time.deltaTime);
            // Arrival counts within 1 unit. If the bubble is gone, _time is preset to 0.4 so the
            // drop starts after 0.1 s. Otherwise Check(true) calls Eat or Hurt, which sets one of
            // the wait flags below.
            if (Vector3.Distance(animaDragon.transform.position, targetPos) < 1f)
            {
                animaDragon.SetBool("isBreak", true);
                isJumpBegin = false;
                _time = 0;
                if (currentToysBubble == null)
                {
                    isWaitJumpDown = true;
                    _time = _timeWaitJumpDownMax - 0.1f;
                }
                else
                {
                    currentToysBubble.Check(true);
                }
            }
        }
        //吃泡泡
        if (isWaitEat)
        {
            _time += Time.deltaTime;
            if (_time > 0.2f)
            {
                objEffect.transform.localPosition = new Vector3(currentToysBubble.transform.localPosition.x, currentToysBubble.transform.localPosition.y, -50);
                objEffect.SetActive(false);
                // Turning the effect off and on restarts it at the bubble's spot.
                objEffect.SetActive(true);
                currentToysBubble.gameObject.SetActive(false);
                currentToysBubble = null;
                animaDragon.SetBool("isEat", true);
                isWaitJumpDown = true;
                isWaitEat = false;
                _time = 0;
            }
        }
        //受伤等待
        else if (isWaitHurt)
        {
            _time += Time.deltaTime;
            if (_time > 0.2f)
            {
                objEffect.transform.localPosition = new Vector3(currentToysBubble.transform.localPosition.x, currentToysBubble.transform.localPosition.y, -50);
                objEffect.SetActive(false);
                objEffect.SetActive(true);
                currentToysBubble.gameObject.SetActive(false);
                currentToysBubble = null;
                // Animator speed 0 freezes the dragon in ice. _time preset to the maximum starts
                // the drop on the next frame, and the speed check below then skips the jump-down
                // animation.
                animaDragon.speed = 0;
                objIce.SetActive(true);
                isWaitJumpDown = true;
                isWaitHurt = false;
                _time = _timeWaitJumpDownMax;
            }
        }
        //开始下落
        if (isWaitJumpDown)
        {
            _time += Time.deltaTime;
            if (_time > _timeWaitJumpDownMax)
            {
                isJumpDown = true;
                isWaitJumpDown = false;
                if (animaDragon.speed != 0)
                {
                    animaDragon.SetBool("isEat", false);
                    animaDragon.SetBool("isJumpDown", true);
                }
            }
        }
        //移动下放
        if (isJumpDown)
        {
            animaDragon.transform.position = Vector3.MoveTowards(animaDragon.transform.position, targetBackPos, jumpSpeed * Time.deltaTime);
            if (Vector3.Distance(animaDragon.transform.position, targetBackPos) < 0.1f)
            {
                animaDragon.SetBool("isJumpEnd", true);
                animaDragon.SetBool("isJumpBegin", false);
                animaDragon.SetBool("isBreak", false);
                animaDragon.SetBool("isJumpDown", false);
                isJumpDown = false;
                _time = 0;
                isJumpEnd = true;
            }
        }

        //结束下落动画
        if (isJumpEnd)
        {
            _time += Time.deltaTime;
            // After 0.5 s on the ground the animator runs again and the ice is removed before the
            // score checks.
            if (_time > _timeWaitJumpEndMax)
            {
                animaDragon.speed = 1;
                animaDragon.SetBool("isJumpEnd", false);
                objIce.SetActive(false);
                _time = 0;
                isJumpEnd = false;

                //记分情况
                //胜利结算
                if (winPoint == 4)
                {
                    //根据当前位置朝向出生点
                    if (beginPos.x > animaDragon.transform.localPosition.x)
                    {
                        animaDragon.transform.rotation = rightRotation;
                    }
                    else
                    {
                        animaDragon.transform.rotation = leftRotation;
                    }
                    animaDragon.SetBool("isRun", true);


                    isWaitWin = true;
                    return;
                }
                //生命为0失败
                if (heart == 0)
                {
                    isDone = true;
                    UI_ToysGameController.instance.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
                    UI_ToysGameController.instance.uiCamera.orthographic = false;
                    UI_ToysGameLose.instance.Init(gameObject);
                }
                //生成是否为空
                if (listBubbles.Count == 0)
                {
                    Next();
                }
                else
                {
                    BeginThink(_timeThinkWait / 2);
                }
            }
        }

    }
    void FindTarget()
    {
        // With no bubbles left, Next rearms the cannon instead of choosing a target.
        if (listBubbles.Count == 0)
        {
            Next();
            return;
        }
        // The integer Random.Range excludes its upper bound, so any listed bubble can be picked.
        currentToysBubble = listBubbles[Random.Range(0, listBubbles.Count)];
        targetPos = new Vector3(currentToysBubble.transform.position.x, animaDragon.transform.position.y, animaDragon.transform.position.z);
        // A bubble directly above counts as left.
        if (targetPos.x > animaDragon.transform.position.x)
        {
            isRight = true;
        }
        else
        {
            isRight = false;
        }
        animaDragon.SetBool("isThink", false);
        animaDragon.SetBool("isRun", true);
        isRunToTarget = true;
        isThink = false;
    }
}
