/*
 * Runs a two-stage word round with four bottles and then four boxes. Init lifts the shared canvas
 * and a perspective uiCamera by 300 units and resets HurtMesh to visible red and BengdaiMesh to
 * hidden, fully transparent white. It then picks a target word and deals the first row. Answers
 * arrive through HandleGame, which plays the animal's right or fail state, ends the round at two
 * rights or two errors, and otherwise sends the non-matching items down. The win and lose
 * coroutines open the result screen and report a status to the QiongqiController, and Done undoes
 * the lift and the render-mode change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_AnimalQiongQiManager : MonoBehaviour
{
    /// <summary>
    /// A value of 1 deals to ui_BottleArrs; any other value hides the bottles and deals to ui_Boxs.
    /// </summary>
    public int index = 1;

    public GameObject obj_Bottles;
    public GameObject obj_Boxs;

    public UI_BottleController[] ui_BottleArrs;
    public UI_BoxController[] ui_Boxs;

    public Button buttonHint;
    public Text textHintPinyin, textHintWord;
    [HideInInspector]
    public UI_AnimalBandageController ui_Bandage;
    [HideInInspector]
    public UI_AnimalSwabController ui_Swab;

    public Animator anima;
    public MeshRenderer HurtMesh;
    public MeshRenderer BengdaiMesh;

    /// <summary>
    /// UI_AnimalBandageController raises this before calling HandleGame(true); reaching two ends
    /// the round as a win.
    /// </summary>
    public int rightCount;
    private int errorCount;

    private Word word;
    private Word[] words;

    private Canvas canvas;

    [HideInInspector]
    public Camera uiCamera;

    private QiongqiController qiongqiController;

    void Awake()
    {
        buttonHint.onClick.AddListener(Hint);

        ui_BottleArrs = new UI_BottleController[4];
        ui_Boxs = new UI_BoxController[4];
        for (int i = 0; i < 4; i++)
        {
            ui_BottleArrs[i] = obj_Bottles.transform.GetChild(i).GetComponent<UI_BottleController>();
            ui_Boxs[i] = obj_Boxs.transform.GetChild(i).GetComponent<UI_BoxController>();
        }
    }

    /// <summary>
    /// Init may also call Start when Init runs first; either way, the camera and canvas come from
    /// UI_TreasureManager.
    /// </summary>
    void Start()
    {
        uiCamera = UI_TreasureManager.instance.uiCamera;
        canvas = UI_TreasureManager.instance.GetComponent<Canvas>();

        ui_Bandage.gameObject.SetActive(false);
        ui_Swab.gameObject.SetActive(false);
    }

    private void Hint()
    {
        AudioManager.Play(Global.GlobalFolder, Global.ClickSound);
        AudioManager.Play(TreasureManager.instance.GetClip(word.sort));
    }

    public void Init(QiongqiController qiongqiController,Word[] words)
    {
        UI_TreasureManager.instance.starsTransform.SetActive(false);
        if (canvas == null)
        {
            Start();
        }

        uiCamera.orthographic = false;
        canvas.renderMode = RenderMode.WorldSpace;
        canvas.transform.position =new Vector3(canvas.transform.position.x, canvas.transform.position.y + 300, canvas.transform.position.z);
        uiCamera.transform.position = new Vector3(uiCamera.transform.position.x, uiCamera.transform.position.y + 300, uiCamera.transform.position.z);

        this.qiongqiController = qiongqiController;
        this.words = words;
        rightCount = 0;
        errorCount = 0;

        index = 1;

        HurtMesh.gameObject.SetActive(true);
        HurtMesh.material.color = Color.red;
        BengdaiMesh.gameObject.SetActive(false);
        // Alpha 0 is the starting point of the bandage fade, which finishes once alpha passes
        // 0.98.
        BengdaiMesh.material.color = new Color(1, 1, 1, 0);

        anima.gameObject.SetActive(true);

        word = words[UnityEngine.Random.Range(0, words.Length)];
        textHintPinyin.text = word.pinyin;
        textHintWord.text = word.word;
        // Clears every state flag left over from a previous round before the animal is shown
        // again.
        anima.SetBool("isBetter",false);
        anima.SetBool("isRight", false);
        anima.SetBool("isFail", false);
        anima.SetBool("isWorse", false);
        obj_Bottles.SetActive(true);
        obj_Boxs.SetActive(false);
        gameObject.SetActive(true);

        RandomWordSort();
    }

    private void RandomWordSort()
    {
        AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.TwoSound, false, true);
        AudioManager.PlayWaitOrder(TreasureManager.instance.GetClip(word.sort), false, true);

        List<int> randomNumbers = Global.GetRandomList(4);

        if (index == 1)
        {
            for (int i = 0; i < 4; i++)
            {
                // The flag is true only for the item whose word equals the target with ==.
                ui_BottleArrs[i].Init(this, words[randomNumbers[i]], words[randomNumbers[i]] == word);
            }
        }
        else
        {
            if (obj_Bottles.activeSelf)
            {
                obj_Bottles.SetActive(false);
                obj_Boxs.SetActive(true);
            }
            for (int i = 0; i < 4; i++)
            {
                ui_Boxs[i].Init(this, words[randomNumbers[i]], words[randomNumbers[i]] == word);
            }
        }
    }

    public void HandleGame(bool isRight)
    {
        // CloseAnima raises errorCount before its first yield, so CheckGame already sees a wrong
        // answer.
        StartCoroutine(CloseAnima(isRight));
        if (CheckGame())
        {
            return;
        }

        if (index == 1)
        {
            // On a right answer the matching bottle stays; otherwise all four go down.
            for (int i = 0; i < 4; i++)
            {
                if (ui_BottleArrs[i].isReally && isRight)
                {
                    continue;
                }
                StartCoroutine(ui_BottleArrs[i].MoveDown());
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                if (ui_Boxs[i].isReally && isRight)
                {
                    continue;
                }
                StartCoroutine(ui_Boxs[i].MoveDown());
            }
        }
    }

    /// <summary>
    /// After a 0.3-second delay, holds the right or fail state for two seconds and then clears
    /// both. On two errors, EndFailGame sets isWorse at 0.6 seconds while this state is still held.
    /// </summary>
    private IEnumerator CloseAnima(bool isRight)
    {
        if (isRight)
        {
            yield return new WaitForSeconds(0.3f);
            anima.SetBool("isFail", false);
            anima.SetBool("isRight", true);
        }
        else
        {
            errorCount++;
            yield return new WaitForSeconds(0.3f);
            anima.SetBool("isRight", false);
            anima.SetBool("isFail", true);
        }
        yield return new WaitForSeconds(2f);
        anima.SetBool("isRight", false);
        anima.SetBool("isFail", false);
    }

    private bool CheckGame()
    {
        // Wins are checked before errors. isBetter replaces the short right and fail states, and
        // EndRightGame ends the round about 4.1 seconds later.
        if (rightCount == 2)
        {
            AudioManager.Play(Global.GlobalFolder, Global.StoneRightSound);
            anima.SetBool("isRight", false);
            anima.SetBool("isFail", false);
            anima.SetBool("isBetter", true);
            StartCoroutine(EndRightGame());
            return true;
        }
        else if (errorCount == 2)
        {
            StartCoroutine(EndFailGame());
            return true;
        }
        else
        {
            return false;
        }
    }

    private IEnumerator EndRightGame()
    {
        // The stars show for 1.5 seconds, then 2.6 more seconds pass before the animal is hidden
        // and the result screen opens.
        UI_TreasureManager.instance.starsTransform.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        UI_TreasureManager.instance.starsTransform.SetActive(false);
        yield return new WaitForSeconds(2.600f);
        anima.SetBool("isBetter", false);
        anima.gameObject.SetActive(false);
        UI_GameWin.instance.Init(word, this);
        AudioManager.Play(Global.GlobalFolder, Global.WinSound);
        qiongqiController.ChangeStatus(2);
    }

    private IEnumerator EndFailGame()
    {
        yield return new WaitForSeconds(0.6f);
        anima.SetBool("isRight", false);
        anima.SetBool("isFail", false);
        anima.SetBool("isWorse", true);
        yield return new WaitForSeconds(1f);
        AudioManager.Play(Global.GlobalFolder, Global.AnimalFailSound);
        yield return new WaitForSeconds(1f);
        anima.SetBool("isWorse", false);
        anima.gameObject.SetActive(false);
        UI_GameLose.instance.Init(word, this);
        AudioManager.Play(Global.GlobalFolder, Global.LoseSound);
        // Status 3 is reported on this lose path; the win path reports 2.
        qiongqiController.ChangeStatus(3);
    }

    public void NextGame()
    {
        // Clears the reaction states before dealing the next set; the target word and both counts
        // are kept.
        anima.SetBool("isRight", false);
        anima.SetBool("isFail", false);
        RandomWordSort();
    }

    public void Done()
    {
        // Reverses the 300-unit lift and the world-space mode set in Init.
        canvas.transform.position = new Vector3(canvas.transform.position.x, canvas.transform.position.y - 300, canvas.transform.position.z);
        uiCamera.transform.position = new Vector3(uiCamera.transform.position.x, uiCamera.transform.position.y - 300, uiCamera.transform.position.z);
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        gameObject.SetActive(false);
    }
}
