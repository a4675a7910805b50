/*
 * Turns the dragon Animator's callbacks into Animator bool changes and flags on the shared
 * XiaolongMainController instance, covering the idle sit, jump sound, eating, coming up, hiding,
 * dragging and clicking. None of the callbacks is called within this class, so each runs only when
 * triggered from outside. The eating callbacks hand off to XiaolongEatRandomController, which
 * shows the clickable hint sprite at the dragon's head.
 */
using UnityEngine;

public class XiaolongAnimaController : MonoBehaviour
{
    private Animator anima;
    public bool isNeedEventClose;//动画是否需要关闭某些事件,目前只有龙出来播放动画的时候需要
    public bool isNeedClose;//动画是否需要关闭一个
    public bool isNeedJumpHigh, isNeedJumpDown;
    public Vector3 changePos;
    public float speed;
    private XiaolongEatRandomController xiaolongEat;

    private void Awake()
    {
        // Found once here, so EatRandom reuses the same hint controller each time.
        xiaolongEat = FindObjectOfType<XiaolongEatRandomController>();
        anima = GetComponent<Animator>();
    }

    //没互动的时候坐下动画播放结束
    void SitAnimaEnd()
    {
        anima.SetBool("isSiting", true);
    }

    void DragonJumpUP()
    {
        // The jump sound is skipped while either global UI flag is set.
        if (Global.isOpenUI || Global.isOpenVerificationUI)
        {
            return;
        }
        AudioManager.Play(Global.DragonAIFolder, Global.DragonJumpUpSound);
    }

    void EatOver()
    {
        XiaolongMainController.instance.isEatOver = true;
    }
    bool isShowHint;
    void EatRandomBeginOver()
    {
        // The parameter name is built from the current random choice, so a value of 2 sets
        // "isEatRandom2".
        anima.SetBool("isEatRandom" + XiaolongMainController.instance.currentEatRandom, true);
        isShowHint = false;
    }
    void EatRandom()
    {
        if (!isShowHint)
        {
            // Passing Vector3.zero gives y == 0, which makes Show place the hint at the dragon's
            // head and route its click to InteractionClick.
            xiaolongEat.Show(Vector3.zero);
        }
    }
    void EatRandomEndOver()
    {
        XiaolongMainController.instance.isEatRandomPlaying = false;
    }

    #region 龙出现的动画回调
    void ComeUpOver()
    {
        anima.SetBool("isComeUping", true);
        XiaolongMainController.instance.isCanDragonInteraction = true;
    }

    void CloseDragonInteraction()
    {
        XiaolongMainController.instance.isCanDragonInteraction = false;
    }

    void ComeUpDone()
    {
        XiaolongMainController.instance.isCanDragonInteraction = false;
        // Only x is replaced by the dragon's current x; the stored y and z are kept.
        XiaolongMainController.instance.startVec = new Vector3(transform.position.x, XiaolongMainController.instance.startVec.y, XiaolongMainController.instance.startVec.z);
        XiaolongMainController.instance.interactionIndex = 10;
        anima.SetBool("isComeUping", false);
        anima.SetBool("isComeUp", false);
        anima.SetBool("isComeMiss", false);
        anima.SetBool("isComeClick", false);
    }
    #endregion

    void HideOver()
    {
        XiaolongMainController.instance.DragonHideOver();
    }

    void DragOver()
    {
        // All drag bools are cleared together, so no drag state stays set after the drag animation
        // ends.
        anima.SetBool("isDraging", false);
        anima.SetBool("isDragFalling1", false);
        anima.SetBool("isDragEnd1", false);
        anima.SetBool("isDragFalling2", false);
        anima.SetBool("isDragEnd2", false);
    }

    void ClcikOver()
    {
        // Both click variants are reset, whichever one was played.
        anima.SetBool("isClick1", false);
        anima.SetBool("isClick2", false);
    }
}
