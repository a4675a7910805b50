/*
 * Runs a whack-a-mole toy game with two characters, animaHundun and animaXiaolong, each rising
 * from a random point under its own points transform. Update raises them, opens a 2-second window
 * for a tap, and lowers them again. A tap raycasts from the UI camera, moves animaTaltanor's
 * parent over the target, and WaitPreHit changes the heart counts. The characters' scripts then
 * call TaltanorHitResult and HitEnd. HitEnd either ends the game or starts the next sink-and-rise
 * cycle through WaitUp and GetNextPoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 地鼠
/// </summary>
public class UI_WhacAMoleManager : UI_ToysGameUI
{

    //音效声音
    public AudioClip clipStart;
    public AudioClip clipPreHit;
    public AudioClip clipWhacAMoleMiss;
    public AudioClip clipDHHide;
    public AudioClip clipDHView;
    public AudioClip clipHit;
    //动画组件
    public Animator animaTaltanor;
    public UI_WhacAMoleDragon animaXiaolong;
    public UI_WhacAMoleHundun animaHundun;
    //移动的速度
    float speedUp = 1;
    /// <summary>
    /// Hearts left; one is lost on a hit on animaXiaolong or on a timeout, and reaching 0 opens the
    /// lose screen.
    /// </summary>
    int dragonHeart = 3;
    int hundunHeart = 3;
    public Transform transformDitan;
    public Transform transformDragonPoints;
    public Transform transformHundunPoints;
    //红心
    public Image[] imageArrHearts;
    public Sprite spriteHeartBorder;
    /// <summary>
    /// Cached in Awake from the first heart so that Init can reset every heart image.
    /// </summary>
    Sprite spriteHeartDefault;
    public Vector3 hundunUpPos;
    public Vector3 xiaolongUpPos;
    bool isBeginUp;//准备上去
    bool isBeginDown;//准备下去
    /// <summary>
    /// Stays true between games and while a result screen is open, so OnApplicationFocus leaves the
    /// controller alone then.
    /// </summary>
    bool isDone = true;//完成
    //是否开始
    bool isCanHit;


    //是否是打的灵迪
    bool isHitHundun;
    bool isHitDragon;
    Ray ray;
    RaycastHit hit;
    Vector2 mousePos;
    //等待下降
    bool isWaitHit;
    /// <summary>
    /// Seconds since both characters finished rising; if it passes _timeWaitHitMax with no tap, the
    /// round is a miss.
    /// </summary>
    float _timeWaitHit;
    float _timeWaitHitMax = 2;

    //等待结束
    bool isTimeDone;
    bool isShifted;

    void Awake()
    {
        spriteHeartDefault = imageArrHearts[0].sprite;
    }

    public override void Init()
    {
        //隐藏灵迪敲击的对象
        animaHundun.gameObject.SetActive(false);
        animaXiaolong.gameObject.SetActive(false);
        // imageArrHearts needs at least three entries, because hearts are marked at indexes 2, 1
        // and 0.
        for (int i = 0; i < imageArrHearts.Length; i++)
        {
            imageArrHearts[i].sprite = spriteHeartDefault;
        }
        // On 4:3 screens the play area is moved down by 200 units, once; the panel is cached and
        // Init runs again each round.
        if (Global.screenRate == ScreenRate.Screen4_3 && !isShifted)
        {
            isShifted = true;
            animaTaltanor.transform.parent.localPosition = new Vector3(animaTaltanor.transform.parent.localPosition.x, animaTaltanor.transform.parent.localPosition.y - 200, animaTaltanor.transform.parent.localPosition.z);
            transformDitan.transform.localPosition = new Vector3(transformDitan.transform.localPosition.x, transformDitan.transform.localPosition.y - 200, transformDitan.transform.localPosition.z);
            transformDragonPoints.transform.localPosition = new Vector3(transformDragonPoints.transform.localPosition.x, transformDragonPoints.transform.localPosition.y - 200, transformDragonPoints.transform.localPosition.z);
            transformHundunPoints.transform.localPosition = new Vector3(transformHundunPoints.transform.localPosition.x, transformHundunPoints.transform.localPosition.y - 200, transformHundunPoints.transform.localPosition.z);
        }
        isCanHit = false;
        dragonHeart = 3;
        hundunHeart = 3;
        GetNextPoint();
        // During play, the canvas renders through a perspective uiCamera at field of view 30;
        // BackCam switches back to overlay and 60 when the game ends.
        UI_ToysGameController.instance.uiCamera.fieldOfView = 30;
        UI_ToysGameController.instance.canvas.renderMode = RenderMode.ScreenSpaceCamera;
        UI_ToysGameController.instance.uiCamera.orthographic = false;
        isDone = false;
        UI_ToysGameController.instance.Init(false);
        AudioManager.Play(clipStart);
        gameObject.SetActive(true);
    }

    void GetNextPoint()
    {
        // animaHundun takes the point at the first entry of Global.GetRandomList(3) and
        // animaXiaolong the point at the second.
        List<int> listRandom = Global.GetRandomList(3);
        animaHundun.transform.SetParent(transformHundunPoints.GetChild(listRandom[0]));
        animaHundun.transform.localPosition = Vector3.zero;

        animaXiaolong.transform.SetParent(transformDragonPoints.GetChild(listRandom[1]));
        animaXiaolong.transform.localPosition = Vector3.zero;

        // These values replace any inspector values every round: animaHundun rises 0.5 above its
        // point and animaXiaolong 0.25.
        hundunUpPos = new Vector3(0, .5f, 0);
        xiaolongUpPos = new Vector3(0, .25f, 0);
        animaHundun.gameObject.SetActive(true);
        animaXiaolong.gameObject.SetActive(true);

        animaTaltanor.SetBool("isMiss", false);
        isTimeDone = false;
        isBeginUp = true;
    }

    void OnApplicationFocus()
    {
        if (!isDone)
        {
            UI_ToysGameController.instance.Init(true);
        }
    }

    void Update()
    {
        // The whole loop, including timers and movement, pauses while the controller's isBegin is
        // true.
        if (UI_ToysGameController.instance.isBegin)
        {
            return;
        }
        if (isCanHit)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // With more than one touch, the first touch's position is used; otherwise the
                // mouse position is used.
                if (Input.touchCount > 1)
                {
                    mousePos = Input.GetTouch(0).position;
                }
                else
                {
                    mousePos = Input.mousePosition;
                }

                ray = UI_ToysGameController.instance.uiCamera.ScreenPointToRay(mousePos);
                if (Physics.Raycast(ray, out hit))
                {
                    // Only colliders tagged Check count, and the collider name then picks the
                    // target; a tap that misses every Check collider leaves the timer running.
                    if (hit.collider.tag.Equals("Check"))
                    {
                        isWaitHit = false;
                        animaTaltanor.SetBool("isHit", true);
                        AudioManager.Play(clipPreHit);
                        if (hit.collider.name.Equals("hundun"))
                        {
                            // Only the x of animaTaltanor's parent moves, to line up with the
                            // tapped character; y and z stay the same.
                            animaTaltanor.transform.parent.position = new Vector3(animaHundun.transform.position.x, animaTaltanor.transform.parent.position.y, animaTaltanor.transform.parent.position.z);
                            HitHundun();
                        }
                        else if (hit.collider.name.Equals("xiaolong"))
                        {
                            animaTaltanor.transform.parent.position = new Vector3(animaXiaolong.transform.position.x, animaTaltanor.transform.parent.position.y, animaTaltanor.transform.parent.position.z);
                            HitDragon();
                        }
                    }
                }
            }
        }
        if (isWaitHit)
        {
            _timeWaitHit += Time.deltaTime;
            // After 2 seconds (_timeWaitHitMax) the round is a miss: isTimeDone makes WaitUp take
            // a heart once both characters have sunk.
            if (_timeWaitHit > _timeWaitHitMax)
            {
                AudioManager.Play(clipWhacAMoleMiss);
                animaTaltanor.SetBool("isMiss", true);
                isCanHit = false;
                isWaitHit = false;
                isBeginDown = true;
                isTimeDone = true;
                AudioManager.Play(clipDHHide);
            }
        }
        if (isBeginDown)
        {
            // Both move toward zero at speedUp per second. WaitUp starts only when both are within
            // 0.01 of the bottom, which takes about 0.5 s from animaHundun's full height.
            animaXiaolong.transform.localPosition = Vector3.MoveTowards(animaXiaolong.transform.localPosition, Vector3.zero, speedUp * Time.deltaTime);
            animaHundun.transform.localPosition = Vector3.MoveTowards(animaHundun.transform.localPosition, Vector3.zero, speedUp * Time.deltaTime);
            if (animaHundun.transform.localPosition.y < .01f)
            {
                if (animaXiaolong.transform.localPosition.y < .01f)
                {
                    isBeginDown = false;
                    StartCoroutine(WaitUp());
                }
            }
        }
        if (isBeginUp)
        {
            animaXiaolong.transform.localPosition = Vector3.MoveTowards(animaXiaolong.transform.localPosition, xiaolongUpPos, speedUp * Time.deltaTime);
            animaHundun.transform.localPosition = Vector3.MoveTowards(animaHundun.transform.localPosition, hundunUpPos, speedUp * Time.deltaTime);
            // Both must be within 0.01 of their heights before the tap window opens and the wait
            // timer restarts at 0.
            if (animaHundun.transform.localPosition.y > hundunUpPos.y - .01f)
            {
                if (animaXiaolong.transform.localPosition.y > xiaolongUpPos.y - .01f)
                {
                    AudioManager.Play(clipDHView);
                    isBeginUp = false;
                    _timeWaitHit = 0;
                    isWaitHit = true;
                    isCanHit = true;
                }
            }
        }
    }
    /// <summary>
    /// 打击的灵迪的动画完成
    /// </summary>
    public void TaltanorHitResult()
    {
        // isHitDragon, still set from the tap, selects isError for animaXiaolong and isRight for
        // animaHundun; HitEnd clears both.
        animaTaltanor.SetBool("isHit", false);
        if (isHitDragon)
        {
            animaTaltanor.SetBool("isError", true);
        }
        else
        {
            animaTaltanor.SetBool("isRight", true);
        }
    }
    //隐藏对象，等待人物执行动画
    public void HitEnd()
    {
        animaTaltanor.SetBool("isError", false);
        animaTaltanor.SetBool("isRight", false);
        isHitHundun = false;
        isHitDragon = false;
        // Loss is checked before win; either one ends the game and resets the camera through
        // BackCam.
        if (dragonHeart == 0)
        {
            isDone = true;
            UI_ToysGameLose.instance.Init(gameObject);
            BackCam();
        }
        else if (hundunHeart == 0)
        {
            isDone = true;
            // GetItem receives the hearts left, and the list it returns fills the win screen's
            // item slots.
            UI_ToysGameWin.instance.Init(UI_ToysGameController.instance.GetItem(dragonHeart), gameObject);
            BackCam();
         
        }
        else
        {
            AudioManager.Play(clipDHHide);
            // Otherwise both characters sink, and Update starts WaitUp when they reach the bottom.
            isBeginDown = true;
        }
    }
    private void BackCam()
    {
        UI_ToysGameController.instance.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        UI_ToysGameController.instance.uiCamera.fieldOfView = 60;
    }

    void HitHundun()
    {
        // Clearing isCanHit first keeps a second tap from counting before the hit lands.
        isCanHit = false;
        isHitHundun = true;
        StartCoroutine(WaitPreHit(animaHundun.anima));
    }

    void HitDragon()
    {
        isCanHit = false;
        isHitDragon = true;
        StartCoroutine(WaitPreHit(animaXiaolong.anima));
    }

    /// <summary>
    /// The check for 0 hearts runs before the wait, so the lose screen opens at once and the camera
    /// is given back as in HitEnd.
    /// </summary>
    IEnumerator WaitUp()
    {
        if (isTimeDone)
        {
            isTimeDone = false;
            dragonHeart--;
            // The index is the new count, so starting from 3 the hearts marked are 2, then 1, then
            // 0; the guard stops a count below 0 from indexing the array.
            if (dragonHeart >= 0)
            {
                imageArrHearts[dragonHeart].sprite = spriteHeartBorder;
            }
            if (dragonHeart == 0)
            {
                isDone = true;
                UI_ToysGameLose.instance.Init(gameObject);
                BackCam();
            }
            else
            {
                yield return new WaitForSeconds(1);
                GetNextPoint();
            }
        }
        else
        {
            yield return new WaitForSeconds(1);
            GetNextPoint();
        }

    }

    IEnumerator WaitPreHit(Animator anima)
    {
        // The hit lands 0.6 s after the tap: the sound plays, the heart count changes, then
        // isPreHit is set on the target's Animator.
        yield return new WaitForSeconds(.6f);
        AudioManager.Play(clipHit);
        if (isHitDragon)
        {
            // A hit on animaXiaolong costs a heart just as a timeout does; a hit on animaHundun
            // only lowers hundunHeart, so 3 such hits win.
            dragonHeart--;
            if (dragonHeart >= 0)
            {
                imageArrHearts[dragonHeart].sprite = spriteHeartBorder;
            }
        }
        else if (isHitHundun)
        {
            hundunHeart--;
        }
        anima.SetBool("isPreHit", true);
    }

}
