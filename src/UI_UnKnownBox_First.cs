/*
 * The jigsaw stage. Init resets the screen, shuffles the four recorded start positions, and gives
 * each piece its index as rightID along with the shared slot parent. Begin reveals the pieces and
 * shows a hint hand. Each correct placement calls Next, which finishes the stage only when every
 * piece isDone, then shows buttonDone and runs ui_Main.StarShine.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_UnKnownBox_First : MonoBehaviour {

    public Transform transformParentPostions;
    public Transform transformParentPintus;
    public UI_JigsawDragController[] ui_jigsaws;
    private Vector2[] vecStartPos; 
    private UI_UnknownBoxManager ui_Main;
    private Image ImageBG;
    private Sprite spriteDefault;
    public Text TextWord;
    public Sprite spriteGame;
    public Button buttonBeginGame;
    public Button buttonDone;
    public GameObject lightPoints;

    private void Awake()
    {
        buttonBeginGame.onClick.AddListener(Begin);
        ImageBG = GetComponent<Image>();
        spriteDefault = ImageBG.sprite;
        // Both arrays hold four entries filled one per child, so transformParentPintus needs
        // exactly four children that carry UI_JigsawDragController.
        ui_jigsaws = new UI_JigsawDragController[4];
        vecStartPos = new Vector2[4];
        for (int i = 0; i < transformParentPintus.childCount; i++)
        {
            ui_jigsaws[i] = transformParentPintus.GetChild(i).GetComponent<UI_JigsawDragController>();
            // The pieces' layout positions are taken once here and become the pool that Init
            // shuffles.
            vecStartPos[i] = ui_jigsaws[i].transform.localPosition;
        }
    }

    private void Begin()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        ImageBG.sprite = spriteGame;
        transformParentPintus.parent.gameObject.SetActive(true);
        lightPoints.SetActive(false);
        // The hint hand points from the last piece toward the slot parent.
        UI_HintHandController.instance.Show(ui_jigsaws[ui_jigsaws.Length-1].transform.position, transformParentPostions.position, true, false, true);
        buttonBeginGame.enabled = false;
    }

    public void Init(UI_UnknownBoxManager ui_Main,Word word)
    {
        AudioManager.PlayBGM(Global.GlobalFolder, Global.BGMUnknown1Sound,true, true);
        this.ui_Main = ui_Main;
        TextWord.text = word.word;
        lightPoints.SetActive(true);
        buttonDone.gameObject.SetActive(false);
        ImageBG.sprite = spriteDefault;
        // The list values index vecStartPos: if it is [2,0,3,1], piece 0 starts where piece 2 was
        // laid out.
        List<int> rans = Global.GetRandomList(4);
        for (int i = 0; i < ui_jigsaws.Length; i++)
        {
            // Passing i as rightID means piece i belongs in the slot named i.
            ui_jigsaws[i].Init(this,i, transformParentPostions, word.word, vecStartPos[rans[i]]);
        }
        // The pieces stay hidden until Begin activates their parent again.
        transformParentPintus.parent.gameObject.SetActive(false);
        buttonBeginGame.enabled = true;
        this.gameObject.SetActive(true);
    }

    public void Next()
    {
        for (int i = 0; i < ui_jigsaws.Length; i++)
        {
            if (!ui_jigsaws[i].isDone)
            {
                return;
            }
        }
        AudioManager.Play(Global.GlobalFolder, Global.LevelDoneSound);
        buttonDone.gameObject.SetActive(true);
        StartCoroutine(ui_Main.StarShine());
    }

    public void Close()
    {
        lightPoints.SetActive(false);
    }
}
