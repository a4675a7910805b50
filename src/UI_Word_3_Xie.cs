/*
 * Prepares the writing step for the manager's current word. Init sets the background sprite,
 * passes the stroke data from JsonUtil to the DrawController and hides the panel at zero scale.
 * WriteStart later turns on the hint and the hand.
 */
using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;



public class UI_Word_3_Xie : MonoBehaviour

{



    /// <summary>

    /// 默认的背景图标

    /// </summary>

    private Image image_WordBackground;



    /// <summary>

    /// 写字控制

    /// </summary>

    private DrawController drawController;



    private void Awake()

    {

        drawController = GetComponent<DrawController>();

        image_WordBackground = GetComponent<Image>();

    }



    /// <summary>

    /// UI 数据初始化

    /// </summary>

    public void Init()

    {

        // The background sprite is named by the word id followed by "D".
        var sprite = ResourcesManager.LoadSprite(GlobalResourcesPath.GetWordSpritetPath(UI_WordManager.instance.word.id, Global.WordWriteBackgroundFolder), UI_WordManager.instance.word.id + "D");

        image_WordBackground.sprite = sprite;



        transform.localScale = Vector3.zero;



        List<int> result;

        // The first argument is null, and both the stroke data and its out list come from the same
        // call.
        drawController.Init(null, JsonUtil.GetWordXieData(UI_WordManager.instance.word.id, out result), result);



        this.gameObject.SetActive(false);

    }





    /// <summary>

    /// 写字开始

    /// </summary>

    public void WriteStart()

    {

        drawController.isNeedHint = true;



        drawController.hand.gameObject.SetActive(true);

    }

}
