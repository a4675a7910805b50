/*
 * Runs a penalty-kick minigame. Each round resets the ball, shows the aiming arrow and moves
 * hundun up and down until the arrow reports a release. Shoot then launches the ball in the
 * arrow's direction. The ball reports a result through BallResult, which scores or costs a heart
 * and starts the next round after one second. Four goals open the win screen, and losing all three
 * hearts opens the lose screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_FootballManager : UI_ToysGameUI
{
    public AudioClip clipTrophy;

    public AudioClip clipHundunHappy;

    public AudioClip clipHundunHit;

    public AudioClip clipCatch;

    public AudioClip clipShoot;

    public AudioClip clipDoor;

    public Transform hundunTransform;

    public Animator hundunAnima;

    public Animator taltanorAnima;

    public Transform transformBall;

    public UI_FootballArrow ui_Arrow;

    public UI_FootballController ui_Football;

    public Transform topFace;

    public Transform bottonFace;

    public Image[] imageArrHearts;

    public Sprite spriteHeartBorder;

    Sprite spriteHeartDefault;

    int winPoint;

    int heart;

    bool isSetting;

    Vector3 hundunStartPos;

    Vector3 hundunTopPos;

    Vector3 hundunBottomPos;

    Vector3 ballStartPos;

    bool isWaitShoot;

    bool isDone = true;

    bool isHundunInTop;

    float moveSpeed = 5;

    void Awake()
    {
        spriteHeartDefault = imageArrHearts[0].sprite;
    }

    void Start()
    {
        Init();
    }

    void OnApplicationFocus()
    {
    }

    public override void Init()
    {
        for (int a = 0; a < imageArrHearts.Length; a++)
        {
            imageArrHearts[a].sprite = spriteHeartDefault;
        }
        UI_ToysGameController.instance.canvas.renderMode = RenderMode.ScreenSpaceCamera;
        UI_ToysGameController.instance.uiCamera.orthographic = true;

        // The home, top and bottom positions are recorded only on the first Init, so later rounds
        // do not measure from where hundun was left. Top and bottom lie 300 local units above and
        // below home.
        if (!isSetting)
        {
            hundunStartPos = hundunTransform.localPosition;
            hundunTopPos = new Vector3(
                hundunTransform.localPosition.x,
                hundunTransform.localPosition.y + 300,
                hundunTransform.localPosition.z);

            hundunBottomPos = new Vector3(
                hundunTransform.localPosition.x,
                hundunTransform.localPosition.y - 300,
                hundunTransform.localPosition.z);

            ballStartPos = transformBall.localPosition;

            isSetting = true;
        }
        hundunTransform.localPosition = hundunStartPos;

        isDone = false;

        UI_ToysGameController.instance.Init(false);

        heart = 3;
        winPoint = 0;

        NextRound();

        gameObject.SetActive(true);
    }

    void NextRound()
    {
        transformBall.localPosition = ballStartPos;
        ui_Arrow.Init(this);
        ui_Football.Init(this);
        isWaitShoot = true;
        // The ball is armed, but its Update stays off until ShootOver enables it, so it waits at
        // the start position.
        ui_Football.enabled = false;
    }

    void Update()
    {

        if (UI_ToysGameController.instance.isBegin)
            return;

        if (isDone)
            return;

        if (isWaitShoot)
        {
            // Hundun bounces at 5 units per frame and turns once within 0.1 of either end; this
            // runs only while a shot is awaited.
            if (isHundunInTop)
            {
                hundunTransform.localPosition = Vector3.MoveTowards(
                    hundunTransform.localPosition,
                    hundunBottomPos,
                    moveSpeed);

                if (hundunTransform.localPosition.y < hundunBottomPos.y + 0.1f)
                {
                    isHundunInTop = false;
                }
            }
            else
            {
                hundunTransform.localPosition = Vector3.MoveTowards(
                    hundunTransform.localPosition,
                    hundunTopPos,
                    moveSpeed);

                if (hundunTransform.localPosition.y > hundunTopPos.y - 0.1f)
                {
                    isHundunInTop = true;
                }
            }
        }
    }

    public void Shoot()
    {
        StartCoroutine(ShootOver());
    }

    IEnumerator ShootOver()
    {
        AudioManager.Play(clipShoot);

        taltanorAnima.SetBool("isShoot", true);

        // The ball leaves 0.3 s after the kick animation starts, using the arrow's rotation at
        // that moment.
        yield return new WaitForSeconds(0.3f);

        ui_Football.transform.rotation = ui_Arrow.transform.rotation;
        ui_Football.enabled = true;

        yield return new WaitForSeconds(0.3f);

        taltanorAnima.SetBool("isShoot", false);
    }

    /// <summary>
    /// Result codes: 1 is a goal, 2 and 3 mean the ball hit the top or bottom face and is sent on
    /// along that face's rotation, and 4 means hundun caught it. Every code but 1 costs a heart.
    /// </summary>
    public IEnumerator BallResult(int type)
    {
        switch (type)
        {
            case 1:
                WinPoint();
                AudioManager.Play(clipHundunHit);
                hundunAnima.SetBool("isFall", true);
                break;
            case 2:
                Hurt();
                AudioManager.Play(clipDoor);
                AudioManager.Play(clipHundunHappy);
                hundunAnima.SetBool("isWin", true);
                ui_Football.GoContiune(topFace.transform.rotation);
                break;
            case 3:
                Hurt();
                AudioManager.Play(clipDoor);
                AudioManager.Play(clipHundunHappy);
                hundunAnima.SetBool("isWin", true);
                ui_Football.GoContiune(bottonFace.transform.rotation);
                break;
            case 4:
                Hurt();
                AudioManager.Play(clipCatch);
                AudioManager.Play(clipHundunHappy);
                hundunAnima.SetBool("isCatch", true);
                break;
        }



        // Hundun stops moving during the one-second pause, and then all animator flags are cleared
        // before the next round.
        isWaitShoot = false;
        yield return new WaitForSeconds(1);

        hundunAnima.SetBool("isCatch", false);
        hundunAnima.SetBool("isFall", false);
        hundunAnima.SetBool("isWin", false);
        NextRound();
    }

    void WinPoint()
    {
        AudioManager.Play(clipTrophy);
        // The fourth goal opens the win screen, with the reward chosen from the hearts left.
        winPoint++;
        if (winPoint == 4)
        {
            UI_ToysGameWin.instance.Init(UI_ToysGameController.instance.GetItem(heart), gameObject);
            UI_ToysGameController.instance.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            UI_ToysGameController.instance.uiCamera.orthographic = false;
        }
    }

    void Hurt()
    {
        heart--;
        // With three hearts the images empty from index 2 down to 0, and the third loss opens the
        // lose screen.
        imageArrHearts[heart].sprite = spriteHeartBorder;

        if (heart == 0)
        {
            UI_ToysGameLose.instance.Init(gameObject);
            UI_ToysGameController.instance.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            UI_ToysGameController.instance.uiCamera.orthographic = false;
        }
    }
}
