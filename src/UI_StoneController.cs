/*
 * Handles one answer stone in the word-review round. Awake finds the button, border and text on
 * the first child and keeps the default background sprite. Init gives the stone its word and right
 * flag, resets its look and disables the button. The parent starts InitEffect to drop the stone in
 * and enables or disables the buttons. Check reports the pick to the parent, replays the word clip
 * and runs ShowLine. ShowLine plays the result animation and then calls the parent's Next.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UI_StoneController : MonoBehaviour {
    public Button button_Check;
    public Image image_ButtonBorder;

    public Image image_BG;
    public Text text_Word;

    private Sprite spriteDefault;

    private bool isRight;
    private UI_ReviewStoneController ui_ReviewStone;

    private Vector2 pos;

    Word word;

    private bool isAudio;

    void Awake() {
        button_Check = transform.GetChild(0).GetComponent<Button>();
        image_ButtonBorder = transform.GetChild(0).GetComponent<Image>();
        text_Word = transform.GetChild(0).GetChild(0).GetComponent<Text>();
        image_BG = this.GetComponent<Image>();
        spriteDefault = image_BG.sprite;
        button_Check.onClick.AddListener(Check);
        // Buttons start disabled; only the parent enables them after the intro or reshuffle audio.
        button_Check.enabled = false;
    }

    void Check() {
        AudioManager.Play(Global.GlobalFolder, Global.ClickSound);
        // ClickCheck disables every stone first, so no second pick can happen while ShowLine runs.
        ui_ReviewStone.ClickCheck(isRight);
        AudioManager.PlayWaitOrder(TreasureManager.instance.GetClip(word.sort),false,true);
        StartCoroutine(ShowLine());
    }

    public void Init(Word word, UI_ReviewStoneController ui_temp, bool isRight = false) {
        this.word = word;
        text_Word.text = word.word;
        ui_ReviewStone = ui_temp;
        this.isRight = isRight;
        button_Check.enabled = false;
        image_BG.sprite = spriteDefault;
        image_ButtonBorder.gameObject.SetActive(true);
        isAudio = false;
        this.gameObject.SetActive(true);
    }

    public IEnumerator InitEffect() {
        yield return new WaitForEndOfFrame();
        // The landing point is read after a frame so it reflects the laid-out position; the stone
        // then starts 300 units above it.
        pos = this.transform.position;
        this.transform.position = new Vector2(this.transform.position.x, this.transform.position.y + 300f);
        this.gameObject.SetActive(true);
        float dis = 100f;
        // dis starts at 100 to enter the loop; the stone sound plays once when within 50 units,
        // and the loop ends within 5 units.
        while (dis > 5) {
            if (!isAudio && dis < 50) {
                AudioManager.Play(Global.GlobalFolder, Global.StoneSound);
                isAudio = true;
            }
            // Uses a fixed factor of 6, independent of the parent's dropSpeed.
            this.transform.position = Vector2.Lerp(transform.position, pos, Time.deltaTime * 6f);
            yield return new WaitForEndOfFrame();
            dis = Vector2.Distance(this.transform.position, pos);
        }
        // Counts landed stones on the parent; Init resets the count.
        ui_ReviewStone.stoneIndex++;
    }

    public void SetDisable() {
        button_Check.enabled = false;
    }

    public void SetEnbale() {
        button_Check.enabled = true;
    }

    public IEnumerator ShowLine() {
        AudioManager.Play(Global.GlobalFolder, Global.StoneShootSound);
        yield return new WaitForSeconds(0.2f);
        int index = 0;
        if (isRight) {
            AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.StoneRightSound, false, true);
            AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.AnswerRightSound, false, true);
            // Shows each frame for 0.05 s and leaves the last one shown; e.g. 10 sprites take 0.5
            // s.
            while (index < ui_ReviewStone.rightResultSprites.Length) {
                image_BG.sprite = ui_ReviewStone.rightResultSprites[index];
                index++;
                yield return new WaitForSeconds(0.05f);
            }
        }
        else {
            AudioManager.Play(Global.GlobalFolder, Global.StoneBoomSound);
            AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.StoneErrorSound, false, true);
            AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.AnswerErrorSound, false, true);
            // The border is hidden only on a wrong pick; Init shows it again.
            image_ButtonBorder.gameObject.SetActive(false);
            while (index < ui_ReviewStone.errorResultSprites.Length) {
                image_BG.sprite = ui_ReviewStone.errorResultSprites[index];
                index++;
                yield return new WaitForSeconds(0.05f);
            }
        }
        yield return new WaitForSeconds(1f);
        // After a 1 s pause the parent decides between win, lose and another attempt.
        ui_ReviewStone.Next();
    }
}
