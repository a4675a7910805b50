/*
 * Runs a connect-the-dots minigame. A random shape of numbered points is spawned, and the player
 * drags the line from each reached point to the next. Closing the line back on point 1 plays that
 * shape's finish animation and then the win screen. Points register themselves in dicPoints by
 * name and call back into BeginDraw and DrawNext. Meanwhile Update turns a dial and removes a
 * heart at three time marks, and losing all three hearts shows the lose screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_DrawLineManager : UI_ToysGameUI
{
    /// <summary>
    /// 开始声音
    /// </summary>
    public AudioClip clipStart;

    /// <summary>
    /// 胜利声音
    /// </summary>
    public AudioClip clipTrophy;

    /// <summary>
    /// 开始画点
    /// </summary>
    public List<GameObject> listObjPoints;

    /// <summary>
    /// 完成的特效
    /// </summary>
    public List<GameObject> listObjs;

    /// <summary>
    /// 成功的声音
    /// </summary>
    public List<AudioClip> listClips;

    /// <summary>
    /// 完成的动画
    /// </summary>
    Animation anima;

    /// <summary>
    /// 随机数
    /// </summary>
    int resultRandom;

    public Image[] imageArrHearts;

    public Sprite spriteHeartBorder;

    Sprite spriteHeartDefault;

    /// <summary>
    /// 生命值
    /// </summary>
    int heart;

    /// <summary>
    /// 指针
    /// </summary>
    public Transform zhizhen;

    /// <summary>
    /// 遮罩
    /// </summary>
    public Image imageColor;

    public List<Color> listColors;

    int currentTime;

    public int maxTime = 100;

    float rate;

    /// <summary>
    /// 点集合
    /// </summary>
    public Dictionary<string, UI_DrawLinePoint> dicPoints;

    /// <summary>
    /// 绘制线
    /// </summary>
    LineRenderer line;

    int currentPointCount;

    /// <summary>
    /// 图像
    /// </summary>
    GameObject objCurrent;

    bool isBegin;

    int currentZ;

    bool isWaitWin;

    void Awake()
    {
        spriteHeartDefault = imageArrHearts[0].sprite;
        dicPoints = new Dictionary<string, UI_DrawLinePoint>();
        line = GetComponent<LineRenderer>();
        // Degrees the dial turns per whole time unit, so maxTime units make one full turn; with
        // maxTime 100 this is 3.6.
        rate = 360f / maxTime;
    }

    /// <summary>
    /// 是否完成
    /// </summary>
    bool isDone = true;

    int index = 1;

    public override void Init()
    {
        for (int a = 0; a < imageArrHearts.Length; a++)
        {
            imageArrHearts[a].sprite = spriteHeartDefault;
        }
        UI_ToysGameController.instance.canvas.renderMode = RenderMode.ScreenSpaceCamera;
        UI_ToysGameController.instance.uiCamera.orthographic = true;

        isDone = false;

        UI_ToysGameController.instance.Init(false);

        index = 1;

        currentTime = 0;
        currentPointCount = 2;
        line.positionCount = currentPointCount;
        zhizhen.localRotation = Quaternion.identity;
        // Cleared before the new shape is spawned, because each spawned point adds itself under
        // its own name and a leftover key would make that add throw.
        dicPoints.Clear();
        heart = 3;
        isWaitWin = false;

        isDone = false;
        isBegin = false;

        currentZ = 0;

        _time = 0;
        _timeCount = 0;

        imageColor.color = listColors[2];

        // The same index selects the point prefab here and the finish animation and clip in
        // DrawEnd, so the three lists must line up.
        resultRandom = Random.Range(0, listObjPoints.Count);

        if (objCurrent != null)
        {
            Destroy(objCurrent);
        }
        objCurrent = Instantiate(listObjPoints[resultRandom], transform);

        AudioManager.Play(clipStart);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Every point calls this from its Start, and isBegin lets only the first call through. Waiting
    /// to the end of the frame lets all points register and hide themselves before points 1 and 2
    /// are shown.
    /// </summary>
    public IEnumerator BeginDraw()
    {
        if (isBegin)
        {
            yield break;
        }
        isBegin = true;
        yield return new WaitForEndOfFrame();
        dicPoints[index.ToString()].DrawPointEnd();
        dicPoints[(index + 1).ToString()].DrawTarget();
    }

    /// <summary>
    /// Called by a point once the drag ends on it. The first call fills line positions 0 and 1 with
    /// points 1 and 2. Later calls write point index+1 into position index. For example, with four
    /// points the fourth call writes point 1 into position 4 and finishes.
    /// </summary>
    public void DrawNext()
    {
        line.positionCount = currentPointCount;
        AudioManager.Play(clipTrophy);

        if (index == 1)
        {
            line.SetPosition(0,
                new Vector3(dicPoints[index.ToString()].transform.position.x,
                dicPoints[index.ToString()].transform.position.y,
                currentZ));
            currentZ = 10;
            line.SetPosition(1,
                new Vector3(dicPoints[(index + 1).ToString()].transform.position.x,
                dicPoints[(index + 1).ToString()].transform.position.y,
                currentZ));
            currentZ++;
        }
        else
        {
            if (index == dicPoints.Count)
            {
                line.SetPosition(index,
                 new Vector3(dicPoints["1"].transform.position.x,
                 dicPoints["1"].transform.position.y,
                 currentZ));

                DrawEnd();
                return;
            }
            line.SetPosition(index,
                new Vector3(dicPoints[(index + 1).ToString()].transform.position.x,
                dicPoints[(index + 1).ToString()].transform.position.y,
                currentZ));
        }
        currentZ++;
        index++;
        currentPointCount++;

        StartCoroutine(WaitNext());
    }

    /// <summary>
    /// Runs a frame after DrawNext. The newly reached point becomes the anchor, and the next one
    /// becomes the target, wrapping to point 1 after the last.
    /// </summary>
    IEnumerator WaitNext()
    {
        yield return new WaitForEndOfFrame();
        dicPoints[index.ToString()].DrawPointEnd();
        if (index == dicPoints.Count)
        {
            dicPoints["1"].DrawTarget();
        }
        else
        {
            dicPoints[(index + 1).ToString()].DrawTarget();
        }
    }

    void DrawEnd()
    {
        Destroy(objCurrent);
        objCurrent = null;
        line.positionCount = 0;
        // The finish animation is polled in Update, which opens the win screen once it stops
        // playing.
        anima = Instantiate(listObjs[resultRandom], transform).GetComponent<Animation>();
        AudioManager.Play(listClips[resultRandom]);
        print(anima.name);
        isWaitWin = true;
    }

    void Update()
    {
        if (UI_ToysGameController.instance.isBegin)
            return;
        if (isDone)
            return;
        if (isWaitWin)
        {
            if (anima.isPlaying)
                return;

            isDone = true;
            UI_ToysGameWin.instance.Init(UI_ToysGameController.instance.GetItem(heart), gameObject);
            anima.gameObject.SetActive(false);
            UI_ToysGameController.instance.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            UI_ToysGameController.instance.uiCamera.orthographic = false;
        }

        // Ticks every 0.1 s and turns the dial a tenth of rate each time; ten ticks count as one
        // time unit.
        _time += Time.deltaTime;

        if (_time >= 0.1f)
        {
            _time = 0;
            _timeCount++;

            zhizhen.Rotate(Vector3.back * rate * 0.1f);

            if (_timeCount == 10)
            {
                _timeCount = 0;
                currentTime++;
                // Integer division sets the marks; with maxTime 100 a heart is lost at units 70,
                // 90 and 100.
                if (currentTime == maxTime / 10 * 7 ||
                    currentTime == maxTime / 10 * 9 ||
                    currentTime == maxTime)
                {
                    Hurt();
                    if (heart > 0)
                    {
                        // The overlay colour follows the hearts left: listColors[2] at start, then
                        // index 1 and then 0.
                        imageColor.color = listColors[heart - 1];
                    }
                }
            }
        }
    }

    float _time;

    float _timeCount;

    /// <summary>
    /// The sprite swapped is the one at the new heart count, so hearts empty from the last image
    /// back to the first.
    /// </summary>
    void Hurt()
    {
        heart--;
        imageArrHearts[heart].sprite = spriteHeartBorder;

        if (heart == 0)
        {
            UI_ToysGameLose.instance.Init(gameObject);
            UI_ToysGameController.instance.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            UI_ToysGameController.instance.uiCamera.orthographic = false;
        }
    }

}
