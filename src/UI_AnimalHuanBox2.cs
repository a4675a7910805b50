/*
 * Drives one of the four boxes in the second answer set. It matches the first-set box except that
 * the box holding the target word hands the player the pump instead of the bomb. Init raises the
 * box with its word, Check reacts to a tap and reports right or wrong to HandleGame, and MoveDown
 * returns the box to its resting place. This class keeps its own static downCount, separate from
 * the first set's, and the fourth MoveDown to finish calls NextGame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class UI_AnimalHuanBox2 : MonoBehaviour {
    public Button buttonCheck;
    public Text textWord;
    public Image imageBox;
    public Sprite spriteOpenBox;
    private Sprite spriteDefaultBox;
    private float speed = 3f;
    public bool isReally;
    private bool isClick;
    private Vector2 startPos;
    private UI_AnimalHuanGameManager ui_Manager;
    private static int downCount;
    private Word word;
    void Awake() {
        buttonCheck = GetComponentInChildren<Button>();
        textWord = GetComponentInChildren<Text>();
        // The box image must sit on the first child of the first child; the button and text are
        // found among the children.
        imageBox = transform.GetChild(0).GetChild(0).GetComponent<Image>();
        spriteDefaultBox = imageBox.sprite;
        startPos = Vector2.zero;
        buttonCheck.enabled = false;
        buttonCheck.onClick.AddListener(Check);
    }
    public void Init(UI_AnimalHuanGameManager ui_Manager, Word word, bool isReally) {
        this.word = word;
        // startPos stays zero until the first MoveUp records it, so only later Inits snap the
        // button back.
        if (startPos != Vector2.zero) {
            buttonCheck.transform.localPosition = startPos;
        }
        this.ui_Manager = ui_Manager;
        this.isReally = isReally;
        isClick = false;
        textWord.text = word.word;
        // Clears the shared count for every second-set box, not just this one.
        downCount = 0;
        imageBox.sprite = spriteDefaultBox;
        buttonCheck.enabled = false;
        StartCoroutine(MoveUp());
    }
    private void Check() {
        // Multi-touch taps and repeat taps in the same round are ignored.
        if (Input.touchCount > 1 || isClick) return;
        downCount = 0;
        AudioManager.Play(Global.GlobalFolder, Global.AnimalClick);
        isClick = true;
        buttonCheck.enabled = false;
        AudioManager.PlayWaitOrder(TreasureManager.instance.GetClip(word.sort), false, true);
        if (isReally)
        {
            AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.AnimalJiRightSound, false, true);
            textWord.text = string.Empty;
            imageBox.sprite = spriteOpenBox;
            ui_Manager.ui_Pump.gameObject.SetActive(true);
            // The pump appears 30 units right of the pointer's x and 120 units above this box.
            ui_Manager.ui_Pump.transform.position= new Vector3(Input.mousePosition.x + 30, transform.position.y + 120, 0);
            ui_Manager.ui_Pump.BeginDrag(ui_Manager);
        }
        else
        {
            AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.AnimalJiErrorSound, false, true);
        }
        ui_Manager.HandleGame(isReally);
    }
    public IEnumerator MoveDown() {
        buttonCheck.enabled = false;
        yield return new WaitForEndOfFrame();
        // The lerp shrinks the gap by a share of about speed*deltaTime per frame and never quite
        // closes it; the loop stops within 5 units.
        while (Vector2.Distance(buttonCheck.transform.localPosition, startPos) > 5f) {
            buttonCheck.transform.localPosition = Vector2.Lerp(buttonCheck.transform.localPosition, startPos, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        downCount++;
        // Only a round where all four boxes move down, as after a wrong tap, reaches 4 here.
        if (downCount == 4)
        {
            ui_Manager.NextGame();
        }
    }
    public IEnumerator MoveUp() {
        yield return new WaitForSeconds(0.1f);
        if (startPos == Vector2.zero) {
            // The resting position is recorded once, 0.1 s after the first Init.
            startPos = buttonCheck.transform.localPosition;
        }
        Vector2 vec = new Vector2(buttonCheck.transform.localPosition.x, buttonCheck.transform.localPosition.y + 210);
        while (Vector2.Distance(buttonCheck.transform.localPosition, vec) > 5f) {
            buttonCheck.transform.localPosition = Vector2.Lerp(buttonCheck.transform.localPosition, vec, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(1f);
        // Enabled only after the rise and a one-second pause.
        buttonCheck.enabled = true;
    }
}
