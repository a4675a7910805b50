/*
 * Runs a play-time limit that persists across scenes. Update adds up active play time, and once
 * the chosen interval is passed it saves a rest end time as "HH:mm" through DataUserSetting.
 * Resting then arms a short wait, and Update calls Rested once resting is allowed. Rested blocks
 * the UI, plays sleep audio and returns to the main scene. Relieve undoes all of this and stores
 * "00:00" as the rest end time, which Refresh reads as "not resting". Refresh reloads the stored
 * setting, so a rest saved earlier resumes after a restart.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_MainRestManager : MonoBehaviour
{

    public static UI_MainRestManager instance;
    public Button buttonDragon;
    public Button buttonClock;
    public Transform transZhen;
    public GameObject sleepObj;
    public Image imageRange;
    public Button buttonParentCenter;

    private GameObject objBG;
    private UserSetting us;
    /// <summary>
    /// Maps the IntervalType values to seconds of play allowed, for example THIRTY to 1800.
    /// us.UseInterval must be one of these three keys, or the lookup in Update throws.
    /// </summary>
    private Dictionary<int, int> dicInterval;

    private DateTime pauseDate;
    private DateTime now;
    public bool isRestTime;
    public bool isResting;
    private bool isWaitingRest;

    /// <summary>
    /// Update uses this to run its rest checks only once every interval seconds instead of every
    /// frame.
    /// </summary>
    private float _timeInterval;
    /// <summary>
    /// Seconds of play counted since the last Relieve. It is not counted while resting, while a
    /// rest is due, or while the parent centre is open.
    /// </summary>
    public float _time;
    private float _timeWait;
    /// <summary>
    /// Length of a rest in seconds, added to the current time to form pauseDate.
    /// </summary>
    public int restTime = 60;
    private int interval = 5;
    private float waitInterval = .5f;

    private void Awake()
    {
        instance = this;
        objBG = transform.GetChild(0).gameObject;
        objBG.gameObject.SetActive(false);

        dicInterval = new Dictionary<int, int>();
        dicInterval.Add((int)IntervalType.FIFTEEN, 15 * 60);
        dicInterval.Add((int)IntervalType.THIRTY, 30 * 60);
        dicInterval.Add((int)IntervalType.ONEHOUR, 60 * 60);
        // The object survives scene loads, so the play timer keeps running and Rested can load the
        // main scene from any other scene.
        DontDestroyOnLoad(this.gameObject);
        buttonDragon.onClick.AddListener(AudioHint);
        buttonClock.onClick.AddListener(Check);
        buttonParentCenter.onClick.AddListener(Show);
        buttonParentCenter.gameObject.SetActive(false);
    }

    private void Show()
    {
        UI_ParentCentre_Verification.instance.Show((int)VoiceVerificationTarget.NONE, true,false);
    }

    private void AudioHint()
    {
        AudioManager.PlayConflict(GlobalResourcesPath.GetPersonalCenterAudioPath(), Global.XiaolongShuiJiaoSound, false);
    }

    private void Check()
    {
        UI_ParentCentre_Verification.instance.Show((int)VoiceVerificationTarget.DEVICE, true,true);
    }

	void Start () {
        Refresh();
    }


    /// <summary>
    /// Parsing an "HH:mm" string gives today's date at that minute, so both now and pauseDate
    /// compare only by time of day at minute precision. A stored value other than "00:00" means a
    /// rest is still in progress and is resumed. Otherwise a rest starts only if isRestTime is set;
    /// if not, the rest state is cleared.
    /// </summary>
    public void Refresh()
    {
        us = DataUserSetting.GetUserSetting();
        pauseDate = DateTime.Parse(us.PauseTime);
        now = DateTime.Parse(DateTime.Now.ToString("HH:mm"));
        isResting = us.PauseTime.Equals("00:00") ? false : true;
        sleepObj.SetActive(true);
        if (isResting)         //是否已经在休息
        {
            Resting(true);
        }
        else
        {
            if (isRestTime)    //达到休息时间间隔
            {
                Resting(true);
            }
            else
            {
                Relieve();
            }
          
        }
    }

    /// <summary>
    /// 进入休眠
    /// </summary>
    private void Resting(bool isRest)
    {
        isWaitingRest = isRest;
        // Setting the wait to its full interval means the first following Update passes the timer
        // check at once rather than half a second later.
        _timeWait = waitInterval;
        if (!isRest)
        {
            Close();
        }  
    }
    /// <summary>
    /// 已经休息
    /// </summary>
    private void Rested()
    {
        isWaitingRest = false;
        objBG.SetActive(true);        //阻挡UI点击  
        Global.isOpenUI = true;
        Global.isBeginResting = true;
        buttonParentCenter.gameObject.SetActive(true);
        AudioManager.PlayBGM(GlobalResourcesPath.GetPersonalCenterAudioPath(), Global.XiaoLongSleepBGM, true);
        AudioHint();
        string sceneName = SceneManager.GetActiveScene().name;
        // Rested loads the main scene only when the active scene is not already named "Main".
        if (!sceneName.Equals("Main"))
        {      
            LoadSceneManager.LoadScene(Global.Scene_Main);
        }
    }
    /// <summary>
    /// 关闭休息遮挡
    /// </summary>
    private void Close()
    {
        AudioManager.PlayBGM(string.Empty, string.Empty);
        objBG.SetActive(false);
        buttonParentCenter.gameObject.SetActive(false);
        Global.isOpenUI = false;
    }


    /// <summary>
    /// 解除休息
    /// </summary>
    public void Relieve()
    {
        AudioManager.PlayBGM(string.Empty, string.Empty);
        _time = 0;
        Global.isBeginResting = false;
        buttonParentCenter.gameObject.SetActive(false);
        isRestTime = false;
        isResting = false;
        Resting(false);
        DataUserSetting.SetResting("00:00");
    }



    /// <summary>
    /// While a rest is pending, it checks every waitInterval seconds and applies the rest only when
    /// Global.isCanRest is true and the parent centre is closed. Otherwise it counts play time and,
    /// every interval seconds, either ends or starts a rest.
    /// </summary>
    void Update()
    {
        if (isWaitingRest)
        {
            _timeWait += Time.deltaTime;
            if (_timeWait < waitInterval)
            {
                return;
            }
            _timeWait = 0;
            if (!Global.isCanRest)
            {
                return;
            }
            if (Global.isInParentCentre)
            {
                return;
            }
            Rested();
            return;
        }
        if (!Global.isInParentCentre && !isResting && !isRestTime)
        {
            _time += Time.deltaTime;
        }
      
        _timeInterval += Time.deltaTime;
        if (_timeInterval < interval)
        {
            return;
        }
        _timeInterval = 0;
        if (isResting)
        {
            now = DateTime.Parse(DateTime.Now.ToString("HH:mm"));
            // Example: a rest started at 10:00:30 gives pauseDate 10:01:30. now is truncated to
            // whole minutes, so this first holds at 10:02.
            if (now> pauseDate)     //休息时间结束
            {
                isResting = false;
                Relieve();
            }

        }
        else
        {
            // Example: with THIRTY selected, a rest starts on the first 5-second check after _time
            // passes 1800 seconds.
            if (dicInterval[us.UseInterval] < _time)  //进入休息时间
            {
                pauseDate = DateTime.Now.AddSeconds(restTime);
                isResting = true;
                DataUserSetting.SetResting(pauseDate.ToString("HH:mm"));
                Resting(true);
            }
        }
    }

}
