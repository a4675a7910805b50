/*
 * The ice-door stage. Init loads the word's sprite and resets the door, hammer, effect and disk;
 * StartGame hides the start button and shows a hint hand from the hammer to luntanObj. Clicks on
 * the door go to ui_Hammer.Za, and each ZaEnd call reveals the next crack child of the door. The
 * first call after every crack is shown starts BrokenIceDoor, which plays the break frames and
 * then starts the disk rotating. ZhuanEnd shows buttonWord, closes the disk and plays
 * ui_Main.StarShine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_UnKnownBox_Two : MonoBehaviour {

    private UI_UnknownBoxManager ui_Main;
    public Button iceDoorButton;
    public UI_HammerController ui_Hammer;
    public GameObject luntanObj;

    public Image imageBrokenEffect;
    public Sprite[] spriteBrokenEffect;

    public UI_DiskController ui_disk;

    private int index;
    private bool isEnd;
    private Sprite spriteWord;

    public Image imageWord;
    public Button buttonWord;
    public Button buttonStart;

    private void Awake()
    {
        // The stage stays hidden until Init activates it.
        this.gameObject.SetActive(false);
        iceDoorButton.onClick.AddListener(Za);
        buttonStart.onClick.AddListener(StartGame);
    }

    private void StartGame() 
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        buttonStart.gameObject.SetActive(false);
        UI_HintHandController.instance.Show(this.ui_Hammer.transform.position, luntanObj.transform.position, true, false, true);
    }
    public void Init(UI_UnknownBoxManager ui_Main, Word word)
    {
        // The sprite name is the word id followed by "D", loaded from that word's folder under
        // Global.WordWriteBackgroundFolder.
        spriteWord = ResourcesManager.LoadSprite(GlobalResourcesPath.GetWordSpritetPath(word.id, Global.WordWriteBackgroundFolder), word.id + "D");
        this.ui_Main = ui_Main; 
        // Every crack child is hidden so that each round starts with an intact door.
        for (int i = 0; i < iceDoorButton.transform.childCount; i++)
        {
            iceDoorButton.transform.GetChild(i).gameObject.SetActive(false);
        }
        buttonStart.gameObject.SetActive(true);
        iceDoorButton.gameObject.SetActive(true);
        ui_Hammer.gameObject.SetActive(true);
        imageBrokenEffect.gameObject.SetActive(false);
        imageWord.sprite = this.spriteWord;
        buttonWord.gameObject.SetActive(false);
        // index counts the cracks already shown, and isEnd makes every later ZaEnd call return at
        // once.
        index = 0;
        isEnd = false;
        ui_Hammer.Init(this);
        ui_disk.Init(this, spriteWord);
        this.gameObject.SetActive(true);

    }

    public void Close()
    {
        ui_disk.Close();
        StopCoroutine(BrokenIceDoor());
        imageBrokenEffect.gameObject.SetActive(false);
        // Deactivating the object stops a BrokenIceDoor run that is still in progress.
        this.gameObject.SetActive(false);
    }

    private void Za()
    {
        ui_Hammer.Za();
    }

    public void ZaEnd()
    { 
        if (isEnd)
            return;
        // With three crack children, calls 1 to 3 show children 0 to 2, and call 4 starts the
        // break.
        if (iceDoorButton.transform.childCount == index)
        {
            AudioManager.Play(Global.GlobalFolder, Global.ZaEndSound);
            isEnd = true;
            StartCoroutine(BrokenIceDoor());
        }
        else
        {
            AudioManager.Play(Global.GlobalFolder, Global.ZaSound);
            iceDoorButton.transform.GetChild(index).gameObject.SetActive(true);
            index++;
        }
       
    }

    public void ZhuanEnd()
    {
        buttonWord.gameObject.SetActive(true);
        ui_disk.Close();
        AudioManager.Play(Global.GlobalFolder, Global.StoneRightSound);
        // The coroutine runs on ui_Main, so it continues even if this stage is deactivated.
        ui_Main.StartCoroutine(ui_Main.StarShine());
    }

    private IEnumerator BrokenIceDoor()
    {
        buttonWord.gameObject.SetActive(false);
        ui_Hammer.gameObject.SetActive(false);
        iceDoorButton.gameObject.SetActive(false);
        int imageIndex = 0;
        imageBrokenEffect.gameObject.SetActive(true);
        // Each frame stays up for 0.06 s, so ten sprites take about 0.6 s, followed by a 0.6 s
        // pause before the disk turns.
        while (imageIndex < spriteBrokenEffect.Length)
        {
            imageBrokenEffect.sprite = spriteBrokenEffect[imageIndex];
            imageIndex++;
            yield return new WaitForSeconds(0.06f);
        }
        imageBrokenEffect.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.6f);
        ui_disk.StartRotation();
        AudioManager.Play(Global.GlobalFolder, Global.StoneMoveSound);
    }
}
