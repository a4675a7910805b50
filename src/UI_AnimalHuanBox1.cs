/*
 * Drives one of the four boxes in the first answer set. Init shows a word and raises the box,
 * Check handles a tap, and MoveDown lowers the box again. Tapping the box that holds the target
 * word opens it and hands the bomb to the player. Every tap reports its result to the manager's
 * HandleGame, which decides which boxes run MoveDown. The static downCount is shared by every box
 * of this class, so the fourth MoveDown to finish since the last reset asks the manager for the
 * next round.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class UI_AnimalHuanBox1 : MonoBehaviour {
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
        // Expects the button and text among this object's children, and the box image on the first
        // child of the first child.
        buttonCheck = GetComponentInChildren<Button>();
        textWord = GetComponentInChildren<Text>();
        imageBox = transform.GetChild(0).GetChild(0).GetComponent<Image>();
        spriteDefaultBox = imageBox.sprite;
        startPos = Vector2.zero;
        buttonCheck.enabled = false;
        buttonCheck.onClick.AddListener(Check);
    }
    public void Init(UI_AnimalHuanGameManager ui_Manager, Word word, bool isReally) {
        this.word = word;
        // A zero startPos means MoveUp has not captured the resting position yet, so the first
        // Init leaves the button where it is.
        if (startPos != Vector2.zero) {
            buttonCheck.transform.localPosition = startPos;
        }
        this.ui_Manager = ui_Manager;
        this.isReally = isReally;
        isClick = false;
        textWord.text = word.word;
        // Being static, this reset clears the count for all boxes of this class.
        downCount=0;
        imageBox.sprite = spriteDefaultBox;
        buttonCheck.enabled = false;
        StartCoroutine(MoveUp());
    }
    private void Check() {
        // Ignores multi-touch, and ignores any tap after the first until the next Init.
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
            ui_Manager.ui_Bomb.gameObject.SetActive(true);
            // Places the bomb 30 units right of the pointer's x and 120 units above this box.
            ui_Manager.ui_Bomb.transform.position = new Vector3(Input.mousePosition.x + 30, transform.position.y + 120, 0);
         
            ui_Manager.ui_Bomb.BeginDrag(ui_Manager);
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
        // Lerp with factor speed*deltaTime covers a fixed share of the remaining gap each frame,
        // about 5% at 60 fps. The button only approaches the target, so the 5-unit threshold ends
        // the loop.
        while (Vector2.Distance(buttonCheck.transform.localPosition, startPos) > 5f) {
            buttonCheck.transform.localPosition = Vector2.Lerp(buttonCheck.transform.localPosition, startPos, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        downCount++;
        // After a wrong tap all four boxes move down, so the last one to arrive brings the count
        // to 4.
        if (downCount == 4)
        {
            ui_Manager.NextGame();
        }
    }
    public IEnumerator MoveUp() {
        yield return new WaitForSeconds(0.1f);
        if (startPos == Vector2.zero) {
            // Captured only once, after the short wait; later rounds return to this same position.
            startPos = buttonCheck.transform.localPosition;
        }
        Vector2 vec = new Vector2(buttonCheck.transform.localPosition.x, buttonCheck.transform.localPosition.y + 210);
        while (Vector2.Distance(buttonCheck.transform.localPosition, vec) > 5f) {
            buttonCheck.transform.localPosition = Vector2.Lerp(buttonCheck.transform.localPosition, vec, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(1f);
        // The button stays disabled while the box rises and for one more second, so it cannot be
        // tapped mid-motion.
        buttonCheck.enabled = true;
    }
}
