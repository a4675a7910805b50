/*
 * Drives an AR viewing panel. Awake caches the "ARBG" background child, hooks up the close and buy
 * buttons and finds the scene's ARAnimaManager. Start hides everything, so the panel stays off
 * until Init is called. Init shows the AR scene and its parent camera rig, hides the main objects
 * and main buttons, and chooses the hint and buy button from global flags. Close undoes those
 * steps and resets the shared Global UI flags, so Init and Close are meant to be called in pairs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UI_ARManager : MonoBehaviour
{
    public Button buttonClose;
    public GameObject arObj; //AR场景
    public GameObject mainObjs; //背景
    public GameObject arHintObj;
    public Button buttonBuy;
    public Text text;
    GameObject imageObj;//背景图片
    ARAnimaManager arManager;
    private void Awake()
    {
        imageObj = transform.Find("ARBG").gameObject;
        buttonClose.onClick.AddListener(Close);
        buttonBuy.onClick.AddListener(Buy);
        arManager = FindObjectOfType<ARAnimaManager>();
    }

    /// <summary>
    /// The children are hidden at once. The AR rig's parent and this panel are switched off only
    /// after the first frame finishes, which leaves Init as the only way to show them again.
    /// </summary>
    IEnumerator Start()
    {
        arHintObj.SetActive(false);
        arObj.SetActive(false);
        imageObj.SetActive(false);
        buttonClose.gameObject.SetActive(false);
        yield return new WaitForEndOfFrame();
        arObj.transform.parent.gameObject.SetActive(false); //关闭AR相机控制器
        gameObject.SetActive(false); //关闭UI3_ARManager
    }

    void Close()
    {
        gameObject.SetActive(false);
        arObj.transform.parent.gameObject.SetActive(false); //关闭AR相机控制器
        arObj.SetActive(false);
        UI_MainManager.instance.HideButton(false);
        UI_MainManager.instance.SetViewMainCam(true);
        if(UI_WordManager.instance.ui_word_4_chang != null)
        UI_WordManager.instance.ui_word_4_chang.Close();
        UI_WordManager.instance.gameObject.SetActive(false);
        mainObjs.SetActive(true);
        Global.isOpenUI = false;
        Global.isCanRest = true;
        arManager.word = null;
    }
    void Buy()
    {
        AudioManager.StopAudio(true, false, false, true);
        Global.pcEnum = ToParentCenterType.ToBinding;
        Global.isGotoBuy = true;
        UI_ParentCentre_Verification.instance.Show(5, true, false);
    }


    public void Init()
    {

        if (Global.isHaveARCard == false)
        {
            arHintObj.SetActive(true);
        }
        else
        {
            arHintObj.SetActive(false);
        }
        AudioManager.PlayConflict(Global.GlobalFolder, Global.StartARSound, false); //播放开始ar的音效
        UI_MainManager.instance.HideButton(true);
        imageObj.SetActive(true);
        buttonClose.gameObject.SetActive(true);
        gameObject.SetActive(true);
        arObj.SetActive(true);
        arObj.transform.parent.gameObject.SetActive(true);
        mainObjs.SetActive(false);
        // Global.isShield picks which of the two is visible: when it is set the text appears and
        // the buy button hides, and when it is clear the reverse happens.
        text.gameObject.SetActive(Global.isShield);
        buttonBuy.gameObject.SetActive(!Global.isShield);
    }
}
