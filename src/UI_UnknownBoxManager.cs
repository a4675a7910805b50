/*
 * Drives a three-stage mystery-box quiz behind fog transitions. Init stores the controller and
 * words, then starts LoadingNext on the controller. Each LoadingNext slides the two fog panels in,
 * opens the stage given by index (1, 2, then 3), increments index and slides the fog back out.
 * StarShine shows the star effect for 1.5 s and then runs LoadingNext again to reach the next
 * stage. Done sends a result to the win screen or the lose panel, and Close shuts all stages and
 * hands control back to the controller.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

using Random = UnityEngine.Random;

public class UI_UnknownBoxManager : MonoBehaviour
{
    //第一次打开盲盒  背对着孩子
    public UI_UnKnownBox_First ui_First;
    //第二次打开盲盒  正对着孩子
    public UI_UnKnownBox_Two ui_Two;
    //第三次打开盲盒  拿到手上
    public UI_UnKnownBox_Three ui_Three;
    //失败的界面
    public UI_UnknownShowLose ui_Lose;

    public GameObject starParent;


    public Button buttonClose;

    public Transform fogLeft;
    /// <summary>
    /// Off-screen resting positions of the fog panels, captured after Awake moves them.
    /// </summary>
    Vector2 posLeft;
    public Transform fogRight;
    Vector2 posRight;

    UnKnownBoxController unKnownBox;
    List<Word> list_Words;
    Word wordRandom;
    Coroutine loadingCoroutine;

    /// <summary>
    /// Next stage to open; LoadingNext reads it and then increments it.
    /// </summary>
    int index = 1;

    private void Awake()
    {
        buttonClose.onClick.AddListener(Button_Close);

        // Each panel starts 200 units beyond the canvas width on its own side.
        fogLeft.localPosition = new Vector2(-(Global.canvasSize.x + 200), fogLeft.localPosition.y);
        fogRight.localPosition = new Vector2(Global.canvasSize.x + 200, fogRight.localPosition.y);

        posLeft = fogLeft.transform.localPosition;
        posRight = fogRight.transform.localPosition;
    }

    public void Init(UnKnownBoxController unKnownBox, List<Word> listWords, Word wordRandom)
    {
        this.unKnownBox = unKnownBox;
        list_Words = listWords;
        this.wordRandom = wordRandom;

        index = 1;
        ui_First.gameObject.SetActive(false);

        starParent.SetActive(false);
        // Started on the controller rather than on this object; the handle is kept so Close can
        // stop it.
        loadingCoroutine = unKnownBox.StartCoroutine(LoadingNext());
    }

    public IEnumerator StarShine()
    {
        starParent.SetActive(true);
        // Waits 1.5 s of frame time, yielding every frame, before the stars are hidden.
        float waitTimeMax = 1.5f;
        float _waitTime = 0;


        while (_waitTime < waitTimeMax)
        {
            _waitTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        starParent.SetActive(false);
        StartCoroutine(LoadingNext());
    }
    public IEnumerator LoadingNext()
    {
        gameObject.SetActive(true);

        AudioManager.Play(Global.GlobalFolder, Global.FogComeSound);

        fogLeft.transform.localPosition = posLeft;
        fogRight.transform.localPosition = posRight;

        float fogSpeed = 5;

        while (true)
        {
            // Lerp with a factor of 5 * deltaTime eases each fog panel toward its parent's
            // position. Only the right panel's distance, once under 5 units, ends the loop.
            fogLeft.transform.localPosition = Vector2.Lerp(fogLeft.transform.localPosition, fogLeft.parent.localPosition, fogSpeed * Time.deltaTime);
            fogRight.transform.localPosition = Vector2.Lerp(fogRight.transform.localPosition, fogRight.parent.localPosition, fogSpeed * Time.deltaTime);

            if (Vector2.Distance(fogRight.localPosition, fogRight.parent.localPosition) < 5)
                break;
            yield return new WaitForEndOfFrame();
        }

        if (index == 1)
        {
            // Stage 1 gets a random word from the list, stage 2 the word passed to Init, and stage
            // 3 the whole list. Each later stage hides the one before it.
            ui_First.Init(this, list_Words[Random.Range(0, list_Words.Count)]);
        }
        if (index == 2)
        {
            ui_First.gameObject.SetActive(false);
            ui_Two.Init(this, wordRandom);
        }
        else if (index == 3)
        {
            ui_Two.gameObject.SetActive(false);
            ui_Three.Init(this, list_Words);
        }

        index++;

        AudioManager.Play(Global.GlobalFolder, Global.FogLeaveSound);

        while (true)
        {
            fogLeft.transform.localPosition = Vector2.Lerp(fogLeft.transform.localPosition, posLeft, fogSpeed * Time.deltaTime);
            fogRight.transform.localPosition = Vector2.Lerp(fogRight.transform.localPosition, posRight, fogSpeed * Time.deltaTime);
            if (Vector2.Distance(fogRight.localPosition, posRight) < 5)
                break;
            yield return new WaitForEndOfFrame();
        }
    }

    //答完题目
    public void Done(bool isWin)
    {
        if (isWin)
        {
            // A win removes the box, keyed by the controller's name, from
            // TreasureManager.instance.dicViewObjs and lowers the unknown count by one before the
            // win screen opens.
            TreasureManager.instance.dicViewObjs.Remove(unKnownBox.name);
            DataGameProgress.UpdateUnknownCount(-1);
            UI_GameWin.instance.Init(this);
        }
        else
        {
            ui_Lose.Init(this);
        }
    }

    void Button_Close()
    {
        Global.isOpenUI = false;
        Global.isCanRest = true;
        UI_HintHandController.instance.Close();
        Close(false);
    }
    /// <summary>
    /// isWin defaults to true; the close button and the lose panel pass false.
    /// </summary>
    public void Close(bool isWin = true)
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        ui_First.Close();
        ui_Two.Close();
        ui_Three.Close();
        // The transition started on the controller is stopped through its handle; ones started on
        // this object end when it is deactivated below.
        if (loadingCoroutine != null)
            unKnownBox.StopCoroutine(loadingCoroutine);
        StopCoroutine(LoadingNext());
        AudioManager.PlayBGM(string.Empty, string.Empty, false, true);
        UI_TreasureManager.instance.camMain.enabled = true;
        gameObject.SetActive(false);
        unKnownBox.Close(isWin);
    }
}
