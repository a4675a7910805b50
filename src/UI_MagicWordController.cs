/*
 * One answer button in the UI_UnKnownBox_Three battle. Init gives it a Word and whether that word
 * is the correct answer, then MoveUp slides it up from 350 units below its rest position and
 * enables clicks after 1.2 s. A click plays the word's clip and reports isReally to
 * ui_Three.Check. MoveDown later slides each button away, and the shared static downCount calls
 * ui_Three.InitMagicWord once four buttons have finished moving down.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_MagicWordController : MonoBehaviour {

    public Button buttonCheck;
    public Text textWord;
    /// <summary>
    /// Rest position, recorded on the first MoveUp; Vector2.zero means it has not been recorded
    /// yet.
    /// </summary>
    private Vector2 magicStartPostion;
    private float speed = 5;
    private bool isReally;
    private UI_UnKnownBox_Three ui_Three;

    private Word word;

    /// <summary>
    /// Shared by every instance and reset to 0 by each Init, so the fourth button of a round to
    /// finish MoveDown starts the next round.
    /// </summary>
    private static int downCount;
    
    private void Awake()
    {
        buttonCheck = GetComponent<Button>();
        textWord = GetComponentInChildren<Text>();
        buttonCheck.onClick.AddListener(Check);
        buttonCheck.enabled = false;
    }

    private void Check()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        AudioManager.Play(TreasureManager.instance.GetClip(word.sort));
        ui_Three.Check(isReally);
    }

    public void SetDisable()
    {
        buttonCheck.enabled = false;
    }
    
    public void Init(UI_UnKnownBox_Three ui_Three,Word word,bool isReally)
    {
        this.word = word;
        downCount = 0;
        this.ui_Three = ui_Three;
        this.isReally = isReally;
        // From the second round on, the button is placed below its rest spot before it is
        // activated.
        if (magicStartPostion != Vector2.zero)
        {
            transform.position = new Vector2(magicStartPostion.x, magicStartPostion.y - 350);
        }
        textWord.text = word.word;
        this.gameObject.SetActive(true);
        buttonCheck.enabled = false;
        StartCoroutine(MoveUp());
    }

    public IEnumerator MoveDown()
    {
        buttonCheck.enabled = false;
        yield return new WaitForEndOfFrame();
        Vector2 vec = new Vector2(magicStartPostion.x, magicStartPostion.y - 350);
        while (Vector2.Distance(buttonCheck.transform.position, vec) > 5)
        {
            buttonCheck.transform.position =  Vector2.Lerp(buttonCheck.transform.position, vec,speed*Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        downCount++;

        if (downCount == 4)
        {
            ui_Three.InitMagicWord();
        }
    }

    public IEnumerator MoveUp()
    {
        yield return new WaitForEndOfFrame();
        // On the first run the current position becomes the rest position, and the button drops
        // 350 units to start its rise.
        if (magicStartPostion == Vector2.zero)
        {
            magicStartPostion = transform.position;
            transform.position = new Vector2(magicStartPostion.x, magicStartPostion.y - 350);
        }
        // A button still sitting at rest height is pushed down so that it always animates upward.
        if (magicStartPostion.y == transform.position.y)
        {
            transform.position = new Vector2(magicStartPostion.x, magicStartPostion.y - 350);
        } 
        // The Lerp factor is 5 times deltaTime, about 8% of the gap per frame at 60 fps; the loop
        // stops within 5 units, and the line after it snaps the button exactly to rest.
        while (Vector2.Distance(buttonCheck.transform.position, magicStartPostion) > 5)
        {
            buttonCheck.transform.position = Vector2.Lerp(buttonCheck.transform.position, magicStartPostion, speed*Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        transform.position = magicStartPostion;
        yield return new WaitForSeconds(1.2f);
        buttonCheck.enabled = true;
    }
}
