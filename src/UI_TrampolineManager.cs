/*
 * Runs the trampoline round: the dragon jumps toward an apex, drifts in the air, then drops to a
 * point size units further on, and must land near the trampoline the player drags. Update steps
 * through flag-driven phases: start, wait, rise, two sky drifts, drop and sinking. The handlers
 * reached through UI_TrampolineDragon (JumpInSky, JumpDownBegin, JumpEnd, JumpFailEnd, Hurt) make
 * the sky and finish transitions. Four good landings start the win animation and reward one item
 * per heart left; at zero hearts Hurt opens the lose screen. Init must run first, and nothing
 * moves during the shared countdown.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 蹦床跳跃管理类
/// </summary>
public class UI_TrampolineManager : UI_ToysGameUI
{
    /// <summary>
    /// 音频-游戏开始
    /// </summary>
    public AudioClip clipStart;
    /// <summary>
    /// 音频-胜利
    /// </summary>
    public AudioClip clipWin;
    /// <summary>
    /// 音频-蹦床
    /// </summary>
    public AudioClip clipTrampoline;
    /// <summary>
    /// 音频-失败
    /// </summary>
    public AudioClip clipFail;
    /// <summary>
    /// 蹦床
    /// </summary>
    public UI_TrampolineController transformTrampoline;
    /// <summary>
    /// 动画控制对象
    /// </summary>
    public Transform transformDragon;
    /// <summary>
    /// 龙的动画
    /// </summary>
    public Animator animaDragon;

    #region 心的控制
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
    /// 赢的点数
    /// </summary>
    private int winPoint;
    /// <summary>
    /// 心的个数
    /// </summary>
    private int heart;
    #endregion

    #region 龙的移动坐标
    private Vector3[] transformTargetPoints;
    /// <summary>
    /// Start positions saved in Awake; Init and JumpFailEnd put the dragon and trampoline back
    /// here.
    /// </summary>
    private Vector3 beginDragonPos;
    private Vector3 beginTrampolinePos;
    #endregion

    /// <summary>
    /// 是否是第一次跳跃
    /// </summary>
    private bool isFrist;
    /// <summary>
    /// 跳跃到右边
    /// </summary>
    private bool isRight;
    /// <summary>
    /// 跳跃到的目标
    /// </summary>
    private Vector3 targetPos;
    /// <summary>
    /// 剩余的一个Y坐标--跳跃复位
    /// </summary>
    private float beginPosY;
    /// <summary>
    /// 跳跃力度
    /// </summary>
    private float jumpSpeed = 12f;
    /// <summary>
    /// Phase flags tested by Update's else-if chain in this order, so the first flag that is set
    /// decides what runs.
    /// </summary>
    private bool isBeginJump;
    private bool isBeginJumpWait;
    private bool isJumping;
    private bool isSky1;
    private bool isSky2;
    private bool isJumpDown;
    /// <summary>
    /// 跳跃失败
    /// </summary>
    public bool isJumpFail;
    /// <summary>
    /// 跳跃失败下落
    /// </summary>
    public bool isJumpFailDown;
    /// <summary>
    /// _time counts the pause after a jump starts, which ends once it exceeds _timeJumpWait.
    /// </summary>
    private float _time;
    private float _timeJumpWait;

    /// <summary>
    /// 试玩结束
    /// </summary>
    private bool isDone = true;

    /// <summary>
    /// 结束动画
    /// </summary>
    [HideInInspector]
    public bool isWaitWinAnima;
    private float _timeWaitAnima;

    /// <summary>
    /// 左右跳跃距离大小
    /// </summary>
    private float size;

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
    /// Extra step added during the drop; it is set to 5 at the apex and raised by 5 per second
    /// while falling.
    /// </summary>
    private float downSpeedUp;
    private void Awake()
    {
        transformTargetPoints = new Vector3[5];
        transformTargetPoints[0] = new Vector3(transformDragon.transform.localPosition.x, transformDragon.transform.localPosition.y, transformDragon.transform.localPosition.z);
        transformTargetPoints[1] = new Vector3(transformDragon.transform.localPosition.x - Global.canvasSize.x / 2f / 2f + 100f, transformDragon.transform.localPosition.y, transformDragon.transform.localPosition.z);
        transformTargetPoints[2] = new Vector3(transformDragon.transform.localPosition.x - Global.canvasSize.x / 2f + 400f, transformDragon.transform.localPosition.y, transformDragon.transform.localPosition.z);
        transformTargetPoints[3] = new Vector3(transformDragon.transform.localPosition.x + Global.canvasSize.x / 2f / 2f - 100f, transformDragon.transform.localPosition.y, transformDragon.transform.localPosition.z);
        transformTargetPoints[4] = new Vector3(transformDragon.transform.localPosition.x + Global.canvasSize.x / 2f - 400f, transformDragon.transform.localPosition.y, transformDragon.transform.localPosition.z);

        // The first heart's sprite at load is the full-heart look that Init restores.
        spriteHeartDefault = imageArrHearts[0].sprite;

        // The ground height that every landing target goes back to.
        beginPosY = transformDragon.localPosition.y;

        beginDragonPos = transformDragon.localPosition;
        beginTrampolinePos = transformTrampoline.transform.localPosition;
    }
    /// <summary>
    /// A focus change during a live round, except during the win animation, re-runs the countdown
    /// in resume mode.
    /// </summary>
    private void OnApplicationFocus()
    {
        if (!isDone && !isWaitWinAnima)
            UI_ToysGameController.instance.Init(true);
    }
    /// <summary>
    /// Resets positions, hearts and score and queues the first jump for after the countdown.
    /// </summary>
    public override void Init()
    {
        UI_ToysGameController.instance.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        UI_ToysGameController.instance.uiCamera.orthographic = true;

        for (int i = 0; i < imageArrHearts.Length; i++)
        {
            imageArrHearts[i].sprite = spriteHeartDefault;
        }
        isDone = false;
        transformDragon.localPosition = beginDragonPos;
        transformTrampoline.transform.localPosition = beginTrampolinePos;
        UI_ToysGameController.instance.Init(false);
        heart = 3;
        winPoint = 0;
        isFrist = true;
        isBeginJump = true;
        isWaitWinAnima = false;
        AudioManager.Play(clipStart);
        gameObject.SetActive(true);

        UI_ToysHintController.instance.ChooseHint(HintType.Trampoline, new Vector2(transformTrampoline.transform.localPosition.x, transformTrampoline.transform.localPosition.y), true);
    }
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
            // at once.
            transformDragon.rotation = Quaternion.Lerp(transformDragon.rotation, faceRotation, 1f);
            // After 2.8 s the win screen gets one random food item per heart left.
            if (_timeWaitAnima > 2.8f)
            {
                isDone = true;
                animaDragon.SetBool("isWin", false);
                UI_ToysGameController.instance.canvas.renderMode = RenderMode.WorldSpace;
                UI_ToysGameController.instance.uiCamera.orthographic = false;
                UI_ToysGameWin.instance.Init(UI_ToysGameController.instance.GetItem(heart), gameObject);
                return;
            }
            return;
        }

        if (isBeginJump)
        {
            // The first jump goes to a random side at size 100; each later jump goes the opposite
            // way at size 200, so the dragon zigzags around the centre.
            if (isFrist)
            {
                isRight = Random.Range(0, 10) < 5;
                size = 100;
                isFrist = false;
            }
            else
            {
                isRight = !isRight;
                size = 200f;
            }
            if (isRight)
            {
                transformDragon.transform.rotation = rightRotation;
                // The apex sits at local x of ±size and 20% of canvasSize.y up, e.g. (200, 216)
                // for a canvasSize.y of 1080.
                targetPos = new Vector3(size, Global.canvasSize.y * 0.2f, transformDragon.localPosition.z);
            }
            else
            {
                transformDragon.transform.rotation = leftRotation;
                targetPos = new Vector3(-size, Global.canvasSize.y * 0.2f, transformDragon.localPosition.z);
            }
            animaDragon.SetBool("isJump", true);
            transformTrampoline.Jump();
            isBeginJumpWait = true;
            isBeginJump = false;
            _time = 0;
            AudioManager.Play(clipTrampoline);
            return;
        }
        else if (isBeginJumpWait)
        {
            _time += Time.deltaTime;
            if (_time > _timeJumpWait)
            {
                _time = 0;
                isBeginJumpWait = false;
                isJumping = true;
                return;
            }
        }
        else if (isJumping)
        {
            // Each frame covers deltaTime × 3 of the remaining gap, about 5% at 60 frames per
            // second, so the rise slows and hands over while still 200 units short.
            transformDragon.localPosition = Vector3.Lerp(transformDragon.localPosition, targetPos, Time.deltaTime * 3f);
            if (Vector3.Distance(transformDragon.localPosition, targetPos) < 200)
            {
                _time = 0;
                isJumping = false;
                isSky1 = true;
                // Picks isSky1, isSky2 or isSky3 at random, since the upper bound of 4 is
                // exclusive.
                animaDragon.SetBool("isSky" + Random.Range(1, 4).ToString(), true);
                downSpeedUp = 5f;
                return;
            }
        }
        else if (isSky1)
        {
            // The dragon drifts up and forward one unit per second in its own space until
            // JumpInSky switches it to the falling drift.
            transformDragon.Translate(Vector3.up * Time.deltaTime);
            transformDragon.Translate(Vector3.forward * Time.deltaTime);
            return;
        }
        else if (isSky2)
        {
            // The dragon drifts down until JumpDownBegin sets the landing target and starts the
            // drop.
            transformDragon.Translate(Vector3.down * Time.deltaTime);
            transformDragon.Translate(Vector3.forward * Time.deltaTime);
            return;
        }
        else if (isJumpDown)
        {
            // Each frame the drop moves jumpSpeed plus downSpeedUp units, e.g. 12 + 5 = 17 in the
            // first frame, growing by 5 each second; arriving within 1 unit triggers the landing
            // check.
            downSpeedUp += Time.deltaTime * 5f;
            transformDragon.localPosition = Vector3.MoveTowards(transformDragon.localPosition, targetPos, jumpSpeed + downSpeedUp);
            if (Vector3.Distance(transformDragon.localPosition, targetPos) < 1f)
            {
                isJumpDown = false;
                CheckIsIn();
            }
            return;
        }
        else if (isJumpFailDown)
        {
            // While the fail animation is on, a dragon that missed by a wide margin sinks 0.1
            // units per frame until FailDownEnd clears isJumpFailDown.
            if (animaDragon.GetBool("isJumpFail"))
            {
                transformDragon.Translate(Vector3.down * 0.1f);
            }
        }
    }
    /// <summary>
    /// 检查是否在蹦床范围内--落下之后
    /// </summary>
    private void CheckIsIn()
    {
        // Compares the world x of trampoline and dragon: up to 2.2 units is a good landing,
        // anything more is a fail, and over 3 the dragon also sinks through isJumpFailDown.
        var dis = Mathf.Abs(transformTrampoline.transform.position.x - transformDragon.position.x);
        if (dis > 2.2f)
        {
            if (dis > 3f)
            {
                isJumpFailDown = true;
            }
            animaDragon.SetBool("isJumpFail", true);
            AudioManager.Play(clipFail);
            // isJumpFail also stops trampoline dragging until JumpFailEnd clears it.
            isJumpFail = true;
            return;
        }
        animaDragon.SetBool("isJumpEnd", true);
        // A good landing bounces the trampoline and scores; JumpEnd later queues the next jump.
        transformTrampoline.Jump();
        WinPoint();
    }
    /// <summary>
    /// 受伤
    /// </summary>
    public void Hurt()
    {
        // Hearts are lost from the last icon backward; at 0 the lose screen opens, the canvas goes
        // back to world space and isDone stops Update.
        heart--;
        imageArrHearts[heart].sprite = spriteHeartBorder;
        if (heart == 0)
        {
            UI_ToysGameLose.instance.Init(gameObject);
            UI_ToysGameController.instance.canvas.renderMode = RenderMode.WorldSpace;
            UI_ToysGameController.instance.uiCamera.orthographic = false;
            isDone = true;
        }
    }
    /// <summary>
    /// 赢了一次
    /// </summary>
    private void WinPoint()
    {
        winPoint++;
        // The fourth good landing starts the win animation phase.
        if (winPoint == 4)
        {
            isWaitWinAnima = true;
            _timeWaitAnima = 0;
            animaDragon.SetBool("isWin", true);
            AudioManager.Play(clipWin);
        }
    }
    /// <summary>
    /// 跳跃失败结束
    /// </summary>
    public void JumpFailEnd()
    {
        // Clears every jump animation bool so the Animator starts the next try from rest.
        animaDragon.SetBool("isJumpFail", false);
        animaDragon.SetBool("isJumpEnd", false);
        animaDragon.SetBool("isSky1", false);
        animaDragon.SetBool("isSky2", false);
        animaDragon.SetBool("isSky3", false);
        animaDragon.SetBool("isJump", false);
        animaDragon.SetBool("isJumpDown", false);
        isJumpFail = false;
        // With no hearts left the lose screen is already up, so nothing is reset.
        if (heart == 0)
            return;
        // Puts the dragon and trampoline back at the start facing front and re-runs the countdown
        // in resume mode. isFrist stays false, so the next jump goes to the other side of the last
        // one at size 200.
        transformDragon.localPosition = beginDragonPos;
        transformTrampoline.transform.localPosition = beginTrampolinePos;
        transformDragon.rotation = faceRotation;
        isBeginJump = true;
        UI_ToysGameController.instance.Init(true);
    }
    /// <summary>
    /// 跳跃结束
    /// </summary>
    public void JumpEnd()
    {
        animaDragon.SetBool("isJumpFail", false);
        animaDragon.SetBool("isJumpEnd", false);
        animaDragon.SetBool("isSky1", false);
        animaDragon.SetBool("isSky2", false);
        animaDragon.SetBool("isSky3", false);
        animaDragon.SetBool("isJump", false);
        animaDragon.SetBool("isJumpDown", false);
        // Queues the next jump for Update.
        isBeginJump = true;
    }
    public void JumpInSky()
    {
        isSky1 = false;
        isSky2 = true;
    }
    /// <summary>
    /// 跳下开始
    /// </summary>
    public void JumpDownBegin()
    {
        // The landing target is size units past the current x on the jump's side, back at ground
        // height; e.g. from x 210 going right with size 200, it lands at 410.
        isSky1 = false;
        isSky2 = false;
        isJumpDown = true;
        animaDragon.SetBool("isJumpDown", true);
        if (isRight)
            targetPos = new Vector3(transformDragon.localPosition.x + size, beginPosY, transformDragon.localPosition.z);
        else
            targetPos = new Vector3(transformDragon.localPosition.x - size, beginPosY, transformDragon.localPosition.z);
    }
}
