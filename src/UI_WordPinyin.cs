/*
 * Caches its own Text and its first child's Text as word and pinyin labels, then hides the object
 * on wake.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 挂载于文字卡FrontImage上
/// </summary>
public class UI_WordPinyin : MonoBehaviour
{
    public Text text_Pinyin;
    public Text text_Word;
    void Awake()
    {
        text_Word = GetComponent<Text>();
        text_Pinyin = transform.GetChild(0).GetComponent<Text>();
        gameObject.SetActive(false);
    }
}
