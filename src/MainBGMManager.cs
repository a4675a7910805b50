/*
 * Cycles the scene's background music through listBGMs on each tap, with one silent state after
 * the last track, and saves the choice through DataGameProgress so the next load resumes it.
 * currentIndex always points at the track after the one playing: Play uses it and then increments
 * it, and Stop resets it to 0. A tap is ignored while any of the three UI flags is set or during
 * the one-second lockout that WaitClick sets after each tap. Update pauses and mutes the source
 * while the main UI is open and restores it afterwards, but does nothing once stopped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainBGMManager : MonoBehaviour 
{
    public List<AudioClip> listBGMs;
    public GameObject effectObj;

    private Animator anima;
    private AudioSource audioSource;
    private Vector2 clickPos;
    private int currentIndex;
    private bool isEndPlay;
    private float _timeClick;

    private Color red = new Color(0.8f, 0, 0, 1);
    private Color green = new Color(0, 0.8f, 0, 1);

    private int clickInterval = 1;
    private bool isCanClick=true;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        anima = GetComponent<Animator>();
        // The saved value is either -1 for silence or an index that Play reads directly, so it has
        // to be below listBGMs.Count.
        currentIndex = DataGameProgress.GetGameProgress().currentBGM;
        if(currentIndex==-1)
        {
            Stop();
        }
        else
        {
            Play();
        }
    }
    
    void OnMouseDown()
    {
        clickPos = Input.mousePosition;
    }

    void OnMouseUp()
    {
        if (Global.isOpenUI||Global.isOpenFuxiUI || Global.isOpenVerificationUI || !isCanClick) return;
        if (Vector2.Distance(clickPos, Input.mousePosition) <= Global.ClickOffset)
        {
            AudioManager.Play(Global.GlobalFolder, Global.Click2Sound);
            // Example with three clips: taps starting from track 0 play 1, then 2, then at index 3
            // save -1 and stop, and the next tap plays 0 again. The saved value always equals the
            // track now playing.
            if (currentIndex < listBGMs.Count)
            {
                DataGameProgress.UpdateCurrentBGM(currentIndex);
                Play();
                StartCoroutine(WaitClick());
            }
            else
            {
                DataGameProgress.UpdateCurrentBGM(-1);
                Stop();
                StartCoroutine(WaitClick());
            }

        }
    }
    IEnumerator WaitClick()
    {
        _timeClick = 0;
        isCanClick = false;
        while (_timeClick < clickInterval)
        {
            _timeClick += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        isCanClick = true;
    }
    void Play()
    {
        effectObj.SetActive(true);
        audioSource.clip = listBGMs[currentIndex];
        audioSource.Play();
        currentIndex++;
        isEndPlay = false;
        StartCoroutine(PlayAnimation());
    }

    void Stop()
    {
        effectObj.SetActive(false);
        isEndPlay = true;
        audioSource.Stop();
        currentIndex = 0;
        anima.SetBool("isPlay", false);
    }

    IEnumerator PlayAnimation()
    {
        // Clearing isPlay for one frame before setting it gives the animator a false-to-true
        // change even when the flag was already true.
        anima.SetBool("isPlay", false);
        yield return new WaitForEndOfFrame();
        anima.SetBool("isPlay", true);
    }

    void Update()
    {
        if (isEndPlay) return;
        if (Global.isOpenUI)
        {
            if (audioSource.isPlaying)
            {
                audioSource.Pause();
            }
            // Each loop finishes within this one Update call, leaving the volume just under 0.01
            // here or at about 0.3 below.
            while (audioSource.volume > 0.01f)
            {
                audioSource.volume -= Time.deltaTime;
            }
        }
        else
        {
            if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }
            while (audioSource.volume < 0.3f)
            {
                audioSource.volume += Time.deltaTime;
            }
        }
    }
}
