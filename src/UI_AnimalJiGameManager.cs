/*
 * Runs a two-stage word round. Init picks a target word from the given set, switches the shared
 * canvas to world space and lifts it and the uiCamera by 300 units. RandomWordSort then deals four
 * words to the first row of boxes, or to the second row once index is not 1. Answers arrive
 * through HandleGame, which plays the hen's reaction, counts errors and either ends the round at
 * two rights or two errors or sends the non-matching boxes down. The win and lose coroutines open
 * the result screen and report a status to the JiController, and Done must follow Init to undo the
 * lift and the render-mode change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_AnimalJiGameManager : MonoBehaviour
{
    /// <summary>
    /// Selects the stage: 1 uses ui_box1s, while any other value uses ui_box2s and triggers the
    /// background zoom.
    /// </summary>
    public int index = 1;

    public GameObject obj_Boxs1;
    public GameObject obj_Boxs2;

    public GameObject jiaolianObj;

    public UI_AnimalJiBox1[] ui_box1s;
    public UI_AnimalJiBox2[] ui_box2s;

    public Button buttonHint;
    public Text textHintPinyin, textHintWord;

    public Animator animaHen;
    public Transform bgHen;
    public Animator animaHundun;
    /// <summary>
    /// Local position of animaHundun's parent, captured in Awake. Each Init restores it because the
    /// fail coroutines move that parent.
    /// </summary>
    private Vector3 hundunStartPos;

    [HideInInspector]
    public UI_AnimalHammerController ui_Hammer;
    [HideInInspector]
    public UI_AnimalKeyController ui_Key;

    /// <summary>
    /// UI_AnimalKeyController raises this before calling HandleGame(true); reaching two ends the
    /// round as a win.
    /// </summary>
    public int rightCount;
    private int errorCount;

    private Word word;
    private Word[] words;

    private JiController ji;

    [HideInInspector]
    public Camera uiCamera;
    private Canvas canvas;

    void Awake()
    {
        buttonHint.onClick.AddListener(Hint);

        // Takes the first four children of each row container in order. Each child needs the
        // matching box component, and a container with fewer than four children makes GetChild
        // throw here.
        ui_box1s = new UI_AnimalJiBox1[4];
        ui_box2s = new UI_AnimalJiBox2[4];
        for (int i = 0; i < 4; i++)
        {
            ui_box1s[i] = obj_Boxs1.transform.GetChild(i).GetComponent<UI_AnimalJiBox1>();
            ui_box2s[i] = obj_Boxs2.transform.GetChild(i).GetComponent<UI_AnimalJiBox2>();
        }

        hundunStartPos = animaHundun.transform.parent.localPosition;
    }

    void Start()
    {
        uiCamera = UI_TreasureManager.instance.uiCamera;
        canvas = UI_TreasureManager.instance.GetComponent<Canvas>();

        ui_Hammer.gameObject.SetActive(false);
        ui_Key.gameObject.SetActive(false);
    }

    private void Hint()
    {
        AudioManager.Play(Global.GlobalFolder, Global.ClickSound);
        AudioManager.Play(TreasureManager.instance.GetClip(word.sort));
    }

    public void Init(JiController ji, Word[] words)
    {
        this.ji = ji;

        jiaolianObj.SetActive(true);

        // Start does not run while the object is inactive, so Init may come first. Start is called
        // here to fetch the camera and canvas before they are used.
        if (canvas == null)
        {
            Start();
        }
        // Lifts the canvas and the camera by the same 300 units so that their relative framing is
        // kept; Done subtracts the same amount.
        canvas.renderMode = RenderMode.WorldSpace;
        canvas.transform.position = new Vector3(canvas.transform.position.x, canvas.transform.position.y + 300, canvas.transform.position.z);
        uiCamera.transform.position = new Vector3(uiCamera.transform.position.x, uiCamera.transform.position.y + 300, uiCamera.transform.position.z);
        animaHundun.transform.parent.localPosition = hundunStartPos;

        bgHen.localPosition = Vector3.zero;
        bgHen.localScale = Vector3.one;

        this.words = words;
        rightCount = 0;
        errorCount = 0;

        index = 1;

        // Random.Range with int arguments excludes the upper bound, so any index from 0 to
        // Length-1 can be picked; an empty array makes the indexing throw.
        word = words[UnityEngine.Random.Range(0, words.Length)];
        textHintPinyin.text = word.pinyin;
        textHintWord.text = word.word;

        bgHen.localScale = Vector3.one;
        bgHen.localPosition = Vector3.zero;
        obj_Boxs1.SetActive(true);
        obj_Boxs2.SetActive(false);
        gameObject.SetActive(true);

        RandomWordSort();
    }

    private void RandomWordSort()
    {
        AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.TwoSound, false, true);
        AudioManager.PlayWaitOrder(TreasureManager.instance.GetClip(word.sort), false, true);

        // Each element of Global.GetRandomList(4) indexes words for one box. The flag passed to
        // Init is true for the box whose word equals the target with ==.
        List<int> randomNumbers = Global.GetRandomList(4);

        if (index == 1)
        {
            for (int i = 0; i < 4; i++)
            {
                ui_box1s[i].Init(this, words[randomNumbers[i]], words[randomNumbers[i]] == word);
            }
        }
        else
        {
            // The row swap and the zoom happen only on the first deal of a non-1 stage; later
            // deals reuse the second row as it is.
            if (obj_Boxs1.activeSelf)
            {
                obj_Boxs1.SetActive(false);
                obj_Boxs2.SetActive(true);
                StartCoroutine(SceleBG());
            }
            for (int i = 0; i < 4; i++)
            {
                ui_box2s[i].Init(this, words[randomNumbers[i]], words[randomNumbers[i]] == word);
            }
        }
    }

    /// <summary>
    /// After a one-second wait, eases bgHen toward scale 2 at 5·deltaTime per frame and toward 750
    /// units right at 6·deltaTime. It stops once scale x reaches 1.98 and then snaps the scale to
    /// 2, leaving the position where the last step put it. TwoFail reverses this.
    /// </summary>
    private IEnumerator SceleBG()
    {
        yield return new WaitForSeconds(1f);
        var vec = new Vector3(2f, 2f, 2f);
        var vecPos = new Vector3(bgHen.localPosition.x + 750, bgHen.localPosition.y, bgHen.localPosition.z);
        while (bgHen.localScale.x < 1.98f)
        {
            bgHen.localScale = Vector3.Lerp(bgHen.localScale, vec, 5 * Time.deltaTime);
            bgHen.localPosition = Vector3.Lerp(bgHen.localPosition, vecPos, 6 * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        bgHen.localScale = vec;
    }

    public void HandleGame(bool isRight)
    {
        // CloseAnima runs synchronously up to its first yield, so on a wrong answer errorCount has
        // already been raised when CheckGame reads it.
        StartCoroutine(CloseAnima(isRight));
        if (CheckGame())
        {
            return;
        }

        if (index == 1)
        {
            if (!isRight)
            {
                StartCoroutine(FristFail());
            }
            // On a right answer the matching box stays and the other three go down; on a wrong
            // answer all four go down.
            for (int i = 0; i < 4; i++)
            {
                if (ui_box1s[i].isReally && isRight)
                {
                    continue;
                }
                StartCoroutine(ui_box1s[i].MoveDown());
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                if (ui_box2s[i].isReally && isRight)
                {
                    continue;
                }
                StartCoroutine(ui_box2s[i].MoveDown());
            }
        }
    }

    /// <summary>
    /// 第二节点失败 混沌逃跑
    /// </summary>
    ///<returns></returns>
    public IEnumerator HundunRun()
    {
        // The target is 1500 units right of the start. speed is the per-frame MoveTowards step: 10
        // with no errors and 20 otherwise. The loop stops 30 units short of the target.
        var vec = new Vector3(animaHundun.transform.parent.localPosition.x + 1500, animaHundun.transform.parent.localPosition.y, animaHundun.transform.parent.localPosition.z);

        int speed = errorCount == 0 ? 10 : 20;

        while (animaHundun.transform.parent.localPosition.x < vec.x - 30)
        {
            animaHundun.transform.parent.localPosition = Vector3.MoveTowards(animaHundun.transform.parent.localPosition, vec, speed);
            yield return new WaitForEndOfFrame();
        }

        animaHundun.SetBool("isEscape", false);
        animaHundun.transform.Rotate(0f, -200f, 0f);
    }

    /// <summary>
    /// 第一节点失败 飞到左边站着
    /// </summary>
    /// <returns></returns>
    private IEnumerator FristFail()
    {
        animaHundun.SetBool("isGo", true);
        yield return new WaitForEndOfFrame();
        // Moves the parent toward local x 0 at 5 units per frame and stops once x is at or below
        // 50.
        var LeftPos = new Vector3(0, animaHundun.transform.parent.localPosition.y, animaHundun.transform.parent.localPosition.z);
        
        while (animaHundun.transform.parent.localPosition.x > 50)
        {
            animaHundun.transform.parent.localPosition = Vector3.MoveTowards(animaHundun.transform.parent.localPosition, LeftPos, 5);
            yield return new WaitForEndOfFrame();
        }
        animaHundun.SetBool("isGo", false);
        animaHundun.SetBool("isBad", true);//获得失败回答 做的动画
        yield return new WaitForSeconds(0.5f);
        string audioPath = GlobalResourcesPath.GetTreasureAudioPath("Hundun");
        AudioManager.Play(audioPath, Global.HundunGiggleSound);
    }

    /// <summary>
    /// 二节点失败 飞到母鸡跟前
    /// </summary>
    /// <returns></returns>
    private IEnumerator TwoFail()
    {
        animaHundun.SetBool("isFly", true);
        // Snaps the parent 100 units above the hen, then shrinks bgHen back to scale 1 while
        // shifting it 750 units left, reversing SceleBG, before lowering the parent onto downPos.
        animaHundun.transform.parent.position = new Vector3(animaHen.transform.position.x, animaHen.transform.position.y + 100, animaHundun.transform.parent.position.z);

        var downPos = new Vector3(animaHen.transform.position.x + 10, animaHen.transform.position.y - 15, animaHundun.transform.parent.position.z);
        print(downPos);

        var vecPos = new Vector3(bgHen.localPosition.x - 750, bgHen.localPosition.y, bgHen.localPosition.z);
        while (bgHen.localScale.x > 1.02f)
        {
            bgHen.localScale = Vector3.Lerp(bgHen.localScale, Vector3.one, 5 * Time.deltaTime);
            bgHen.localPosition = Vector3.Lerp(bgHen.localPosition, vecPos, 6 * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        bgHen.localScale = Vector3.one;

        while (animaHundun.transform.parent.position.y > downPos.y + 10)
        {
            animaHundun.transform.parent.position = Vector3.MoveTowards(animaHundun.transform.parent.position, downPos, 5);
            yield return new WaitForEndOfFrame();
        }
        animaHundun.SetBool("isFly",false);
        animaHundun.SetBool("isLose", true);//获得失败回答 做的动画
        StartCoroutine(EndFailGame());
    }

    private IEnumerator Fail()
    {
        // Walks at 1 unit per frame until within 1 unit of a point 30 units right of the hen,
        // keeping its current height.
        var leftPos = new Vector3(animaHen.transform.position.x + 30, animaHundun.transform.parent.position.y, animaHundun.transform.parent.position.z);
        animaHundun.SetBool("isGo", true);
        while (animaHundun.transform.parent.position.x > leftPos.x + 1)
        {
            animaHundun.transform.parent.position = Vector3.MoveTowards(animaHundun.transform.parent.position, leftPos, 1);
            yield return new WaitForEndOfFrame();
        }
        animaHundun.SetBool("isGo", false);
        animaHundun.SetBool("isLose", true);
        StartCoroutine(EndFailGame());
    }

    /// <summary>
    /// Shows the hen's right or error state after 0.3 seconds and clears both one second later; the
    /// wrong branch also performs the errorCount increment.
    /// </summary>
    private IEnumerator CloseAnima(bool isRight)
    {
        if (isRight)
        {
            yield return new WaitForSeconds(0.3f);
            animaHen.SetBool("isError", false);
            animaHen.SetBool("isRight", true);
        }
        else
        {
            errorCount++;
            yield return new WaitForSeconds(0.3f);
            animaHen.SetBool("isRight", false);
            animaHen.SetBool("isError", true);
        }
        yield return new WaitForSeconds(1f);
        animaHen.SetBool("isRight", false);
        animaHen.SetBool("isError", false);
    }

    private bool CheckGame()
    {
        // Wins are checked first, so a call where both counts are 2 ends as a win. At two errors,
        // stage 1 uses Fail and any other stage uses TwoFail.
        if (rightCount == 2)
        {
            AudioManager.Play(Global.GlobalFolder, Global.StoneRightSound);
            StartCoroutine(EndRightGame());
            return true;
        }
        else if (errorCount == 2)
        {
            if (index!=1)
            {
                StartCoroutine(TwoFail());
            }
            else
            {
                StartCoroutine(Fail());
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    private IEnumerator EndRightGame()
    {
        jiaolianObj.SetActive(false);
        animaHen.SetBool("isWin", true);
        yield return new WaitForSeconds(1f);
        UI_GameWin.instance.Init(word, this);
        AudioManager.Play(Global.GlobalFolder, Global.WinSound);
        // Status 2 is reported on this win path; EndFailGame reports 3.
        ji.ChangeStatus(2);
    }

    private IEnumerator EndFailGame()
    {
        AudioManager.Play(Global.GlobalFolder, Global.JiLoseSound);
        yield return new WaitForSeconds(1f);
        UI_GameLose.instance.Init(word, this);
        AudioManager.Play(Global.GlobalFolder, Global.LoseSound);
        ji.ChangeStatus(3);
    }

    public void NextGame()
    {
        // Deals a new set of four for the current index; the target word and both counts are kept.
        RandomWordSort();
    }

    public void Done()
    {
        // Reverses the 300-unit lift from Init, so it expects a matching earlier Init call.
        canvas.transform.position = new Vector3(canvas.transform.position.x, canvas.transform.position.y - 300, canvas.transform.position.z);
        uiCamera.transform.position = new Vector3(uiCamera.transform.position.x, uiCamera.transform.position.y - 300, uiCamera.transform.position.z);
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        gameObject.SetActive(false);
        Global.isOpenUI = false;
    }

}
