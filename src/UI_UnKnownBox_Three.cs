/*
 * A word quiz fought between a dragon and an enemy. InitMagicWord picks four words, makes one of
 * them the target shown by pinyin and text, and gives the four to the ui_Magics buttons in
 * shuffled order. A click reaches Check, which disables the buttons and runs BulletController. A
 * correct choice fires the dragon's shot at the enemy, a wrong one fires the enemy's shot at the
 * dragon, and each hit takes 100 off the target's HP bar width. Zhendong shakes the side that was
 * hit. When a bar reaches zero, Zhayan plays a blink and reports the result to ui_Main.Done;
 * otherwise the buttons move down and a new round begins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_UnKnownBox_Three : MonoBehaviour {

    public Transform transform_Hundun;
    public RectTransform rect_HundunHP;

    public Transform transform_Dragon;
    public RectTransform rect_DragonHP;

    public GridLayoutGroup grid;

    public Sprite spriteEnemyDefault;
    public Sprite spriteEnemyAtk;
    public Sprite spriteEnemyHurt;
    public Sprite spriteEnemyMask;
    public Sprite spriteEnemyMaskEye;
    public Sprite spriteDragonDefault;
    public Sprite spriteDragonAtk;
    public Sprite spriteDragonHurt;
    public Sprite spriteDragonMask;
    public Sprite spriteDragonMaskEye;


    public Image imageEnemy;
    public Image imageDragon;

    public Text text_Weakness;
    public Text text_WeaknessWord;
    public UI_MagicWordController[] ui_Magics;

    private UI_UnknownBoxManager ui_Main;

    public Image bullet;
    public Sprite spriteEnemyBullet;
    private Sprite spriteDragonBullet;
    private float speed = 150;
    private Word[] words;
    private Word word;
    private List<Word> list_Word;
    private float _time;
    private bool isOver;//是否有人死了


    private void Awake()
    {
        spriteDragonBullet = bullet.sprite;
        // This array is refilled with the four candidate words every round.
        words = new Word[4];
    }

    private void Start()
    {
        this.gameObject.SetActive(false);
    }

    public void Init(UI_UnknownBoxManager ui_Main, List<Word> list_Word)
    {
        this.ui_Main = ui_Main;
        this.list_Word = list_Word;
        isOver = false;
        _time = 0;
        imageEnemy.sprite = spriteEnemyDefault;
        imageDragon.sprite = spriteDragonDefault;
        bullet.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
        InitMagicWord();
        AudioManager.PlayBGM(Global.GlobalFolder, Global.BGMUnknown2Sound, true, true);
    }

    public void InitMagicWord()
    {
        List<Word> list_otherWords = new List<Word>();
        // Each pick is removed from list_Word, so the four words never repeat the same entry;
        // list_Word therefore needs at least four words.
        for (int i = 0; i < 4; i++)
        {
            Word _word = list_Word[Random.Range(0, list_Word.Count)];
            list_Word.Remove(_word);
            words[i] = _word;
            list_otherWords.Add(_word);
        }
        // The picks are appended back, so the list keeps its size. Because this is the caller's
        // list, each round moves those four words to its end.
        for (int i = 0; i < list_otherWords.Count; i++)
        {
            list_Word.Add(list_otherWords[i]);
        }
        word = words[Random.Range(0, words.Length)];
        // Both clips go through PlayWaitOrder, first the global TwoSound and then the target
        // word's clip.
        AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.TwoSound,false, true);
        AudioManager.PlayWaitOrder(TreasureManager.instance.GetClip(word.sort),false,true);
        text_Weakness.text = word.pinyin;
        text_WeaknessWord.text = word.word;
        List<int> rans = Global.GetRandomList(4);
        for (int i = 0; i < ui_Magics.Length; i++)
        {
            // The flag is true for the button that holds the target word.
            ui_Magics[i].Init(this, words[rans[i]],words[rans[i]] == word);
        }
    }
    public void Check(bool isReally)
    {
        // All buttons are disabled while the shot is in flight; MoveUp enables them again in the
        // next round.
        StartCoroutine(BulletController(isReally));
        for (int i = 0; i < ui_Magics.Length; i++)
        {
            ui_Magics[i].SetDisable();
        }
    }

    private IEnumerator BulletController(bool isReally)
    {
        _time = 0;
        AudioManager.Play(Global.GlobalFolder, Global.FireSound);
        bullet.gameObject.SetActive(true);
        if (isReally)
        {
            imageDragon.sprite = spriteDragonAtk;
            bullet.sprite = spriteDragonBullet;
            // The dragon's shot starts 100 units right of and 30 below the dragon and flies until
            // it passes the enemy's x.
            bullet.transform.position = new Vector3(transform_Dragon.position.x + 100, transform_Dragon.position.y-30, transform_Dragon.position.z);
            while (bullet.transform.position.x < transform_Hundun.position.x)
            {
                // _time grows by 10 times deltaTime each frame, so the shot accelerates: after 0.5
                // s, _time is 5 and the shot moves 150 × 5 = 750 units per second.
                _time += Time.deltaTime * 10;
                bullet.transform.Translate(Vector3.right * speed * _time * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
            imageDragon.sprite = spriteDragonDefault;
            // Each hit takes 100 off the bar's width; starting from the 300 that Close sets, three
            // hits empty a bar.
            rect_HundunHP.sizeDelta = new Vector2(rect_HundunHP.sizeDelta.x - 100, rect_HundunHP.sizeDelta.y);
            imageEnemy.sprite = spriteEnemyHurt;
            StartCoroutine(Zhendong(transform_Hundun, isReally));
        }
        else
        {
            imageEnemy.sprite = spriteEnemyAtk;
            bullet.sprite = spriteEnemyBullet;
            bullet.transform.position = transform_Hundun.position;
            bullet.transform.position = new Vector3(transform_Hundun.position.x - 200, transform_Hundun.position.y-30, transform_Hundun.position.z);
            while (bullet.transform.position.x > transform_Dragon.position.x)
            {
                _time += Time.deltaTime * 10;
                bullet.transform.Translate(Vector3.left * speed * _time * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
            imageEnemy.sprite = spriteEnemyDefault;
            rect_DragonHP.sizeDelta = new Vector2(rect_DragonHP.sizeDelta.x - 100, rect_DragonHP.sizeDelta.y);
            imageDragon.sprite = spriteDragonHurt;
            StartCoroutine(Zhendong(transform_Dragon, isReally));
        }
        AudioManager.Play(Global.GlobalFolder, Global.DamageSound);
        bullet.gameObject.SetActive(false);
        // The enemy's bar is checked first; when it is empty, Zhayan(true) reports a win, and an
        // empty dragon bar reports a loss.
        if (rect_HundunHP.sizeDelta.x <= 0)
        {
            isOver = true;
            StartCoroutine(Zhayan(true));
        }
        else if (rect_DragonHP.sizeDelta.x <= 0)
        {
            isOver = true;
            StartCoroutine(Zhayan(false));
        }
        else
        {
            // With both sides alive, the buttons slide down, and the last of the four to finish
            // calls InitMagicWord.
            for (int i = 0; i < ui_Magics.Length; i++)
            {
                StartCoroutine(ui_Magics[i].MoveDown());
            }
        }
    }

    private IEnumerator Zhendong(Transform tran, bool isReally)
    {
        // The hit side moves left, right, left, right for 0.1 s each at 200 units per second,
        // about 20 units per move, and then returns to the saved position.
        Vector2 pos = tran.position;
        float _time = 0;
        float _timeMax = 0.1f;
        float speed = 200;
        while (_time < _timeMax)
        {
            _time += Time.deltaTime;
            tran.Translate(Vector2.left * Time.deltaTime * speed);
            yield return new WaitForEndOfFrame();
        }
        _time = 0;
        while (_time < _timeMax)
        {
            _time += Time.deltaTime;
            tran.Translate(Vector2.right * Time.deltaTime * speed);
            yield return new WaitForEndOfFrame();
        }
        _time = 0;
        while (_time < _timeMax)
        {
            _time += Time.deltaTime;
            tran.Translate(Vector2.left * Time.deltaTime * speed);
            yield return new WaitForEndOfFrame();
        }
        _time = 0;
        while (_time < _timeMax)
        {
            _time += Time.deltaTime; 
            tran.Translate(Vector2.right * Time.deltaTime * speed);
            yield return new WaitForEndOfFrame();
        }
        while (true)
        {
            // A Lerp factor of 200 times deltaTime is above 1 at normal frame rates, and Lerp
            // clamps it, so the return usually finishes in one step.
            tran.position = Vector2.Lerp(tran.position, pos, speed * Time.deltaTime);
            if (Vector2.Distance(tran.position, pos) < 1)
            { 
                break; 
            }
            yield return new WaitForEndOfFrame();
        }
        // Only the side that was hit gets its default sprite back, and only while no bar has
        // emptied, so the Zhayan sprites are not overwritten.
        if (!isOver)
        {
            if (isReally)
            {
                this.imageEnemy.sprite = spriteEnemyDefault;
            }
            else
            {
                this.imageDragon.sprite = spriteDragonDefault;
            }
        }
    } 

    private IEnumerator Zhayan(bool isWin)
    {
        // The loser's sprite alternates four times at 0.2 s intervals, and after a further 0.4 s,
        // 1.2 s in total, the result goes to ui_Main.Done.
        float eyeSpeed = 0.2f;
        if (isWin)
        {
            imageEnemy.sprite = spriteEnemyMask;
            yield return new WaitForSeconds(eyeSpeed);
            imageEnemy.sprite = spriteEnemyMaskEye;
            yield return new WaitForSeconds(eyeSpeed);
            imageEnemy.sprite = spriteEnemyMask;
            yield return new WaitForSeconds(eyeSpeed);
            imageEnemy.sprite = spriteEnemyMaskEye;
            yield return new WaitForSeconds(eyeSpeed);
            imageEnemy.sprite = spriteEnemyMask; 
        }
        else
        {
            imageDragon.sprite = spriteDragonMask;
            yield return new WaitForSeconds(eyeSpeed);
            imageDragon.sprite = spriteDragonMaskEye;
            yield return new WaitForSeconds(eyeSpeed);
            imageDragon.sprite = spriteDragonMask;
            yield return new WaitForSeconds(eyeSpeed);
            imageDragon.sprite = spriteDragonMaskEye;
            yield return new WaitForSeconds(eyeSpeed);
            imageDragon.sprite = spriteDragonMask;
             
        }
        yield return new WaitForSeconds(0.4f);
        ui_Main.Done(isWin);
    } 


    public void Close()
    {
        // Both bars go back to a width of 300 while keeping their heights.
        rect_HundunHP.sizeDelta = new Vector2(300, rect_HundunHP.sizeDelta.y);
        rect_DragonHP.sizeDelta = new Vector2(300, rect_DragonHP.sizeDelta.y);
        for (int i = 0; i < ui_Magics.Length; i++)
        {
            StopCoroutine(ui_Magics[i].MoveDown());
            StopCoroutine(ui_Magics[i].MoveUp());
        }
        StopCoroutine(Zhendong(this.transform,false));
        StopCoroutine(BulletController(false));
        // Deactivating the object stops every coroutine this component started, including the
        // buttons' MoveDown runs started from BulletController.
        this.gameObject.SetActive(false);
    } 
}
