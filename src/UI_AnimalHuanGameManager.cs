/*
 * Runs a listening game in which a target word is picked at random, read aloud and placed among
 * other words in four boxes; the player taps the box that matches. Init prepares the camera-space
 * canvas and the first box set, and RandomWordSort fills the boxes. Box taps and the bomb drop
 * call HandleGame, which plays the huan's reaction and checks for an ending with CheckGame;
 * otherwise it lowers boxes, and NextGame later refills them. index selects the box set and
 * HundunRun advances it. Two right answers win and two errors lose; Done must follow to undo
 * Init's canvas changes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UI_AnimalHuanGameManager : MonoBehaviour {
    public GameObject obj_Boxs1;
    public GameObject obj_Boxs2;
    public UI_AnimalHuanBox1[] ui_box1s;
    public UI_AnimalHuanBox2[] ui_box2s;
    public Button buttonHint;
    public Text textHintPinyin;
    public Text textHintWord;
    public Animator animaHuan;
    public Transform bgHuan;
    public Animator animaHundun;

    [HideInInspector]
    public UI_AnimalBombController ui_Bomb;
    [HideInInspector]
    public UI_AnimalPumpController ui_Pump;
    public UI_AnimalPumpOBJController ui_PumpObj;
    /// <summary>
    /// Captured in Awake so each Init can put the hundun back at its starting place.
    /// </summary>
    private Vector3 hundunStartPos;
    /// <summary>
    /// Incremented by the bomb controller when the bomb lands on its target.
    /// </summary>
    public int rightCount;
    private int errorCount;
 
    private Word word;
    private Word[] words;
    private HuanController huan;
    [HideInInspector]
    public Camera uiCamera;
    private Canvas canvas;
    /// <summary>
    /// 1 means the first box set; any other value uses the second set.
    /// </summary>
    public int index = 1;
    private void Awake() {
        buttonHint.onClick.AddListener(Hint);
        ui_box1s = new UI_AnimalHuanBox1[4];
        ui_box2s = new UI_AnimalHuanBox2[4];
        // Takes the first four children of each container; each child must carry the matching box
        // component.
        for (int i = 0; i < 4; i++) {
            ui_box1s[i] = obj_Boxs1.transform.GetChild(i).GetComponent<UI_AnimalHuanBox1>();
            ui_box2s[i] = obj_Boxs2.transform.GetChild(i).GetComponent<UI_AnimalHuanBox2>();
        }
        hundunStartPos = animaHundun.transform.parent.localPosition;
    }
    void Start() {
        // Start can also be called by hand from Init, so these lookups may run more than once.
        uiCamera = UI_TreasureManager.instance.uiCamera;
        canvas = UI_TreasureManager.instance.GetComponent<Canvas>();
        ui_Bomb.gameObject.SetActive(false);
        ui_Pump.gameObject.SetActive(false);
        ui_PumpObj.gameObject.SetActive(false);
    }
    /// <summary>
    /// 提示
    /// </summary>
    private void Hint() {
        AudioManager.Play(Global.GlobalFolder, Global.ClickSound);
        AudioManager.Play(TreasureManager.instance.GetClip(word.sort));
    }
    /// <summary>
    /// 初始化道具
    /// </summary>
    public void Init(HuanController huan, Word[] words) {
        this.huan = huan;
        // Init can run before Unity calls Start, for example while this object is still inactive,
        // so Start is called directly to fetch the camera and canvas.
        if (canvas == null) {
            Start();
        }
        // Switches the canvas to camera space and raises both the canvas and the camera by 300
        // units. Done reverses exactly this, so each Init needs one matching Done.
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.transform.position = new Vector3(canvas.transform.position.x, canvas.transform.position.y + 300, canvas.transform.position.z);
        uiCamera.transform.position = new Vector3(uiCamera.transform.position.x, uiCamera.transform.position.y + 300, uiCamera.transform.position.z);
        animaHundun.transform.parent.localPosition = hundunStartPos;
        bgHuan.localPosition = Vector3.zero;
        bgHuan.localScale = Vector3.one;
        this.words = words;
        rightCount = 0;
        errorCount = 0;
        index = 1;
        // The target is drawn from the whole array, so words must not be empty.
        word = words[UnityEngine.Random.Range(0, words.Length)];
        textHintPinyin.text = word.pinyin;
        textHintWord.text = word.word;
        bgHuan.localScale = Vector3.one;
    
        bgHuan.localPosition = Vector3.zero;
        obj_Boxs1.SetActive(true);
        obj_Boxs2.SetActive(false);
        this.gameObject.SetActive(true);
        RandomWordSort();
    }
    private void RandomWordSort() {
        AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.TwoSound, false, true);
        AudioManager.PlayWaitOrder(TreasureManager.instance.GetClip(word.sort), false, true);
        // The returned indexes choose which entries of words go into boxes 0 to 3; the box that
        // receives the target word gets isReally true.
        List<int> temp = Global.GetRandomList(4);
        if (index == 1)
        {
            for (int i = 0; i < 4; i++)
            {
                ui_box1s[i].Init(this, words[temp[i]], words[temp[i]]==word);
            }
        }
        else
        {
            // Only the first call after index leaves 1 swaps the box sets and starts the zoom;
            // later calls just refill the second set.
            if (obj_Boxs1.activeSelf)
            {
                obj_Boxs1.SetActive(false);
                obj_Boxs2.SetActive(true);
                StartCoroutine(SceleBG());
            }
            for (int i = 0; i < 4; i++)
            {
                ui_box2s[i].Init(this, words[temp[i]], words[temp[i]] == word);
            }
        }
    }
    private IEnumerator SceleBG() {
        yield return new WaitForSeconds(1f);
        Vector3 vec = new Vector3(2f, 2f, 2f);
        Vector3 vecPos = new Vector3(bgHuan.localPosition.x + 750, bgHuan.localPosition.y, bgHuan.localPosition.z);
        // Lerp approaches 2 without reaching it, so the loop stops at 1.98 and the scale is then
        // snapped to 2; the position is left wherever the lerp reached.
        while (bgHuan.localScale.x < 1.98f) {
            bgHuan.localScale = Vector3.Lerp(bgHuan.localScale, vec, 5f * Time.deltaTime);
            bgHuan.localPosition = Vector3.Lerp(bgHuan.localPosition, vecPos, 6f * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        bgHuan.localScale = vec;
    }
    /// <summary>
    /// 处理游戏
    /// </summary>
    /// <param name="isRight"></param>
    public void HandleGame(bool isRight) {
        // StartCoroutine runs CloseAnima up to its first wait at once, so a wrong answer's
        // errorCount increment is already visible to CheckGame on the next line.
        StartCoroutine(CloseAnima(isRight));

        // Once the game has ended, no boxes move.
        if (CheckGame()) return;
        if (index == 1)
        {
            if (!isRight)
            {
                StartCoroutine(FristFail());
            }
            for (int i = 0; i < 4; i++)
            {
                // After a right answer the opened box stays up. After a wrong one all four boxes
                // go down, so the fourth MoveDown triggers NextGame.
                if (ui_box1s[i].isReally && isRight) continue;
                StartCoroutine(ui_box1s[i].MoveDown());
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                if (ui_box2s[i].isReally && isRight) continue;
                StartCoroutine(ui_box2s[i].MoveDown());
            }
        }
        
    }
    public IEnumerator HundunRun()
    {
        // Sets the parent's world position from its local x and y, each plus 1000.
        animaHundun.transform.parent.position = new Vector3(animaHundun.transform.parent.localPosition.x + 1000, animaHundun.transform.parent.localPosition.y + 1000, animaHundun.transform.parent.localPosition.z);
        // The next RandomWordSort then switches to the second box set.
        index++;
        yield return new WaitForEndOfFrame();
    }
    private IEnumerator FristFail()
    {
        animaHundun.SetBool("isGo", true);
        yield return new WaitForEndOfFrame();
        Vector3 LeftPos = new Vector3(0, animaHundun.transform.parent.localPosition.y, animaHundun.transform.parent.localPosition.z);
        // Walks 5 units per frame toward x = 0 and stops once x is 50 or less; for example,
        // starting from x = 400 takes 70 frames.
        while (animaHundun.transform.parent.localPosition.x > 50)
        {
            animaHundun.transform.parent.localPosition = Vector3.MoveTowards(animaHundun.transform.parent.localPosition, LeftPos, 5f);
            yield return new WaitForEndOfFrame();
        }
        animaHundun.SetBool("isGo", false);
        animaHundun.SetBool("isBad", true);
        yield return new WaitForSeconds(0.5f);
        string audioPath = GlobalResourcesPath.GetTreasureAudioPath("Hundun");
        AudioManager.Play(audioPath, Global.HundunGiggleSound);
    }
    private IEnumerator TwoFail() {
        animaHundun.SetBool("isFly", true);
        // The hundun starts 800 units above the huan, at z -100.
        animaHundun.transform.parent.localPosition = new Vector3(animaHuan.transform.localPosition.x, animaHuan.transform.localPosition.y + 800, -100);

        Vector3 downPos = new Vector3(animaHuan.transform.localPosition.x + 120, animaHuan.transform.localPosition.y - 15, -100);
        // First brings the background back from the second-set zoom (scale 2) to scale 1, then
        // snaps it there exactly.
        while (bgHuan.localScale.x > 1.02f)
        {
            bgHuan.localScale = Vector3.Lerp(bgHuan.localScale, Vector3.one, 5f * Time.deltaTime);
            bgHuan.localPosition = Vector3.Lerp(bgHuan.localPosition, Vector2.zero, 6f * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        bgHuan.localPosition = Vector2.zero;
        bgHuan.localScale = Vector3.one;
        // Drops 15 units per frame until it is no more than 10 units above downPos.
        while (animaHundun.transform.parent.localPosition.y > downPos.y + 10)
        {
            animaHundun.transform.parent.localPosition = Vector3.MoveTowards(animaHundun.transform.parent.localPosition, downPos, 15f);
          
            yield return new WaitForEndOfFrame();
        }
        animaHundun.SetBool("isFly", false);
        animaHundun.SetBool("isLose", true);
        string audioPath = GlobalResourcesPath.GetTreasureAudioPath("Hundun");
        AudioManager.Play(audioPath, Global.HundunGiggleSound);
        // Disabling the Animator stops further animation updates on the huan.
        animaHuan.enabled = false;
        StartCoroutine(EndFailGame());
    }
    private IEnumerator Fail() {
        Vector3 leftPos = new Vector3(animaHuan.transform.position.x + 30, animaHundun.transform.parent.position.y, animaHundun.transform.parent.position.z);
        animaHundun.SetBool("isGo", true);
        // Unlike FristFail, this works in world space, moving 1 unit per frame until within 1 unit
        // of a point 30 units right of the huan.
        while (animaHundun.transform.parent.position.x > leftPos.x+1) {
            animaHundun.transform.parent.position = Vector3.MoveTowards(animaHundun.transform.parent.position, leftPos, 1f);
            yield return new WaitForEndOfFrame();
        }
        animaHundun.SetBool("isGo", false);
        animaHundun.SetBool("isLose", true);
        string audioPath = GlobalResourcesPath.GetTreasureAudioPath("Hundun");
        AudioManager.Play(audioPath, Global.HundunGiggleSound);
        animaHuan.enabled = false;
        StartCoroutine(EndFailGame());
    }
    private IEnumerator CloseAnima(bool isRight) {
        if (isRight) {
            yield return new WaitForSeconds(0.3f);
            animaHuan.SetBool("isError", false);
            animaHuan.SetBool("isRight", true);
        }
        else {
            // Counted before the first wait, so the caller's CheckGame already sees the new value.
            errorCount++;
            yield return new WaitForSeconds(0.3f);
            animaHuan.SetBool("isRight", false);
            animaHuan.SetBool("isError", true);
        }
        // A second later both flags are cleared, leaving the huan in neither state.
        yield return new WaitForSeconds(1f);
        animaHuan.SetBool("isRight", false);
        animaHuan.SetBool("isError", false);
    }
    private bool CheckGame() {
        // A win is checked before a loss. Returning true tells HandleGame to stop before moving
        // any boxes.
        if (rightCount == 2)
        {
            AudioManager.Play(Global.GlobalFolder, Global.StoneRightSound);
            StartCoroutine(EndRightGame());
            return true;
        }
        else if (errorCount == 2)
        {
            // index selects the losing sequence. The first set uses Fail; later rounds use
            // TwoFail, which also undoes the background zoom.
            if (index != 1)
            {
                StartCoroutine(TwoFail());
            }
            else
            {
                StartCoroutine(Fail());
            }
            return true;
        }
        else {
            return false;
        }
    }
    private IEnumerator EndRightGame() {
        // The one-second wait lets the last reaction play before the win screen opens.
        yield return new WaitForSeconds(1f);
        animaHuan.SetBool("isWin", false);
        animaHuan.SetBool("Inflation1", false);
        animaHuan.SetBool("Inflation2", false);
        animaHuan.SetBool("Inflation3", false);
        UI_GameWin.instance.Init(word, this);
        AudioManager.Play(Global.GlobalFolder, Global.WinSound);
        huan.ChangeStatus(2);
    }
    private IEnumerator EndFailGame() {
        AudioManager.Play(Global.GlobalFolder, Global.JiLoseSound);
        yield return new WaitForSeconds(1f);
        // The lose screen receives the same target word that was being asked.
        UI_GameLose.instance.Init(word, this);
        AudioManager.Play(Global.GlobalFolder, Global.LoseSound);
        huan.ChangeStatus(3);
    }
    public void NextGame() {
        // Reshuffles using the current index, so after HundunRun the second box set is filled.
        RandomWordSort();
    }
    public void Done()
    {
        // Reverses Init's 300-unit raise and render-mode change, so it must pair with an earlier
        // Init.
        canvas.transform.position = new Vector3(canvas.transform.position.x, canvas.transform.position.y - 300, canvas.transform.position.z);
        uiCamera.transform.position = new Vector3(uiCamera.transform.position.x, uiCamera.transform.position.y - 300, uiCamera.transform.position.z);
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        gameObject.SetActive(false);
        Global.isOpenUI = false;
    }
}
