/*
 * Runs one word-choice round. Init picks a target among the leaves' words, shows its pinyin and
 * text, tells each leaf its word and whether it is the target, and queues the spoken prompts. A
 * leaf click calls ResultCheck, which locks every leaf, stores the outcome on HundunController and
 * opens the win or lose panel; Done later stops audio, ends the wait and hides the cage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ChestCageController : MonoBehaviour
{
    public Button buttonHint;
    public Text textWord;        // 文字
    public Text textPinyin;      // 拼音
    public List<UI_ChestCageLeafController> listLeafs;

    private Word word;

    private void Awake()
    {
        buttonHint.onClick.AddListener(Hint);
    }
    private void Hint()
    {
        AudioManager.PlayConflict(TreasureManager.instance.GetClip(word.sort));
    }
    /// <summary>
    /// Picks the target word from the words shown on the leaves. listWord needs at least listLeafs.Count entries,
    /// and the matching leaf is the one whose id equals the target.
    /// </summary>
    public void Init(List<Word> listWord)
    {
        // Integer Random.Range excludes the upper bound, so with four leaves the target is one of
        // listWord[0] to listWord[3].
        word = listWord[Random.Range(0, listLeafs.Count)];
        gameObject.SetActive(true);

        textPinyin.text = word.pinyin;
        textWord.text = word.word;

        for (int i = 0; i < listLeafs.Count; i++)
        {
            listLeafs[i].Init(this, listWord[i], word.id == listWord[i].id);
        }

        AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.TwoSound, false, true);
        AudioManager.PlayWaitOrder(TreasureManager.instance.GetClip(word.sort), false, true);

    }

    public void ResultCheck(bool isReally)
    {
        for (int i = 0; i < listLeafs.Count; i++)
        {
            listLeafs[i].Disable();
        }
        HundunController.instance.isUIWin = isReally;

        if (isReally)
        {
            AudioManager.Play(Global.GlobalFolder, Global.WinSound);
            UI_GameWin.instance.Init(word, this);
        }
        else
        {
            AudioManager.Play(Global.GlobalFolder, Global.LoseSound);
            UI_GameLose.instance.Init(word, this);
        }
    }

    public void Done()
    {
        AudioManager.StopAudio(false,true, false,false);
        HundunController.instance.isWaiting = false;
        Global.isOpenUI = false;
        gameObject.SetActive(false);
    }
}
