/*
 * Runs a side-scrolling jump minigame in which the dragon stays in place while two grass panels, a
 * cloud and one circle at a time slide left, and the player taps a jump button. A tap records
 * whether the dragon-to-circle distance lies inside the jump window worked out in Awake, and that
 * result is applied later, when the circle lines up with the dragon. Init resets all shared flags,
 * speeds' state and hearts, then picks the first circle; Update checks the state flags in priority
 * order and, in normal play, calls MoveManager and then JumpManager. Six random circles are
 * followed by the final circle, whose success starts the win sequence; losing the last heart shows
 * the lose screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_JumpCircleManager : UI_ToysGameUI {

	//点击开始
	public AudioClip clipStart;

	//龙跳跃声
	public AudioClip clipDragonJump;
	//龙受到魂盾伤害
	public AudioClip clipDragonFail;
	//龙胜利
	public AudioClip clipWin;
	//成功吃魂盾
	public AudioClip clipDragonAtk;
	//吃道具声
	public AudioClip clipDragonEat;
	//奖杯声
	public AudioClip clipTrophy;
	//到达成功位置声音
	public AudioClip clipSuccess;

	//跳跃按钮
	public UI_JumpCircleButton jumpButton;
	//红心集合
	public Image[] imageArrHearts;
	//空的红心图片
	public Sprite spriteHeartBorder;
	//红心初始图片
	private Sprite spriteHeartDefault;

	//龙动画控制器
	public Animator animaDragon;

	//小的圆圈集合
	public List<GameObject> listCircles;
	//终点圆圈
	public GameObject FinalCircle;

	//当前圆圈位置
	private Transform currentCircle;
	private CircleType currentCircleType;
	/// <summary>
	/// Hundun and Item have the values 1 and 2 so that they can be compared directly with the 0–2
	/// roll in GetNextCircle, where 0 gives Other; Jiangbei is assigned only to the final circle.
	/// </summary>
	private enum CircleType
	{
		Hundun = 1, Item = 2, Jiangbei = 3, Other = 0
	}

	//跳跃距离判定
	private float startJump = 1.6f;
	/// <summary>
	/// A tap succeeds when the world-space horizontal distance to the circle is between startJump
	/// and endJump inclusive.
	/// </summary>
	private float endJump = 5f;

	//最初生命值
	private int heart = 3;
	//道具移动速度
	private float speed = 8f;
	//云朵移动速度
	private float yunSpeed = 2f;
	//转身速度
	private float rotationSpeed = 1f;
	//跳跃高度速度
	private float jumpSpeed = 5f;

	//条形图速度
	private int circleSpeed = 15;

	//移动区域左边位置
	private Vector2 leftPos;

	//圆圈开始时在右边
	private Vector3 circleRightPos;
	//圆圈开始时在左边
	private Vector3 circleLeftPos;

	//草地初始Y
	private float bgGrassY;
	//圆圈初始Y
	private float circleY;
	//云朵初始位置
	private Vector2 yunPos;
	public Transform transformYun;
	/// <summary>
	/// The two grass panels leapfrog each other so that the ground scrolls endlessly.
	/// </summary>
	public RectTransform transformFrist;
	public RectTransform transformTwo;

	//魂盾
	public UI_JumpCircleFlyHundun ui_Hundun;

	//龙开始位置
	private Vector3 dragonStartPos;
	//龙跳跃后位置
	private Vector3 dragonJumpPos;
	//龙游戏结束后位置
	private Vector3 dragonEndPos;

	/// <summary>
	/// Cleared in Init and set on the first unpaused Update, so the "isWait" animator bool is
	/// turned off once per round.
	/// </summary>
	private bool isBeginWaitOver;
	//能否移动
	private bool isCanMove;
	//是否胜利
	private bool isWin;
	//是否等待胜利
	private bool isWaitWin;
	//转身参数
	private Quaternion rotationWin;
	private Quaternion rotationNormal;
	//是否等待胜利动画播放完
	private bool isWaitWinAnima;
	//是否失败
	private bool isLose;
	//是否已经跳跃
	private bool isJump;
	//跳跃过程中
	private bool isJumpHigh;
	//圆圈是否已经触发
	private bool isResult;
	//是否加速
	private bool isSpeedUp;

	void Awake () 
	{
		// The first heart's sprite serves as the full-heart image that Init restores on every
		// heart.
		spriteHeartDefault = imageArrHearts [0].sprite;

		bgGrassY = transformFrist.localPosition.y;
		leftPos = new Vector2 (-Global.canvasSize.x, bgGrassY);

		// On 4:3 screens the window becomes -0.4 to 3, so any tap within 3 units counts. The
		// dragon and the final circle drop by 200, and circleY below is read after this shift.
		if (Global.screenRate == ScreenRate.Screen4_3)
		{
			startJump -= 2f;
			endJump -= 2f;

			animaDragon.transform.localPosition = new Vector3 (animaDragon.transform.localPosition.x, animaDragon.transform.localPosition.y - 200f, animaDragon.transform.localPosition.z);

			FinalCircle.transform.localPosition = new Vector3 (FinalCircle.transform.localPosition.x, FinalCircle.transform.localPosition.y - 200f, FinalCircle.transform.localPosition.z);
			for (int i = 0; i < listCircles.Count; i++)
			{
				listCircles [i].transform.localPosition = FinalCircle.transform.localPosition;
			}
		}
		else
		{
			float w1 = 0f;
			float w2 = 0f;
			// w1 is the larger width and w2 the smaller, so the difference is never negative. For
			// a width of 1280 or 2560 the difference is 640, giving startJump 1.6 − 640/1920·1.6 ≈
			// 1.07 and endJump 5 − 0.64 = 4.36.
			if (1920 > Global.ScreenWidth)
			{
				w1 = 1920f;
				w2 = Global.ScreenWidth;
			}
			else
			{
				w1 = Global.ScreenWidth;
				w2 = 1920f;
			}

			startJump -= (w1 - w2) / 1920f * startJump;
			endJump -= Mathf.Abs (w1 - w2) * 0.001f;
		}

		jumpButton.Init (this);

		circleY = FinalCircle.transform.localPosition.y;
		yunPos = new Vector2 (-Global.canvasSize.x, transformYun.localPosition.y);

		//开始设定圆圈位置
		FinalCircle.transform.localPosition = new Vector3 (Global.canvasSize.x, circleY, -400f);

		// Circles travel from one canvas width to the right of centre to one canvas width to the
		// left.
		circleRightPos = FinalCircle.transform.localPosition;
		circleLeftPos = new Vector3 (-Global.canvasSize.x, FinalCircle.transform.localPosition.y, -400f);

		for (int i = 0; i < listCircles.Count; i++)
		{
			listCircles [i].transform.localPosition = circleRightPos;
		}

		dragonStartPos = animaDragon.transform.localPosition;
		// The jump apex is 400 units above the start, and the win walk ends at x 0.
		dragonJumpPos = new Vector3 (animaDragon.transform.localPosition.x, animaDragon.transform.localPosition.y + 400f, animaDragon.transform.localPosition.z);
		dragonEndPos = new Vector3 (0f, animaDragon.transform.localPosition.y, animaDragon.transform.localPosition.z);

		rotationNormal = animaDragon.transform.rotation;
		// (0, 1, 0, 0) is a 180° turn about the Y axis, so the dragon faces the other way after a
		// win.
		rotationWin = new Quaternion (0, 1f, 0, 0);
	}

	void OnApplicationFocus ()
	{
		// Re-runs the controller's Init with true only during play, not while a win is pending.
		if (jumpButton.gameObject.activeSelf && !isWaitWin && !isWaitWinAnima)
		{
			UI_ToysGameController.instance.Init (true);
		}
	}

	/// <summary>
	/// Must run before play, because GetNextCircle sets currentCircle, which Jump and Update read.
	/// The camera and canvas modes set here are switched back when the win or lose screen opens.
	/// </summary>
	public override void Init ()
	{
		//使用正交相机，OrderLayer必须手动设定为Overlay
		UI_ToysGameController.instance.uiCamera.orthographic = true;
		UI_ToysGameController.instance.canvas.renderMode = RenderMode.ScreenSpaceCamera;

		heart = 3;

		isJump = false;

		for (int i = 0; i < imageArrHearts.Length; i++)
		{
			imageArrHearts [i].sprite = spriteHeartDefault;
		}

		FinalCircle.transform.localPosition = circleRightPos;
		for (int i = 0; i < listCircles.Count; i++)
		{
			listCircles [i].transform.localPosition = circleRightPos;
		}

		// The cloud starts at a random x within the middle canvas width.
		transformYun.localPosition = new Vector2 (Random.Range (-Global.canvasSize.x / 2f, Global.canvasSize.x / 2f), yunPos.y);
		transformFrist.localPosition = new Vector2 (0f, bgGrassY);
		// The second grass panel starts exactly one canvas width to the right of the first, so the
		// two are seamless.
		transformTwo.localPosition = new Vector2 (Global.canvasSize.x, bgGrassY);

		animaDragon.transform.localPosition = dragonStartPos;

		isCanMove = true;
		isJumpHigh = false;
		isResult = false;
		isWin = false;
		isWaitWin = false;
		isWaitWinAnima = false;
		isLose = false;

		isHurtBack = false;

		// Reset before GetNextCircle so that the first circle is number 1.
		index = 0;

		_timeWaitWinAnima = 0f;
		_timeWaitHurt = 0f;

		GetNextCircle ();

		animaDragon.transform.rotation = rotationNormal;

		isBeginWaitOver = false;
		animaDragon.SetBool ("isWait", true);

		UI_ToysGameController.instance.Init (false);
		jumpButton.gameObject.SetActive (true);

		AudioManager.Play (clipStart);

		gameObject.SetActive (true);
		UI_ToysHintController.instance.ChooseHint (HintType.Click, jumpButton.transform.localPosition, true);
	}

	//点击“跳跃”按钮
	public void Jump ()
	{
		//没有受到伤害动画 && 还没有跳跃
		if (!isHurt && !isJump)
		{
			isJump = true;
			animaDragon.SetBool ("isJump", true);

			// The decision is taken at tap time. For example, with a window of 1.6–5, a distance
			// of 3 succeeds and a distance of 1 fails. The outcome is stored until the circle
			// reaches the dragon.
			dis = Mathf.Abs (animaDragon.transform.position.x - currentCircle.position.x);

			AudioManager.Play (clipDragonJump);

			if (dis >= startJump && dis <= endJump)
			{
				isJumpSuccess = true;
			}
			else
			{
				isJumpSuccess = false;
			}
		}
	}

	/// <summary>
	/// Counts the circles served this round; it is incremented before each choice.
	/// </summary>
	private int index = 0;
	private float dis;
	private bool isJumpSuccess = false;

	//获取下一个圆圈
	private void GetNextCircle ()
	{
		index++;
		// Circles 1 to 6 are random, and the seventh is the final circle.
		if (index <= 6)
		{
			// Any pooled circle may be picked again, including the previous one.
			currentCircle = listCircles [Random.Range (0, listCircles.Count)].transform;
			// The integer Random.Range excludes its upper bound, so this rolls 0, 1 or 2 with
			// equal chance. Child 0 is the Hundun and child 1 is the item.
			int getCircleType = Random.Range (0, 3);
			if (getCircleType == (int)CircleType.Hundun)
			{
				currentCircle.GetChild (0).gameObject.SetActive (true);
				currentCircle.GetChild (1).gameObject.SetActive (false);
				currentCircleType = CircleType.Hundun;
			}
			else if (getCircleType == (int)CircleType.Item)
			{
				currentCircle.GetChild (0).gameObject.SetActive (false);
				currentCircle.GetChild (1).gameObject.SetActive (true);
				currentCircleType = CircleType.Item;
			}
			else
			{
				currentCircle.GetChild (0).gameObject.SetActive (false);
				currentCircle.GetChild (1).gameObject.SetActive (false);
				currentCircleType = CircleType.Other;
			}
		}
		else
		{
			currentCircle = FinalCircle.transform;
			currentCircle.GetChild (0).gameObject.SetActive (true);
			currentCircleType = CircleType.Jiangbei;
		}

		// Clears the previous jump's outcome and re-arms the alignment check in MoveManager for
		// the new circle.
		isJumpSuccess = false;
		//触发结束
		isResult = false;
		// Each circle restarts at the right edge.
		currentCircle.localPosition = circleRightPos;
		currentCircle.gameObject.SetActive (true);
	}

	//收到魂盾伤害
	private void GetHurt ()
	{
		animaDragon.SetBool ("isHurt", true);

		AudioManager.Play (clipDragonFail);

		isHurt = true;
		isHurtBack = false;

		isCanMove = false;

		isShine = true;
		_timeWaitHurt = 0f;

		// Hearts empty from the last image toward the first: 3 hearts empty index 2, then 1, then
		// 0. Reaching 0 sets the lose state.
		heart--;
		imageArrHearts [heart].sprite = spriteHeartBorder;

		if (heart == 0)
		{
			isLose = true;
		}
	}

	private float _timeWaitHurt = 0f;
	private float _timeWaitShine = 0f;
	private float _timeWaitWinAnima = 0f;
	//受到魂盾伤害最小时间
	private float _timeWaitHurtMax = 1f;
	//闪烁时间
	private float _timeWaitShineMax = 0.3f;
	//胜利动画最小时间
	private float _timeWaitWinAnimaMax = 2.5f;

	//圆圈开始时是否闪烁
	private bool isShine = false;
	//是否收到魂盾伤害
	private bool isHurt = false;
	//是否收到魂盾伤害后已经返回
	private bool isHurtBack = false;

	void Update () 
	{
		//设定动画时间
		//游戏处于开始状态，不移动
		if (UI_ToysGameController.instance.isBegin)
		{
			// While the controller reports isBegin, the animator is frozen and nothing moves.
			animaDragon.speed = 0f;
			return;
		}
		else
		{
			animaDragon.speed = 1f;
		}

		if (!isBeginWaitOver)
		{
			isBeginWaitOver = true;
			animaDragon.SetBool ("isWait", false);
		}

		//游戏结束直接返回
		if (isWin)
		{
			return;
		}

		//游戏输了
		if (isLose)
		{
			//如果在闪烁过程，控制闪烁速度
			if (isShine)
			{
				_timeWaitShine += Time.deltaTime;
				if (_timeWaitShine > _timeWaitShineMax)
				{
					_timeWaitShine = 0f;
					currentCircle.gameObject.SetActive (!currentCircle.gameObject.activeSelf);
				}
			}
			//受到伤害
			if (isHurt)
			{
				_timeWaitHurt += Time.deltaTime;
				if (_timeWaitHurt > _timeWaitHurtMax)
				{
					isHurt = false;
					isShine = false;
					currentCircle.gameObject.SetActive (false);
					isCanMove = true;
					animaDragon.SetBool ("isHurt", false);
					UI_ToysGameLose.instance.Init (gameObject);

					UI_ToysGameController.instance.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
					UI_ToysGameController.instance.uiCamera.orthographic = false;
				}
			}
			return;
		}

		//进入等待胜利动画
		if (isWaitWinAnima)
		{
			_timeWaitWinAnima += Time.deltaTime;
			// A lerp factor of 1 reaches rotationWin at once. The win screen then waits 2.5 s and
			// receives an item chosen from the remaining hearts.
			animaDragon.transform.rotation = Quaternion.Lerp (animaDragon.transform.rotation, rotationWin, rotationSpeed);

			if (_timeWaitWinAnima > _timeWaitWinAnimaMax)
			{
				isWin = true;
				UI_ToysGameWin.instance.Init (UI_ToysGameController.instance.GetItem (heart), gameObject);

				UI_ToysGameController.instance.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
				UI_ToysGameController.instance.uiCamera.orthographic = false;
			}
			return;
		}

		if (isWaitWin)
		{
			// Any jump in progress finishes first; otherwise the dragon walks toward x 0 by speed
			// units per frame while the final circle keeps sliding away.
			if (isJump)
			{
				JumpManager ();
			}
			else
			{
				animaDragon.transform.localPosition = Vector3.MoveTowards (animaDragon.transform.localPosition, dragonEndPos, speed);
			}

			currentCircle.localPosition = Vector3.MoveTowards (currentCircle.localPosition, circleLeftPos, circleSpeed);

			dis = Mathf.Abs (animaDragon.transform.position.x - dragonEndPos.x);
			// Starts the win animation and sound once the dragon is within 1 unit horizontally.
			if (dis < 1f)
			{
				isWaitWinAnima = true;

				animaDragon.SetBool ("isWin", true);
				AudioManager.Play (clipWin);
			}
			return;
		}

		//开始时候闪烁
		if (isShine)
		{
			_timeWaitShine += Time.deltaTime;
			if (_timeWaitShine > _timeWaitShineMax)
			{
				_timeWaitShine = 0f;
				currentCircle.gameObject.SetActive (!currentCircle.gameObject.activeSelf);
			}
		}
		//受到伤害
		if (isHurt)
		{
			_timeWaitHurt += Time.deltaTime;
			//受到伤害返回时
			if (isHurtBack)
			{
				//计算回到时间
				if (_timeWaitHurt > _timeWaitHurtMax)
				{
					isHurtBack = false;
					isHurt = false;
					isCanMove = true;
					animaDragon.SetBool ("isHurt", false);
					animaDragon.SetBool ("isHurtBack", false);
				}
				return;
			}
			//未受伤害返回时
			else
			{
				//计算受伤害时间
				if (_timeWaitHurt > _timeWaitHurtMax)
				{
					_timeWaitHurt = 0f;
					isHurtBack = true;
					//圆圈是否闪烁
					isShine = false;
					currentCircle.gameObject.SetActive (false);
					animaDragon.SetBool ("isHurtBack", true);
				}
			}
		}
		//移动
		MoveManager ();
		//跳跃
		JumpManager ();
	}

	//移动管理器
	private void MoveManager ()
	{
		if (isCanMove)
		{
			//移动背景草地
			transformFrist.localPosition = Vector2.MoveTowards (transformFrist.localPosition, leftPos, speed);
			transformTwo.localPosition = Vector2.MoveTowards (transformTwo.localPosition, leftPos, speed);

			//移动云
			transformYun.localPosition = Vector2.MoveTowards (transformYun.localPosition, yunPos, yunSpeed);

			//由两个草地构成，转换地图
			if (Vector2.Distance (transformFrist.localPosition, leftPos) < 1f)
			{
				transformFrist.localPosition = new Vector2 (transformTwo.localPosition.x + Global.canvasSize.x, bgGrassY);
			}
			if (Vector2.Distance (transformTwo.localPosition, leftPos) < 1f)
			{
				transformTwo.localPosition = new Vector2 (transformFrist.localPosition.x + Global.canvasSize.x, bgGrassY);
			}
			if (Vector2.Distance (transformYun.localPosition, yunPos) < 1f)
			{
				// The cloud wraps around to the right edge.
				transformYun.localPosition = new Vector2 (Global.canvasSize.x, yunPos.y);
			}

			//移动道具
			currentCircle.localPosition = Vector3.MoveTowards (currentCircle.localPosition, circleLeftPos, circleSpeed);

			//判定范围，如果触发需要等到触发结束才能继续检查
			if (!isResult)
			{
				// The outcome is decided once per circle, when it is within 0.5 world units of the
				// dragon horizontally.
				dis = Mathf.Abs (animaDragon.transform.position.x - currentCircle.position.x);
				if (dis < 0.5f)
				{
					//成功参数为true
					if (isJumpSuccess)
					{
						// Only a jump that started inside the window reaches here; the circle type
						// then decides the reaction.
						switch (currentCircleType)
						{
						//如果碰到魂盾，魂盾开始移动，三个圆圈中红色圆圈消失，触发结束
						case CircleType.Hundun:
							animaDragon.SetBool ("isAtk", true);
							AudioManager.Play (clipDragonAtk);
							ui_Hundun.FlyBegin (currentCircle.localPosition);
							currentCircle.GetChild (0).gameObject.SetActive (false);
							isResult = true;

							break;
						//如果吃到道具，三个圆圈中灰色圆圈消失，触发结束
						case CircleType.Item:
							animaDragon.SetBool ("isEat", true);
							AudioManager.Play (clipDragonEat);
							currentCircle.GetChild (1).gameObject.SetActive (false);
							isResult = true;
							break;
						case CircleType.Jiangbei:
							AudioManager.Play (clipTrophy);

							currentCircle.GetChild (0).gameObject.SetActive (false);
							isResult = true;
							jumpButton.gameObject.SetActive (false);
							isWaitWin = true;
							break;
						// An empty circle only plays a sound. The isResult set after the if still
						// stops repeat checks.
						default:
							AudioManager.Play (clipSuccess);
							break;
						}

						// Hitting a Hundun, item or trophy halves every speed for the rest of the
						// jump. JumpManager doubles them again on landing.
						if (isResult)
						{
							speed /= 2f;
							circleSpeed /= 2;
							jumpSpeed /= 2f;
							yunSpeed /= 2f;

							isSpeedUp = true;
						}
					}
					//如果判定失败
					else
					{
						// A mistimed jump, or no jump at all, costs a heart whatever the circle
						// holds.
						GetHurt ();
						isResult = true;
					}
					isResult = true;
				}
			}

			// Once the circle reaches the left edge, the next one is served.
			if (Vector3.Distance (currentCircle.localPosition, circleLeftPos) < 1f)
			{
				GetNextCircle ();
			}
		}
	}

	//跳跃管理器
	private void JumpManager ()
	{
		if (isJump)
		{
			//准备落地时
			if (isJumpHigh)
			{
				// The descent moves a fixed jumpSpeed × 8 (40 at normal speed) units per frame.
				animaDragon.transform.localPosition = Vector3.MoveTowards 
					(animaDragon.transform.localPosition, dragonStartPos, jumpSpeed * 8f);

				// Landing clears the jump and reaction animator bools, so the next tap is
				// accepted.
				if (Vector3.Distance (animaDragon.transform.localPosition, dragonStartPos) < 10f)
				{
					isJumpHigh = false;
					isJump = false;
					animaDragon.SetBool ("isJump", false);
					animaDragon.SetBool ("isAtk", false);
					animaDragon.SetBool ("isEat", false);

					if (isSpeedUp)
					{
						speed *= 2f;
						circleSpeed *= 2;
						jumpSpeed *= 2f;
						yunSpeed *= 2f;
						isSpeedUp = false;
					}
				}
			}
			//正在跳跃时
			else
			{
				// The rise eases out, because each frame covers jumpSpeed × deltaTime of the
				// remaining gap. It is treated as the apex within 10 units, since a lerp only
				// approaches its target.
				animaDragon.transform.localPosition = Vector3.Lerp (animaDragon.transform.localPosition, dragonJumpPos, jumpSpeed * Time.deltaTime);
				if (Vector3.Distance (animaDragon.transform.localPosition, dragonJumpPos) < 10f)
				{
					//到达最高点，准备落地
					isJumpHigh = true;
				}
			}
		}
	}
}
