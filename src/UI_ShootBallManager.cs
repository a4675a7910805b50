/*
 * Runs a dart-shooting round in which a dragon and a ball move across the screen together. The
 * player holds the mouse or a touch to aim and charge the bow, and releasing it starts a coroutine
 * that flies the dart until it leaves the screen or HitCheck reports a hit. A ball hit raises the
 * point count and drops a star, or a trophy on the fourth point, which EatPoint gives to the
 * dragon when it walks past; a dragon hit costs one of three hearts. Init must run first, and
 * Update does nothing while the shared controller counts down. After the trophy is eaten the
 * dragon walks to the centre and plays its win animation, and the win screen gets one item per
 * heart left; losing every heart opens the lose screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 射飞镖小游戏--管理器
/// </summary>
public class UI_ShootBallManager : UI_ToysGameUI
{
    //音效--游戏开始
    public AudioClip clipStart;
    //音效--射出
    public AudioClip clipShoot;
    //音效--发射飞镖
    public AudioClip clipShootBegin;
    //音效--击中气球
    public AudioClip clipShootBall;
    //音效--射中龙
    public AudioClip clipShootDragon;
    //音效--小球弹跳
    public AudioClip clipBallJump;
    //音效--空射
    public AudioClip clipShootNothing;
    //音效--吃到星星
    public AudioClip clipEatStar;
    //音效--胜利
    public AudioClip clipWin;

    /// <summary>
    /// 弓的动画
    /// </summary>
    public Animator bowAnima;
    /// <summary>
    /// 龙动画
    /// </summary>
    public Animator dragonAnima;
    /// <summary>
    /// 气球
    /// </summary>
    public Transform transformBall;
    /// <summary>
    /// 飞镖
    /// </summary>
    public Transform transformArrow;
    /// <summary>
    /// 星星
    /// </summary>
    public GameObject objStar;
    /// <summary>
    /// 奖杯
    /// </summary>
    public GameObject objTrophy;
    /// <summary>
    /// 弓的箭
    /// </summary>
    public GameObject objBowArrow;
    /// <summary>
    /// 心的图标
    /// </summary>
    public Image[] imageArrHearts;
    /// <summary>
    /// 失去的心的图标
    /// </summary>
    public Sprite spriteHeartBorder;

    /// <summary>
    /// 默认的心的图标
    /// </summary>
    private Sprite spriteHeartDefault;
    /// <summary>
    /// 试玩结束
    /// </summary>
    private bool isDone = true;

    #region 运动移动变量
    /// <summary>
    /// 移动速度
    /// </summary>
    private float moveSpeed = 3f;
    /// <summary>
    /// 开始时移动速度
    /// </summary>
    private readonly float moveSpeedStart = 3f;
    #endregion

    /// <summary>
    /// 龙的几个朝向
    /// </summary>
    private readonly Quaternion rightRotation = new Quaternion(0f, 0.7f, 0f, 0.7f);
    /// <summary>
    /// 龙的几个朝向
    /// </summary>
    private readonly Quaternion leftRotation = new Quaternion(0f, -0.7f, 0f, 0.7f);
    /// <summary>
    /// 龙的几个朝向
    /// </summary>
    private readonly Quaternion faceRotation = new Quaternion(0f, 1f, 0f, 0f);
    /// <summary>
    /// 赢的点数
    /// </summary>
    private int winPoint;
    /// <summary>
    /// 心的个数
    /// </summary>
    private int heart;
    /// <summary>
    /// 默认弓的朝向
    /// </summary>
    private Quaternion defaultRotation;
    /// <summary>
    /// 左边位置
    /// </summary>
    private Vector3 leftPostion;
    /// <summary>
    /// 右边位置
    /// </summary>
    private Vector3 rightPostion;
    /// <summary>
    /// 是否向右移动
    /// </summary>
    private bool isRightMove;
    /// <summary>
    /// 是否开始发射飞镖
    /// </summary>
    private bool isBeginShoot;
    /// <summary>
    /// 鼠标位置
    /// </summary>
    private Vector3 mousePostion;
    /// <summary>
    /// 飞镖发射的速度的增加
    /// </summary>
    private float accelerationShootSpeed;
    /// <summary>
    /// 是否击中物体
    /// </summary>
    private bool isShootHit;
    /// <summary>
    /// 是否射中龙
    /// </summary>
    private bool isShootDragon;
    /// <summary>
    /// 是否射中气球
    /// </summary>
    private bool isShootBall;
    /// <summary>
    /// 对象的距离
    /// </summary>
    private float dis;
    /// <summary>
    /// 是否等待胜利动画
    /// </summary>
    private bool isWaitWin;
    /// <summary>
    /// 是否等待胜利动画到位
    /// </summary>
    private bool isWaitWinAnima;
    /// <summary>
    /// 位置
    /// </summary>
    private Vector3 winVec;
    /// <summary>
    /// Seconds spent in the win animation phase; Update ends the round once this passes 2.8.
    /// </summary>
    private float _timeWaitAnima;
    /// <summary>
    /// 当前需要被吃掉的对象
    /// </summary>
    private Transform currentReward;

    /// <summary>
    /// Caches values that Init reuses every round, so the serialized references must be assigned
    /// before this runs.
    /// </summary>
    private void Awake()
    {
        // The first heart's sprite at load is kept as the full-heart look that Init puts back on
        // every icon.
        spriteHeartDefault = imageArrHearts[0].sprite;

        defaultRotation = bowAnima.transform.rotation;
        // The dragon's path runs between 300 units inside each side of the canvas size, keeping
        // its starting y and z; for a canvasSize.x of 960 it runs from -660 to 660.
        leftPostion = new Vector3(-Global.canvasSize.x + 300, dragonAnima.transform.localPosition.y, dragonAnima.transform.localPosition.z);
        rightPostion = new Vector3(Global.canvasSize.x - 300, dragonAnima.transform.localPosition.y, dragonAnima.transform.localPosition.z);

        // The middle of the path, where the dragon walks before its win animation.
        winVec = new Vector3(0, dragonAnima.transform.localPosition.y, dragonAnima.transform.localPosition.z);
    }
    /// <summary>
    /// If focus changes during a live round outside both win phases, the countdown re-runs in
    /// resume mode, which blocks Update until it finishes.
    /// </summary>
    private void OnApplicationFocus()
    {
        if (!isDone && !isWaitWin && !isWaitWinAnima)
            UI_ToysGameController.instance.Init(true);
    }
    /// <summary>
    /// Starts or restarts a round by resetting every flag that Update, EatPoint and the coroutines
    /// read.
    /// </summary>
    public override void Init()
    {
        for (int i = 0; i < imageArrHearts.Length; i++)
        {
            imageArrHearts[i].sprite = spriteHeartDefault;
        }

        UI_ToysGameController.instance.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        UI_ToysGameController.instance.uiCamera.orthographic = true;

        isDone = false;
        // Starts the countdown with music; Update returns early until the controller clears
        // isBegin.
        UI_ToysGameController.instance.Init(false);
        dragonAnima.transform.localPosition = leftPostion;

        // The ball starts 400 units ahead of the dragon on its walking heading.
        transformBall.localPosition = leftPostion;
        transformBall.localPosition = transformBall.localPosition + Vector3.right * 400f;

        // Facing right makes the dragon's forward Translate in Update carry it toward
        // rightPostion.
        dragonAnima.transform.rotation = rightRotation;
        isRightMove = true;
        transformArrow.gameObject.SetActive(false);
        heart = 3;
        winPoint = 0;
        // Stops a dart flight or hit reaction coroutine left from an earlier round so it cannot
        // change this round's flags.
        StopAllCoroutines();
        moveSpeed = moveSpeedStart;
        isShootBall = false;
        isBeginShoot = false;
        isShootDragon = false;
        isShootHit = false;
        objBowArrow.SetActive(true);
        dragonAnima.SetBool("isShoot", false);
        bowAnima.transform.rotation = defaultRotation;
        objStar.SetActive(false);
        objTrophy.SetActive(false);
        isWaitWin = false;
        isWaitWinAnima = false;
        AudioManager.Play(clipStart);
        gameObject.SetActive(true);

        UI_ToysHintController.instance.ChooseHint(HintType.ShootBall, new Vector2(bowAnima.transform.localPosition.x, bowAnima.transform.localPosition.y), true);
    }
    /// <summary>
    /// Each frame it checks the countdown and end state, then runs the win phases if they are
    /// active; otherwise it moves the ball and dragon and handles aiming and firing.
    /// </summary>
    private void Update()
    {
        if (UI_ToysGameController.instance.isBegin)
            return;
        if (isDone)
            return;
        if (isWaitWinAnima)
        {
            _timeWaitAnima += Time.deltaTime;
            // With a factor of 1 the lerp returns faceRotation outright, so the dragon faces front
            // from the first frame of this phase.
            dragonAnima.transform.rotation = Quaternion.Lerp(dragonAnima.transform.rotation, faceRotation, 1f);
            // After 2.8 s the round ends: the canvas goes back to world space, and the win screen
            // gets one random food item per heart left, e.g. 2 items with 2 hearts.
            if (_timeWaitAnima > 2.8f)
            {
                isDone = true;
                dragonAnima.SetBool("isWin", false);
                UI_ToysGameController.instance.canvas.renderMode = RenderMode.WorldSpace;
                UI_ToysGameController.instance.uiCamera.orthographic = false;
                UI_ToysGameWin.instance.Init(UI_ToysGameController.instance.GetItem(heart), gameObject);
            }
            return;
        }
        else if (isWaitWin)
        {
            // moveSpeed serves here as a step per frame, not scaled by time; after the trophy
            // pickup it is at least 3 + 5 = 8 units a frame.
            dragonAnima.transform.localPosition = Vector3.MoveTowards(dragonAnima.transform.localPosition, winVec, moveSpeed);
            // Only x and y are compared; within 5 units the animation phase starts and this branch
            // is not reached again.
            if (Vector2.Distance(dragonAnima.transform.localPosition, winVec) < 5)
            {
                isWaitWinAnima = true;
                _timeWaitAnima = 0;
                dragonAnima.SetBool("isWin", true);
                AudioManager.Play(clipWin);
            }
            return;
        }

        // The ball keeps moving while isShootDragon holds the dragon still, so the ball pulls
        // ahead during a hit reaction.
        if (isRightMove)
        {
            transformBall.Translate(moveSpeed * Vector3.right * Time.deltaTime);
            if(!isShootDragon)
                dragonAnima.transform.Translate(moveSpeed * Vector3.forward * Time.deltaTime);
            EatPoint();
            // Past the right bound the dragon is snapped there and turned. The ball is placed 400
            // units ahead on the new heading and shown again even if it was shot, and any speed
            // gained from rewards drops back to the start value.
            if (dragonAnima.transform.localPosition.x > rightPostion.x)
            {
                isRightMove = false;
                dragonAnima.transform.localPosition = rightPostion;
                transformBall.localPosition = rightPostion;
                transformBall.localPosition = transformBall.localPosition + Vector3.left * 400f;
                transformBall.gameObject.SetActive(true);
                dragonAnima.transform.rotation = leftRotation;
                moveSpeed = moveSpeedStart;
            }
        }
        else
        {
            transformBall.Translate(moveSpeed * Vector3.left * Time.deltaTime);
            if (!isShootDragon)
                dragonAnima.transform.Translate(moveSpeed * Vector3.forward * Time.deltaTime);
            EatPoint();
            // This mirrors the right turn: the dragon snaps to the left bound, the ball goes 400
            // units to its right, the dragon faces right and the speed resets.
            if (dragonAnima.transform.localPosition.x < leftPostion.x)
            {
                isRightMove = true;
                dragonAnima.transform.localPosition = leftPostion;
                transformBall.localPosition = leftPostion;
                transformBall.localPosition = transformBall.localPosition + Vector3.right * 400f;
                transformBall.gameObject.SetActive(true);
                dragonAnima.transform.rotation = rightRotation;
                moveSpeed = moveSpeedStart;
            }
        }

        // While a dart is in flight, no new shot can be charged or aimed.
        if (isBeginShoot)
            return;
        // A press clears the charge and the hit flag and starts the bow's draw animation.
        if (Input.GetMouseButtonDown(0))
        {
            accelerationShootSpeed = 0f;
            isShootHit = false;
            AudioManager.PlayConflict(clipShootBegin, false);
            bowAnima.SetBool("isBeginShoot", true);
        }
        else if (Input.GetMouseButton(0))
        {
            // The charge grows by 3 per second and is capped at 6, so it is full after 2 s of
            // holding.
            accelerationShootSpeed = Mathf.Clamp(accelerationShootSpeed + Time.deltaTime * 3f, 0, shootMaxAcceleration);
            // A touch takes precedence over the mouse. The z is replaced by the bow's z, so the
            // aim direction has no depth and LookAt turns the bow within its plane.
            if (Input.touchCount > 0)
            {
                mousePostion = UI_ToysGameController.instance.uiCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
                mousePostion = new Vector3(mousePostion.x, mousePostion.y, bowAnima.transform.position.z);
            }
            else
            {
                mousePostion = UI_ToysGameController.instance.uiCamera.ScreenToWorldPoint(Input.mousePosition);
                mousePostion = new Vector3(mousePostion.x, mousePostion.y, bowAnima.transform.position.z);
            }
            bowAnima.transform.LookAt(mousePostion);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // On release the flight coroutine starts once, and isBeginShoot blocks input until it
            // finishes.
            isBeginShoot = true;
            isShootHit = false;
            StartCoroutine(BeginShoot());
        }
    }
    /// <summary>
    /// 吃到星星或奖杯--判断
    /// </summary>
    private void EatPoint()
    {
        // This runs only after HitCheck has dropped a reward, so currentReward is set whenever it
        // is read here.
        if (isShootBall)
        {
            // Only world x is compared, so the dragon picks up the reward within 1.5 units
            // sideways at any height.
            dis = Mathf.Abs(dragonAnima.transform.position.x - currentReward.position.x);
            if (dis < 1.5f)
            {
                currentReward.gameObject.SetActive(false);
                isShootBall = false;
                // The fourth point is the trophy: the dragon turns toward the centre (right if it
                // is on the left half), and isWaitWin makes Update walk it to winVec.
                if (winPoint == 4)
                {
                    if(dragonAnima.transform.localPosition.x < 0)
                        dragonAnima.transform.rotation = rightRotation;
                    else
                        dragonAnima.transform.rotation = leftRotation;
                    isWaitWin = true;
                }
                // Each pickup adds 5 to the shared speed of dragon and ball, e.g. from 3 to 8,
                // until the next turn resets it.
                moveSpeed = moveSpeed + 5;
                AudioManager.Play(clipEatStar);
            }
        }
    }
    #region 射飞镖
    /// <summary>
    /// 发射速度
    /// </summary>
    private readonly float shootSpeed = 5f;
    /// <summary>
    /// 增加的最大值
    /// </summary>
    private readonly float shootMaxAcceleration = 6f;
    /// <summary>
    /// 射飞镖
    /// </summary>
    /// <returns></returns>
    private IEnumerator BeginShoot()
    {
        // The delay shrinks as the charge grows: a charge of 0.3 waits 0.7 s, and any charge of 1
        // or more (about a third of a second of holding) fires at once.
        yield return new WaitForSeconds(Mathf.Clamp(1f - accelerationShootSpeed, 0f, 1f));
        AudioManager.PlayConflict(clipShoot, false);
        objBowArrow.SetActive(false);
        bowAnima.SetBool("isBeginShoot", false);
        // The dart starts at the bow and copies its aimed rotation, so moving forward in its own
        // space follows the aim.
        transformArrow.position = bowAnima.transform.position;
        transformArrow.rotation = bowAnima.transform.rotation;
        transformArrow.gameObject.SetActive(true);
        while (true)
        {
            // The dart's speed is 5 plus the charge, so it ranges from 5 to 11 units per second.
            transformArrow.Translate((shootSpeed + accelerationShootSpeed) * Vector3.forward * Time.deltaTime);
            // The loop ends when HitCheck sets isShootHit or the dart passes the left, right or
            // upper limit; no lower limit is tested.
            if (isShootHit)
            {
                break;
            }
            else if (transformArrow.localPosition.x > Global.canvasSize.x || transformArrow.localPosition.x < -Global.canvasSize.x || transformArrow.localPosition.y > Global.canvasSize.y)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        objBowArrow.SetActive(true);
        isBeginShoot = false;
        transformArrow.gameObject.SetActive(false);
        if (!isShootHit)
        {
            AudioManager.Play(clipShootNothing);
        }
    }
    /// <summary>
    /// 射中判断
    /// </summary>
    /// <param name="result">T:射中气球 F:射中龙</param>
    public void HitCheck(bool result)
    {
        // This is set before the range checks, so the dart stops even when the hit below is
        // ignored.
        isShootHit = true;
        if (result)
        {
            // A true result is a ball hit, counted only while the ball's local x lies between
            // -canvasSize.x/2 and canvasSize.x/2.
            if (transformBall.localPosition.x < -Global.canvasSize.x / 2f || transformBall.localPosition.x > Global.canvasSize.x / 2)
                return;

            // The ball stays hidden until the dragon's next turn; points 1 to 3 drop a star, and
            // the fourth drops the trophy where the ball was.
            transformBall.gameObject.SetActive(false);
            winPoint++;
            isShootBall = true;
            AudioManager.Play(clipShootBall);
            if (winPoint < 4)
            {
                objStar.SetActive(true);
                currentReward = objStar.transform;
            }
            else
            {
                objTrophy.SetActive(true);
                currentReward = objTrophy.transform;
            }
            currentReward.position = transformBall.position;
            return;
        }

        // A false result is a dragon hit, counted under the same x range and only while hearts
        // remain and the round is live.
        if (dragonAnima.transform.localPosition.x < -Global.canvasSize.x / 2f || dragonAnima.transform.localPosition.x > Global.canvasSize.x / 2)
            return;
        if (heart <= 0 || isDone)
            return;
        AudioManager.Play(clipShootDragon);
        // Hearts are lost from the last icon backward: 3 becomes 2, and icon 2 gets the border
        // sprite.
        heart--;
        imageArrHearts[heart].sprite = spriteHeartBorder;
        // This freezes the dragon in Update and plays its hit animation until WaitShootEnd
        // releases it.
        isShootDragon = true;
        dragonAnima.SetBool("isShoot", true);
        StartCoroutine(WaitShootEnd());
    }
    /// <summary>
    /// 等待动画
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitShootEnd()
    {
        // After 1 s the dragon walks again; if that was the last heart and the round is still
        // live, the lose screen opens and isDone stops Update.
        yield return new WaitForSeconds(1f);
        dragonAnima.SetBool("isShoot", false);
        isShootDragon = false;
        if (heart == 0 && !isDone)
        {
            UI_ToysGameController.instance.canvas.renderMode = RenderMode.WorldSpace;
            UI_ToysGameController.instance.uiCamera.orthographic = false;
            UI_ToysGameLose.instance.Init(gameObject);
            isDone = true;
        }

    }
    #endregion
}
