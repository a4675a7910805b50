/*
 * Runs a word-review round on a row of stones. Init takes a word list and picks a target from its
 * first four entries. It shuffles the words into list_Words, which empties the caller's list, and
 * gives each stone a word and a flag for whether it is the target. DelayedOpen animates the panels
 * and stones into place, plays the prompt and then enables the buttons. A click goes to
 * ClickCheck, and the stone's ShowLine then calls Next. Next opens the win screen after two right
 * picks or the lose screen after two wrong ones; otherwise Effect reshuffles the row. Done reports
 * the result to the StoneController.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UI_ReviewStoneController : MonoBehaviour {
    public Button button_Hint;
    public Text text_Hint;
    public Text text_HintWord;
    public RectTransform transformStones;
    public UI_StoneController[] ui_StoneControllers;
    public GridLayoutGroup gridStones;

    /// <summary>
    /// Holds the current word order; Effect replaces it with a reshuffled list on every new
    /// attempt.
    /// </summary>
    private List<Word> list_Words;
    private int rightCount;
    private int errorCount;
    /// <summary>
    /// The target word; Hint, the prompt audio and the win or lose screens all use it.
    /// </summary>
    private Word word;
    private StoneController stone;

    public RectTransform top1Transform;
    public RectTransform top2Transform;
    public RectTransform bottom1Transform;

    public Sprite[] rightResultSprites;
    public Sprite[] errorResultSprites; 

    private Vector2 posTop1;
    private Vector2 posTop2;
    private Vector2 posBottom1;
    private Vector2 posHint;

    public int stoneIndex;
    public Vector2 leftPos;
    public Vector2 rightPos;
    public Vector2 centerPos;

    public int dropSpeed = 5;
    public int speed = 20;
    public int lineSpeed = 10;

    void Awake() {
        button_Hint.onClick.AddListener(Hint);
        // leftPos and rightPos lie off screen by one row width on each side at the row's current
        // height; centerPos is the resting spot Effect slides back to.
        leftPos = new Vector2(-transformStones.rect.size.x, transformStones.position.y);
        rightPos = new Vector2(Global.ScreenWidth + transformStones.rect.size.x, transformStones.position.y);
        centerPos = transformStones.position;

        // Resting positions are captured once here; Init pushes the panels off screen by their own
        // size and DelayedOpen lerps them back to these points.
        posTop1 = top1Transform.position;
        posTop2 = top2Transform.position;
        posBottom1 = bottom1Transform.position;
        posHint = button_Hint.transform.position;
    }

    void Hint() {
        // Replays the clip for the target word's sort; word is only set after Init.
        AudioManager.Play(TreasureManager.instance.GetClip(word.sort));
    }

    public void Done() {
        AudioManager.Play(Global.GlobalFolder, Global.ClickSound);
        // Two correct picks are needed before the stone's parent object gets its status update.
        if (rightCount == 2)
        {
            TreasureManager.instance.UpdateStoneStatus(stone.transform.parent.gameObject);
        }
        // Passes the same test as above, so the stone receives true only on a win.
        stone.StoneResult(rightCount == 2 ? true : false);
        this.gameObject.SetActive(false);
        Global.isCanRest = true;
        Global.isOpenUI = false;
    }

    IEnumerator DelayedOpen() {
        yield return new WaitForEndOfFrame();
        // The grid layout is turned off after a frame, so the stones keep their laid-out positions
        // while InitEffect moves each one by hand.
        gridStones.enabled = false;
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < ui_StoneControllers.Length; i++) {
            ui_StoneControllers[i].gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(1);
        text_Hint.text = word.pinyin;
        text_HintWord.text = word.word;
        yield return new WaitForEndOfFrame();
        // Each frame covers Time.deltaTime*dropSpeed of the remaining distance; e.g. at 60 fps
        // with dropSpeed 5, about 8% per frame. The loop stops within 1 unit, and the panels
        // arrive one after another.
        while (Vector2.Distance(top1Transform.position, posTop1) > 1) {
            top1Transform.position = Vector2.Lerp(top1Transform.position, posTop1, Time.deltaTime * dropSpeed);
            yield return new WaitForEndOfFrame();
        }
        while (Vector2.Distance(top2Transform.position, posTop2) > 1) {
            top2Transform.position = Vector2.Lerp(top2Transform.position, posTop2, Time.deltaTime * dropSpeed);
            yield return new WaitForEndOfFrame();
        }

        for (int i = 0; i < ui_StoneControllers.Length;i++)
        {
            // The stone drops run at the same time, each starting 0.2 s after the previous one.
            StartCoroutine(ui_StoneControllers[i].InitEffect());
            yield return new WaitForSeconds(0.2f);
        }

        while (Vector2.Distance(bottom1Transform.position, posBottom1) > 1) {
            bottom1Transform.position = Vector2.Lerp(bottom1Transform.position, posBottom1, Time.deltaTime * dropSpeed);
            yield return new WaitForEndOfFrame();
        }
        while (Vector2.Distance(button_Hint.transform.position, posHint) > 1) {
            button_Hint.transform.position = Vector2.Lerp(button_Hint.transform.position, posHint, Time.deltaTime * dropSpeed);
            yield return new WaitForEndOfFrame();
        }
        // Both are queued, so the shared prompt sound is followed by the target word's clip.
        AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.TwoSound, false,true);
        AudioManager.PlayWaitOrder(TreasureManager.instance.GetClip(word.sort), false, true);
        yield return new WaitForSeconds(2);

        // Buttons are enabled only at the end of the intro, after a 2 s wait for the prompt audio.
        for (int i = 0; i < ui_StoneControllers.Length; i++) {
            ui_StoneControllers[i].SetEnbale();
        }
    }

    public void Init(List<Word> list_Temp, StoneController stone) {

        this.stone = stone;
        gridStones.enabled = true;
        rightCount = 0;
        errorCount = 0;
        stoneIndex = 0;
        // The top panels are moved up and the bottom panel and hint button down or up by their own
        // height, so DelayedOpen can slide them back to the Awake positions.
        top1Transform.localPosition = new Vector2(top1Transform.localPosition.x, top1Transform.localPosition.y + top1Transform.sizeDelta.y);
        top2Transform.localPosition = new Vector2(top2Transform.localPosition.x, top2Transform.localPosition.y + top2Transform.sizeDelta.y);
        bottom1Transform.localPosition = new Vector2(bottom1Transform.localPosition.x, bottom1Transform.localPosition.y - bottom1Transform.sizeDelta.y);
        button_Hint.transform.localPosition = new Vector2(button_Hint.transform.localPosition.x, button_Hint.transform.localPosition.y + button_Hint.GetComponent<RectTransform>().sizeDelta.y);
        // The target is drawn from indices 0 to 3 before the shuffle, so list_Temp needs at least
        // four entries.
        word = list_Temp[Random.Range(0, 4)];
        if (list_Words == null) {
            list_Words = new List<Word>();
        }
        list_Words.Clear();
        // Random draw without replacement: each pass moves one random word from list_Temp to
        // list_Words; e.g. four words take four passes, and the caller's list ends up empty.
        while (list_Temp.Count > 0) {
            int randomIndex = Random.Range(0, list_Temp.Count);
            list_Words.Add(list_Temp[randomIndex]);
            list_Temp.RemoveAt(randomIndex);
        }

        // Needs at least as many stone controllers as words; the flag compares ids, so only the
        // stone holding the target id is right.
        for (int i = 0; i < list_Words.Count; i++) {
            ui_StoneControllers[i].Init(list_Words[i], this, list_Words[i].id == word.id);
        }

        this.gameObject.SetActive(true);

        StartCoroutine(DelayedOpen());

    }

    public void ClickCheck(bool isRight) {
        // Every button is disabled on any click, so each attempt takes exactly one answer; Next
        // decides what follows from the counts.
        for (int i = 0; i < ui_StoneControllers.Length; i++) {
            ui_StoneControllers[i].SetDisable();
        }
        if (isRight) {
            rightCount++;
        }
        else {
            errorCount++;
        }

    }

    public void Next() {
        // The win test comes first; the counts only grow, so a sequence like right, wrong, right
        // wins on the third click.
        if (rightCount == 2) {
            UI_GameWin.instance.Init(word, this);
            AudioManager.Play(Global.GlobalFolder, Global.WinSound);
            return;
        }
        else if (errorCount == 2) {
            UI_GameLose.instance.Init(word, this);
            AudioManager.Play(Global.GlobalFolder, Global.LoseSound);
            return;
        }

        StartCoroutine(Effect());

    }

    IEnumerator Effect() {
        // Slides the row left until its x drops to 5 or below; leftPos is at a negative x, so the
        // lerp passes 5 well before reaching it.
        while (transformStones.position.x > 5) {
            transformStones.position = Vector2.Lerp(transformStones.position, leftPos, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        // Reshuffles the same words so the target moves to a new stone for the next attempt.
        List<Word> list_Temp = new List<Word>();
        while (list_Words.Count > 0) {
            int randomIndex = Random.Range(0, list_Words.Count);
            list_Temp.Add(list_Words[randomIndex]);
            list_Words.RemoveAt(randomIndex);
        }
        list_Words = list_Temp;
        for (int i = 0; i < list_Words.Count; i++) {
            ui_StoneControllers[i].gameObject.SetActive(true);
            ui_StoneControllers[i].Init(list_Words[i], this, list_Words[i].id == word.id);
        }
        // The row jumps off screen to the right, then after a second slides in to within 5 units
        // of centerPos.
        transformStones.position = rightPos;
        yield return new WaitForSeconds(1);
        AudioManager.Play(Global.GlobalFolder, Global.StoneMoveSound);
        AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.TwoSound, false,true);
        AudioManager.PlayWaitOrder(TreasureManager.instance.GetClip(word.sort), false,true);
        while (Vector2.Distance(transformStones.position, centerPos) > 5) {
            transformStones.position = Vector2.Lerp(transformStones.position, centerPos, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < ui_StoneControllers.Length; i++) {
            ui_StoneControllers[i].SetEnbale();
        }
    }

}
