/*
 * Full-screen video player UI built around a MediaPlayer found in the scene. Init opens a file or
 * URL with autoplay, shows the top and bottom bars and a spinner, and WaitLoad polls until a
 * duration is known. Update then keeps the progress slider and the mm:ss text in sync, closes the
 * player when the shown time reaches the duration, and hides the bars after 3 s without
 * interaction. Most controls reset that timer. The seek slider's down, drag and up handlers pause,
 * seek and resume playback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RenderHeads.Media.AVProVideo;

public class VideoManager : MonoBehaviour
{
    public static VideoManager instance;

    DisplayUGUI displayUGUI;
    MediaPlayer mediaPlayer;

    /// <summary>
    /// Only a main instance hides itself in Start; only a non-main instance clears Global.isOpenUI
    /// and resumes treasure audio in Close.
    /// </summary>
    public bool isMain = true;

    public Button buttonClose;
    public Button buttonWake;
    public Button buttonPlay;
    public Text textName;
    Image imageButtonPlay;
    public Sprite spritePause;

    Sprite spritePlay;
    public Text textTime;
    public Slider sliderProgress;

    public Transform transFormTop;
    public Transform transformBottom;

    public GameObject gameObjLoad;
    bool isWake;

    /// <summary>
    /// Used both as degrees per frame for the spinner and as units per frame for the bar slide.
    /// </summary>
    float speed = 15;
    const float _timeWaitCloseMax = 3;

    /// <summary>
    /// Shown positions of the bars, read on the first Init; zero means they have not been read yet.
    /// </summary>
    float topY;
    float bottomY;


    float duration;
    string durationStr;


    /// <summary>
    /// Last value Update wrote to the slider. A seek happens only when the slider differs from it,
    /// which means the user moved it.
    /// </summary>
    float _setVideoSeekSliderValue;
    bool isMoveing;
    float _timeWaitClose;

    /// <summary>
    /// Whether playback was running when a scrub began, so it can resume on release.
    /// </summary>
    bool _wasPlayingOnScrub;
    // Use this for initialization
    void Awake()
    {
        instance = this;
        //拿到播放器
        displayUGUI = GetComponentInChildren<DisplayUGUI>();
        // The DisplayUGUI child is pointed at the scene's MediaPlayer, and this script drives that
        // same player.
        displayUGUI._mediaPlayer = FindObjectOfType<MediaPlayer>();
        mediaPlayer = displayUGUI._mediaPlayer;


        ///给按钮添加事件监听
        buttonClose.onClick.AddListener(Close);
        buttonWake.onClick.AddListener(Wake);
        buttonPlay.onClick.AddListener(Play);
        imageButtonPlay = buttonPlay.GetComponent<Image>();
        // The sprite set in the scene is the play image; Play swaps between it and spritePause.
        spritePlay = imageButtonPlay.sprite;
    }
    // Use this for initialization
    void Start()
    {
        //刚开始的时候隐藏;
        if (isMain)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 初始化视频播放器; 传入的参数是视频的URL(也可以是文件地址);
    /// </summary>
    /// <param name="url"></param>
    /// <param name="name"></param>
    public void Init(string url, string name)
    {
        Global.isOpenUI = true;

        // The video opens with autoplay, so the button shows spritePlay while it plays.
        mediaPlayer.OpenVideoFromFile(mediaPlayer.m_VideoLocation, url, true);

        gameObject.SetActive(true);

        gameObjLoad.SetActive(true);

        isWake = true;
        //设置名称;

        _timeWaitClose = 0;

        textName.text = name;
        if (topY == 0)
        {
            topY = transFormTop.localPosition.y;
            bottomY = transformBottom.localPosition.y;
        }
        transFormTop.localPosition = new Vector2(0, topY);
        transformBottom.localPosition = new Vector2(0, bottomY);

        // Keeps the screen awake during playback; Close restores the system setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        _setVideoSeekSliderValue = 0;
        sliderProgress.value = 0;
        imageButtonPlay.sprite = spritePlay;
        StartCoroutine(WaitLoad());
    }

    IEnumerator WaitLoad()
    {
        // Spins the first child of the loading object every frame until the player reports a
        // non-zero duration.
        while (mediaPlayer.Info.GetDurationMs() == 0)
        {
            yield return new WaitForEndOfFrame();
            duration = mediaPlayer.Info.GetDurationMs();
            gameObjLoad.transform.GetChild(0).Rotate(Vector3.forward * speed);
        }

        gameObjLoad.SetActive(false);
        durationStr = Calculation(duration);
    }
    void Update()
    {
        // Nothing is synced until WaitLoad has a duration, which also avoids dividing by zero.
        if (mediaPlayer.Control.IsPlaying() && duration != 0)
        {
            float currenttime = mediaPlayer.Control.GetCurrentTimeMs();



            float value = Mathf.Clamp(currenttime / duration, 0, 1);


            string time = Calculation(currenttime);
            textTime.text = time + "/" + durationStr;
            _setVideoSeekSliderValue = value;
            sliderProgress.value = value;

            // The comparison is at whole-second precision, so playback closes once its rounded
            // time matches the rounded duration.
            if (time.Equals(durationStr))
            {
                //自动退出;
                Close();
            }
        }
        // While the bars are shown, 3 s without interaction makes Wake slide them away.
        if (isWake)
        {
            _timeWaitClose += Time.deltaTime;
            if (_timeWaitClose > _timeWaitCloseMax)
            {
                _timeWaitClose = 0;
                Wake();
            }
        }
    }

    /// <summary>
    /// 计算时间;
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    string Calculation(float value)
    {
        // Converts milliseconds to rounded seconds, then to zero-padded minutes and seconds. For
        // example, 125400 ms gives 125 s and "02:05". Minutes above 99 keep all their digits.
        int time = Mathf.RoundToInt(value / 1000);
        string m = (time / 60).ToString();
        string s = (time % 60).ToString();
        m = m.PadLeft(2, '0');
        s = s.PadLeft(2, '0');
        return m + ":" + s;
    }

    /// <summary>
    /// 播放暂停;
    /// </summary>
    void Play()
    {
        // spritePause is shown while playback is paused, so seeing it means playback should
        // resume.
        if (imageButtonPlay.sprite == spritePause)
        {
            imageButtonPlay.sprite = spritePlay;
            mediaPlayer.Play();
        }
        else
        {
            imageButtonPlay.sprite = spritePause;
            mediaPlayer.Pause();
        }
        _timeWaitClose = 0;

    }
    //隐藏
    void Wake()
    {
        // Presses during a slide are ignored, so the bars never run two animations at once.
        if (isMoveing)
            return;
        isWake = !isWake;
        _timeWaitClose = 0;
        isMoveing = true;
        StartCoroutine(View());
    }
    IEnumerator View()
    {
        // Hidden positions are 150 units beyond the shown ones: up for the top bar and down for
        // the bottom bar. Only the top bar's distance ends the loop, and then both bars are
        // snapped into place.
        Vector2 topVec = isWake ? new Vector2(0, topY) : new Vector2(0, topY + 150);
        Vector2 bottomVec = isWake ? new Vector2(0, bottomY) : new Vector2(0, bottomY - 150);
        while (Vector2.Distance(transFormTop.localPosition, topVec) > 1)
        {
            transFormTop.localPosition = Vector2.MoveTowards(transFormTop.localPosition, topVec, speed);
            transformBottom.localPosition = Vector2.MoveTowards(transformBottom.localPosition, bottomVec, speed);
            yield return new WaitForEndOfFrame();
        }
        transFormTop.localPosition = topVec;
        transformBottom.localPosition = bottomVec;
        isMoveing = false;
    }
    //关闭
    void Close()
    {
        mediaPlayer.Pause();
        mediaPlayer.CloseVideo();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        // Sets the frame rate to Global.Fps when the player closes.
        Application.targetFrameRate = Global.Fps;

        gameObject.SetActive(false);
        if (!isMain)
        {
            Global.isOpenUI = false;
            TreasureManager.instance.PlayAudio();
        }
    }

    public void OnVideoSeekSlider()
    {
        if (sliderProgress.value != _setVideoSeekSliderValue)
        {
            // The slider value, from 0 to 1, is scaled by the duration in milliseconds.
            mediaPlayer.Control.Seek(sliderProgress.value * duration);
            float currenttime = mediaPlayer.Control.GetCurrentTimeMs();
            string time = Calculation(currenttime);
            textTime.text = time + "/" + durationStr;
            _timeWaitClose = 0;
        }
    }
    public void OnVideoSliderUp()
    {
        //如果此时视频再播放，继续播放。
        if (_wasPlayingOnScrub)
        {
            mediaPlayer.Control.Play();
            _wasPlayingOnScrub = false;
        }

        _timeWaitClose = 0;
    }


    public void OnVideoSliderDown()
    {
        //拖动视频的时候暂停
        _wasPlayingOnScrub = mediaPlayer.Control.IsPlaying();
        // Pauses playback while scrubbing, and OnVideoSliderUp resumes it only if it was playing
        // when the scrub began.
        if (_wasPlayingOnScrub)
        {
            mediaPlayer.Control.Pause();
        }

        _timeWaitClose = 0;
    }
}
