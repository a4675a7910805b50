/*
 * Plays game sound through several channels, each an AudioSource cloned from the audioPlayBox
 * prefab under this object. The channels are a pool of reusable effect sources, one interrupting
 * channel, one queued channel, one background-music channel with fades, and one channel for clips
 * loaded from a path or URL. The public entry points are static and reach the scene object through
 * instance, which Awake sets, so they must not run before that. Channels are created on first use
 * and then reused. Loading from files, draining the queue and fading all run as coroutines on the
 * instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class AudioManager : MonoBehaviour {


    /// <summary>
    /// Set by the most recent Awake; a second AudioManager replaces the first as the target of all
    /// static calls.
    /// </summary>
    private static AudioManager instance;

    private AudioSource audioConflict;
    private AudioSource audioWaitOrder;
    private AudioSource audioBGM;
    private AudioSource audioMusci;
    /// <summary>
    /// Incremented by every PlayBGMAudio call; a fade loop keeps running only while its captured
    /// copy still equals this value.
    /// </summary>
    private int bgmFadeVersion;

    /// <summary>
    /// Static, so the pool outlives a scene reload while the instance it is parented to may not;
    /// sources from a destroyed instance stay in the list until Play or StopAudio prunes them.
    /// </summary>
    private static List<AudioSource> list_Audios = new List<AudioSource>();
    /// <summary>
    /// First-in-first-out queue for the queued channel, created on the first PlayWaitOrder call;
    /// the draining coroutine takes index 0 whenever the channel is idle.
    /// </summary>
    private List<AudioClip> list_WaitOrderClip;

    /// <summary>
    /// Must carry an AudioSource, because every channel is an instance of this prefab parented to
    /// this object.
    /// </summary>
    public GameObject audioPlayBox;

    private void Awake()
    {
        instance = this;
    }

    //依次播放
    public static void Play (string name, string audioName)
    {
        // Sources destroyed with their parent compare equal to null in Unity, so they are dropped
        // before isPlaying is read.
        list_Audios.RemoveAll(a => a == null);
        // The first idle pooled source is reused, and a new one is created only when all are busy,
        // so the pool grows to the peak number of effects playing at once.
        for (int i = 0; i < list_Audios.Count; i++)
        {
            if (!list_Audios[i].isPlaying)
            {
                instance.PlayAudio(list_Audios[i], name, audioName);
                return;
            }
        }
        GameObject g = Instantiate(instance.audioPlayBox, instance.transform);
        AudioSource source = g.GetComponent<AudioSource>();
        // PlayAudio adds the new source to the pool, so it becomes reusable for later calls.
        instance.PlayAudio(source, name, audioName);
    }

    //播放AudioClip
    public static void Play(AudioClip clip)
    {
        list_Audios.RemoveAll(a => a == null);
        for (int i = 0; i < list_Audios.Count; i++)
        {
            if (!list_Audios[i].isPlaying)
            {
                instance.PlayAudio(list_Audios[i], clip);
                return;
            }
        }
        GameObject g = Instantiate(instance.audioPlayBox, instance.transform);
        AudioSource source = g.GetComponent<AudioSource>();
        instance.PlayAudio(source, clip);
    }

    //停止播放声音
    public static void StopAudio (bool isStopConflict = false, bool isStopWait = false , bool isStopBGM = false , bool isStopSE = true)
    {
        // With the defaults only pooled effect sources stop; each other channel stops only when
        // its flag is set and the channel already exists.
        if (isStopSE)
        {
            list_Audios.RemoveAll(a => a == null);
            for (int i = 0; i < list_Audios.Count; i++)
            {
                list_Audios[i].Stop();
            }
        }
        

        if (isStopConflict && instance.audioConflict != null)
            instance.audioConflict.Stop();

        if (isStopWait && instance.audioWaitOrder != null)
        {
            // The queue is emptied first so the draining coroutine does not start the next clip on
            // the following frame.
            if (instance.list_WaitOrderClip != null)
                instance.list_WaitOrderClip.Clear();
            instance.audioWaitOrder.Stop();
        }

        if (isStopBGM && instance.audioBGM != null)
            instance.audioBGM.Stop();
    }

    //真正播放声音
    private void PlayAudio (AudioSource audioSource,string name, string audioname)
    {
        // The Contains check keeps a reused source from being listed twice.
        if (!list_Audios.Contains(audioSource))
            list_Audios.Add(audioSource);
        audioSource.clip = ResourcesManager.LoadAudioClip(name, audioname);
        audioSource.Play();
    }

    private void PlayAudio(AudioSource audioSource, AudioClip clip)
    {
        if (!list_Audios.Contains(audioSource))
            list_Audios.Add(audioSource);
        audioSource.clip = clip;
        audioSource.Play();
    }


    //冲突性播放
    public static void PlayConflict(string name, string audioName,bool isPause = false)
    {
        if (instance.audioConflict == null)
        {
            GameObject g = Instantiate(instance.audioPlayBox, instance.transform);
            instance.audioConflict = g.GetComponent<AudioSource>();
            instance.audioConflict.name = "audioConflict";
        }
        instance.PlayConflictAudio(name, audioName, isPause);
    }

    //传入路径进行播放 存储在本地的音频文件
    public static void PlayConflict(string path, bool isPause = false)
    {
        if (instance.audioConflict == null)
        {
            GameObject g = Instantiate(instance.audioPlayBox, instance.transform);
            instance.audioConflict = g.GetComponent<AudioSource>();
            instance.audioConflict.name = "audioConflict";
        }
        instance.StartCoroutine(instance.PlayConfictMusicFromFile(path, isPause));
    }

    private IEnumerator PlayConfictMusicFromFile(string path, bool isPause)
    {
        // WWW needs the file scheme to read a local path.
        string filePath = "file://" + path;

        WWW www = new WWW(filePath);

        yield return www;

        // If the file is absent, the channel keeps its previous clip, and that clip is played or
        // paused below.
        if (System.IO.File.Exists(path))
        {
            AudioClip ac = www.GetAudioClip();
            audioConflict.clip = ac;
        }

        // With isPause nothing new starts sounding, and a clip already playing on this channel is
        // paused.
        if (!isPause)
        {
            audioConflict.Play();
        }
        else
        {
            audioConflict.Pause();
        }
    }

    public static void PlayConflict(AudioClip clip, bool isPause = false)
    {
        if (instance.audioConflict == null)
        {
            GameObject g = Instantiate(instance.audioPlayBox, instance.transform);
            instance.audioConflict = g.GetComponent<AudioSource>();
            instance.audioConflict.name = "audioConflict";
        }
        instance.PlayConflictAudio(clip, isPause);
    }

    private void PlayConflictAudio(string name, string audioname, bool isPause)
    {
        // An empty name skips loading and only plays or pauses the clip already on the channel; a
        // name whose clip fails to load leaves the channel untouched.
        if (name.Length > 0)
        {
            AudioClip clip = ResourcesManager.LoadAudioClip(name, audioname);
            if (clip != null)
            {
                audioConflict.clip = clip;
            }
            else
                return;
        }
        // Play restarts from the beginning, cutting off whatever this channel was playing.
        if (!isPause)
        {
            audioConflict.Play();
        }
        else
        {
            audioConflict.Pause();
        }
         
    }

    private void PlayConflictAudio(AudioClip clip, bool isPause)
    {
        // Unlike the name overload, a null clip returns without resuming or pausing.
        if (clip != null)
        {
            audioConflict.clip = clip;
        }
        else
            return;
        if (!isPause)
        {
            audioConflict.Play();
        }
        else
        {
            audioConflict.Pause();
        }

    }

    /// <summary>
    /// An interrupting channel never used yet is not playing.
    /// </summary>
    public static bool PlayConflictPlayStatus()
    {
        return instance.audioConflict != null && instance.audioConflict.isPlaying;
    }

    //排队性播放
    public static void PlayWaitOrder(string name , string audioName , bool isClear = false , bool isRightNow = true)
    {
        if (instance.list_WaitOrderClip == null)
        {
            instance.list_WaitOrderClip = new List<AudioClip>();
        }

        // isClear has no effect before the queued channel exists, since nothing can be queued or
        // playing before the first call.
        if (isClear && instance.audioWaitOrder != null)
        {
            if (isRightNow)
            {
                // Stopping the current clip as well lets the clip added below start on the next
                // frame of the draining loop.
                instance.list_WaitOrderClip.Clear();
                instance.audioWaitOrder.Stop();
            }
            else
            {
                // Queued clips are dropped now while the current clip finishes, so the clip added
                // just below plays next.
                instance.list_WaitOrderClip.Clear();
            }
        }
        instance.list_WaitOrderClip.Add(ResourcesManager.LoadAudioClip(name, audioName));
 

        // StartCoroutine runs PlayWaitOrder at once up to its first yield, which creates
        // audioWaitOrder, so later calls see it set and never start a second draining loop.
        if (instance.audioWaitOrder == null)
            instance.StartCoroutine(instance.PlayWaitOrder());
    }

    public static void PlayWaitOrder(AudioClip clip , bool isClear = false, bool isRightNow = true)
    {
        if (instance.list_WaitOrderClip == null)
        {
            instance.list_WaitOrderClip = new List<AudioClip>();
        }
        if (isClear && instance.audioWaitOrder != null)
        {
            if (isRightNow)
            {
                instance.list_WaitOrderClip.Clear();
                instance.audioWaitOrder.Stop();
            }
            else
            {
                instance.list_WaitOrderClip.Clear();
            }
        }

        instance.list_WaitOrderClip.Add(clip);

        if (instance.audioWaitOrder == null)
            instance.StartCoroutine(instance.PlayWaitOrder());
    }

    public static bool PlayWaitOrderPlayStatus()
    {
        if (instance.audioWaitOrder == null)
            return false;
        return instance.audioWaitOrder.isPlaying;
    }

    /// <summary>
    /// Drains list_WaitOrderClip one clip at a time, checking once per frame, so the next clip
    /// starts at most a frame after the previous one ends; the loop lasts as long as the instance.
    /// </summary>
    private IEnumerator PlayWaitOrder()
    {
        if (instance.audioWaitOrder == null)
        {
            GameObject g = Instantiate(instance.audioPlayBox, instance.transform);
            audioWaitOrder = g.GetComponent<AudioSource>();
            instance.audioWaitOrder.name = "audioWaitOrder";
        }

        while (true)
        {
            // Clips added while the channel plays wait their turn, and an empty queue leaves the
            // channel idle until PlayWaitOrder adds more.
            if ( !audioWaitOrder.isPlaying && list_WaitOrderClip.Count > 0)
            {
                audioWaitOrder.clip = list_WaitOrderClip[0];
                audioWaitOrder.Play();
                list_WaitOrderClip.Remove(list_WaitOrderClip[0]);
            }
            yield return new WaitForEndOfFrame();
        }
    }
    
    //网络录音
    public static void PlayInternetAudio(string url ,Action<int> action = null)
    {
        // A single music channel is shared, so each new call replaces the clip of the previous
        // one.
        if (instance.audioMusci == null)
        {
            GameObject g = Instantiate(instance.audioPlayBox, instance.transform);
            instance.audioMusci = g.GetComponent<AudioSource>();
            instance.audioMusci.volume = 1f;
            instance.audioMusci.name = "audioMusic";

        }
        instance.StartCoroutine(instance.PlayMusicByFilePath(url,action));
    }

    //播放网络资源包
    private IEnumerator LoadMusic(string url)
    {
        WWW www = new WWW(url);

        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
        }

        AudioClip ac = www.GetAudioClip(true, true, AudioType.MPEG);

        audioMusci.clip = ac;

        audioMusci.Play();
    }

    //播放本地录音
    private IEnumerator PlayMusicByFilePath(string filePath , Action<int> action = null)
    {
        if (!filePath.Contains("://"))
            filePath = "file://" + filePath;
        WWW www = new WWW(filePath);
        yield return www;
        AudioClip ac = www.GetAudioClip();
        if (www.isDone)
        {
            audioMusci.clip = ac;
            audioMusci.Play();
            if (action != null)
            {
                // The callback gets the length truncated to whole seconds, e.g. a 12.8 s clip
                // reports 12.
                action((int)ac.length);
            }
        }
    }

    public static void AudioMusciPause()
    {
        if (instance.audioMusci != null)
            instance.audioMusci.Pause();

        
    }

    public static void AudioMusciPlay()
    {
        if (instance.audioMusci != null)
            instance.audioMusci.Play();
    }

    public static void AudioMuscLoop(bool isLoop)
    {
        if (instance.audioMusci != null)
            instance.audioMusci.loop = isLoop;
    }

    /// <summary>
    /// Returns 0 until the music channel exists, otherwise the playback position in seconds.
    /// </summary>
    public static float GetMusicAudioTime()
    {
        if (instance.audioMusci == null)
            return 0;
        return instance.audioMusci.time;
    }

    public static void ClearAudioMusic()
    {
        if (instance.audioMusci != null)
            instance.audioMusci.clip = null;

    }

    //播放背景播放 - 循环
    public static void PlayBGM (string name,string audioName,bool isUpVolume = false,bool isLoop =true)
    {
        if (instance.audioBGM == null)
        {
            GameObject g = Instantiate(instance.audioPlayBox, instance.transform);
            instance.audioBGM = g.GetComponent<AudioSource>();
            // This loop value only matters for the new source; the line after the block applies
            // the caller's choice on every call.
            instance.audioBGM.loop = true;
            instance.audioBGM.name = "AudioBGM";
        }
        instance.audioBGM.loop = isLoop;
        instance.StartCoroutine(instance.PlayBGMAudio(null, name, audioName, isUpVolume));
    }

    public static void PlayBGM(AudioClip clip, bool isUpVolume, bool isLoop = true)
    {
        if (instance.audioBGM == null)
        {
            GameObject g = Instantiate(instance.audioPlayBox, instance.transform);
            instance.audioBGM = g.GetComponent<AudioSource>();
            instance.audioBGM.loop = true;
            instance.audioBGM.name = "AudioBGM";
        }
        instance.audioBGM.loop = isLoop;
        instance.StartCoroutine(instance.PlayBGMAudio(clip, string.Empty, string.Empty, isUpVolume));
    }

    private IEnumerator PlayBGMAudio(AudioClip clip, string name, string audioname, bool isUpVolume)
    {
        // Capturing the new version makes any older fade loop stop at its next check.
        int version = ++bgmFadeVersion;
        // A named clip or a passed clip starts at volume 0 and always fades in, whatever
        // isUpVolume was; an empty name with a null clip keeps the current clip.
        if (name.Length > 0)
        {
            audioBGM.clip = ResourcesManager.LoadAudioClip(name, audioname);
            audioBGM.volume = 0;
            audioBGM.Play();
            isUpVolume = true;
        }
        else if (clip != null)
        {
            audioBGM.clip = clip;
            audioBGM.volume = 0;
            audioBGM.Play();
            isUpVolume = true;
        }

        // With no new clip, true resumes the current clip and raises its volume from the current
        // level, and false fades it out.
        if (isUpVolume)
        {
            audioBGM.Play();
            // Volume rises by deltaTime per frame, so 0 to 0.3 takes about 0.3 s. A newer call ends
            // an older call's fade.
            while (audioBGM.volume <0.3f && version == bgmFadeVersion)
            {
                audioBGM.volume += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            // Falling by deltaTime per frame, a volume of 0.3 reaches 0.01 in about 0.29 s.
            while (audioBGM.volume > 0.01f && version == bgmFadeVersion)
            {
                audioBGM.volume -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            // A newer call may have started its own clip, and skipping Stop keeps that clip
            // playing.
            if (version == bgmFadeVersion)
                audioBGM.Stop();
        }

    }




}
