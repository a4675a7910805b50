/*
 * Provides the shared countdown every toy game waits on: Init sets isBegin and shows the count,
 * and Update ticks it down each second to GO, then hides itself and clears isBegin. The game
 * managers check isBegin before doing anything. It also turns a game's remaining hearts into
 * random food rewards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏类【玩具】--控制器
/// </summary>
public class UI_ToysGameController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the game managers reach the canvas, camera and countdown through it.
    /// </summary>
    public static UI_ToysGameController instance;
    /// <summary>
    /// 音效
    /// </summary>
    public AudioClip clipBGM;
    /// <summary>
    /// 画布
    /// </summary>
    public Canvas canvas;
    /// <summary>
    /// 相机
    /// </summary>
    public Camera uiCamera;
    /// <summary>
    /// 音频-开始计时
    /// </summary>
    public AudioClip clipTimecount;

    /// <summary>
    /// 是否开始游戏（UI是否展示）
    /// </summary>
    [HideInInspector]
    public bool isBegin;
    /// <summary>
    /// 倒计时时间--记录
    /// </summary>
    private float _timeCountdown;
    /// <summary>
    /// 倒计时
    /// </summary>
    private int countdownTime = 4;
    private bool isWaitBegin;
    private float _timeWait;
    private Text textCountdown;
    private void Awake()
    {
        instance = this;
        textCountdown = GetComponentInChildren<Text>();
    }
    /// <summary>
    /// 开启倒计时
    /// </summary>
    /// <param name="isReback">是否重新开始--暂停恢复</param>
    public void Init(bool isReback = false)
    {
        // A fresh start shows 4, waits an extra second before the tick sound and starts the music;
        // a resume (isReback) shows 3 and plays the sound at once.
        isBegin = true;
        _timeCountdown = 0f;
        countdownTime = 4;
        _timeWait = 0;
        isWaitBegin = true;
        if (isReback)
        {
            isWaitBegin = false;
            AudioManager.PlayConflict(clipTimecount, false);
            countdownTime = 3;
        }
        else
        {
            AudioManager.PlayBGM(clipBGM, true, true);
        }
        textCountdown.text = countdownTime.ToString();
        gameObject.SetActive(true);
    }
    private void Start()
    {
        // The object stays hidden until a game calls Init.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 获得后台配置的道具
    /// </summary>
    /// <param name="heart"></param>
    /// <returns></returns>
    public List<int> GetItem(int heart)
    {
        // Draws heart items at random from the food list, repeats allowed, and adds each one to
        // the player's props and to Global.listItems; a heart of 0 gives an empty list.
        List<SzProps> listItem = DataItem.GetItemsByTypeID(ItemType.Food);
        List<int> listTemp = new List<int>();
        for (int i = 0; i < heart; i++)
        {
            int id = listItem[Random.Range(0, listItem.Count)].id;
            listTemp.Add(id);
            DataUserProps.ModifyUserItem(id, 1);
            MainItemSettlement mainTemp = new MainItemSettlement
            {
                id = id,
                itemSettlement = ItemSettlement.Item
            };
            Global.listItems.Add(mainTemp);
        }
        return listTemp;
    }
    /// <summary>
    /// 倒计时
    /// </summary>
    private void Update()
    {
        if (isBegin)
        {
            // During the first-second wait the countdown keeps accumulating as well, so the wait
            // does not delay the numbers.
            if (isWaitBegin)
            {
                _timeWait += Time.deltaTime;
                if (_timeWait > 1)
                {
                    AudioManager.PlayConflict(clipTimecount, false);
                    _timeWait = 0f;
                    isWaitBegin = false;
                    return;
                }
            }
            _timeCountdown += Time.deltaTime;
            // From 4 the text shows 3, 2, 1 and GO, and then the object hides and isBegin clears,
            // about five seconds in all; from 3 it takes about four.
            if (_timeCountdown > 1f)
            {
                _timeCountdown = 0f;
                countdownTime--;
                if (countdownTime == 0)
                {
                    textCountdown.text = "GO";
                }
                else if (countdownTime == -1)
                {
                    gameObject.SetActive(false);
                    isBegin = false;
                }
                else
                {
                    textCountdown.text = countdownTime.ToString();
                }
            }
        }
    }
}
