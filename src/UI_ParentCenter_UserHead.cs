/*
 * Avatar picker under a UI_ParentCentre_BindedPop. Each of six buttons copies its matching sprite
 * into the parent's userHeadImage and babyInfoUser, records a 1-based headNumber and closes this
 * panel. Awake wires the buttons by index, so headItemButton and headItemSprite each need at least
 * six entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ParentCenter_UserHead : MonoBehaviour
{
    /// <summary>
    /// Must be assigned, because every head button writes into it.
    /// </summary>
    public UI_ParentCentre_BindedPop uI_ParentCentre_BindedPop;//获取父脚本

    public Button backButton;

    public Button[] headItemButton;//按钮

    public Sprite[] headItemSprite;//图片
    private void Awake()
    {
        // Back only hides this panel and changes nothing on the parent.
        backButton.onClick.AddListener(BackClik);
        headItemButton[0].onClick.AddListener(HeadItemButton0);
        headItemButton[1].onClick.AddListener(HeadItemButton1);
        headItemButton[2].onClick.AddListener(HeadItemButton2);
        headItemButton[3].onClick.AddListener(HeadItemButton3);
        headItemButton[4].onClick.AddListener(HeadItemButton4);
        headItemButton[5].onClick.AddListener(HeadItemButton5);
    }

    void BackClik()
    {
        // Deactivating is the whole close; the parent keeps whatever was chosen last.
        gameObject.SetActive(false);
    }

    void HeadItemButton0()
    {
        // Button 0 uses sprite 0 but sets headNumber 1; the other handlers keep the same offset of
        // one, so button 5 gives 6.
        uI_ParentCentre_BindedPop.userHeadImage.sprite = headItemSprite[0];
        uI_ParentCentre_BindedPop.babyInfoUser.sprite = headItemSprite[0];
        //修改头像数据
        uI_ParentCentre_BindedPop.headNumber = 1;
        // Closing last means the picker hides right after a choice.
        BackClik();
    }

    void HeadItemButton1()
    {
        uI_ParentCentre_BindedPop.userHeadImage.sprite = headItemSprite[1];
        uI_ParentCentre_BindedPop.babyInfoUser.sprite = headItemSprite[1];
        //修改头像数据
        uI_ParentCentre_BindedPop.headNumber = 2;
        BackClik();
    }

    void HeadItemButton2()
    {
        uI_ParentCentre_BindedPop.userHeadImage.sprite = headItemSprite[2];
        uI_ParentCentre_BindedPop.babyInfoUser.sprite = headItemSprite[2];
        //修改头像数据
        uI_ParentCentre_BindedPop.headNumber = 3;
        BackClik();
    }

    void HeadItemButton3()
    {
        uI_ParentCentre_BindedPop.userHeadImage.sprite = headItemSprite[3];
        uI_ParentCentre_BindedPop.babyInfoUser.sprite = headItemSprite[3];
        //修改头像数据
        uI_ParentCentre_BindedPop.headNumber = 4;
        BackClik();
    }
    void HeadItemButton4()
    {
        uI_ParentCentre_BindedPop.userHeadImage.sprite = headItemSprite[4];
        uI_ParentCentre_BindedPop.babyInfoUser.sprite = headItemSprite[4];
        //修改头像数据
        uI_ParentCentre_BindedPop.headNumber = 5;
        BackClik();
    }
    void HeadItemButton5()
    {
        uI_ParentCentre_BindedPop.userHeadImage.sprite = headItemSprite[5];
        uI_ParentCentre_BindedPop.babyInfoUser.sprite = headItemSprite[5];
        //修改头像数据
        uI_ParentCentre_BindedPop.headNumber = 6;
        BackClik();
    }
}
