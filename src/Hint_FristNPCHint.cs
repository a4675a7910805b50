/*
 * Shows a first-interaction hint when the player comes near an NPC. Every 0.1 seconds while no UI
 * holds Global.isOpenUI, it checks the player's distance to each NPC found at Start; one within
 * Global.UseDis gets its sprite shown. Show sets isOpenUI, so scanning pauses until a press clears
 * it and hides the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 第一次交互——NPC提示
/// </summary> 
public class Hint_FristNPCHint : MonoBehaviour, IPointerDownHandler
{
    public AudioClip clipHint;//提示音效
    public List<Sprite> listSprites;//NPC斜对话框
    public Image imageHint;//当前显示斜对话框

    private Image imageCurrent;//当前Image
    private Color colorDefault;
    private NPCController[] listNPCs;//场景上全部npc
    private float _time;//计时
    private float _timeMax = 0.1f;//时间间隔

    void Awake()
    {
        imageCurrent = GetComponent<Image>();
        imageHint.gameObject.SetActive(false);
        // Until Show runs, the overlay is transparent and lets clicks through; its authored color
        // is kept in colorDefault for Show to restore.
        imageCurrent.raycastTarget = false;
        colorDefault = imageCurrent.color;
        imageCurrent.color = Color.clear;
        // The object stays active only while GetUserIsTask returns false.
        gameObject.SetActive(!DataUserNPCTask.GetUserIsTask());
    }

    void Start()
    {
        listNPCs = FindObjectsOfType<NPCController>();
    }

    /// <summary>
    /// 显示。
    /// </summary>
    void Show()
    {
        AudioManager.PlayConflict(clipHint, false);

        Global.isOpenUI = true;
        imageCurrent.raycastTarget = true;
        imageCurrent.color = colorDefault;
        imageHint.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (Global.isOpenUI)
        {
            return;
        }
        _time += Time.deltaTime;

        if (_time > _timeMax)
        {
            _time = 0;
            // Each NPC in range calls Show, so with two in range in one pass the later one's
            // sprite is the one left showing.
            for (int i = 0; i < listNPCs.Length; i++)
            {
                float dis = Vector3.Distance(PlayerLDController.instance.transform.position, listNPCs[i].transform.position);
                if (dis < Global.UseDis)//NPC距离player进行判断
                {
                    // Sprites are indexed by npcid minus 2: npcid 2 uses the first sprite, npcid 5
                    // the fourth.
                    imageHint.sprite = listSprites[listNPCs[i].npcid - 2];
                    Show();
                }
            }
        }
    }

    /// <summary>
    /// 点击。
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        Global.isOpenUI = false;
        UI_HintHandController.instance.Close();
        gameObject.SetActive(false);
    }
}
