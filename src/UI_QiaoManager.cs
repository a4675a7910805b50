/*
 * Runs a hammer-and-board knocking mini game. Init plays the start sound, keeps the
 * QiaoController, shows the panel and resets the game. The reset moves the four boards into random
 * parent slots, picks one random position, resets the four drag items and then the hammer. At the
 * picked position the QiaoDown object is hidden and only its UI collider is shown. Close calls Fix
 * on the kept controller, hides the panel and sets the Global flags back. The picked position is
 * kept in a static field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_QiaoManager : MonoBehaviour {
    public ChuiziZa m_chuiziZa; //锤子
    public TreasureGameDrag[] m_TreasureGameDrag;

    private QiaoController qiao;
    public RectTransform[] qianbanDrag;
    public RectTransform[] qianbanDragParent;
    public GameObject[] QiaoDown;
    public GameObject[] QiaoDownUICollider;
    /// <summary>
    /// Static, so one value is shared by every instance and can be read without a reference;
    /// InitQiao sets it to a value from 0 to 3.
    /// </summary>
    public static int number;

    private void Awake() {
        
    }

    public void Close() {
        // Uses the controller stored by Init, so Close is only meaningful after Init has run.
        qiao.Fix();
        gameObject.SetActive(false);
        Global.isOpenUI = false;
        Global.isCanRest = true;
    }

    public void Init(QiaoController qiao) {
        // 播放声音
        AudioManager.PlayConflict(Global.GlobalFolder, Global.QiaoGameBeginSound, false);
        this.qiao = qiao;
        gameObject.SetActive(true);
        InitQiaoGame();
    }


    //初始化敲击游戏
    public void InitQiaoGame() {
        InitQiaoBan();
        InitQiao();
        InitTreasureGameDrag();
        m_chuiziZa.Init();
    }

    public void InitQiaoBan() {
        // Board i is parented to slot randomList[i], then snapped to that slot's origin with no
        // rotation; with four slots the result depends on the order GetRandomList returns.
        List<int> randomList = Global.GetRandomList(4);
        for (int i = 0; i < 4; i++) {
            qianbanDrag[i].parent = qianbanDragParent[randomList[i]];
            qianbanDrag[i].localPosition = Vector3.zero;
            qianbanDrag[i].localRotation = Quaternion.Euler(0, 0, 0);
        }
    }

    public void InitTreasureGameDrag() {
        for (int i = 0; i < 4; i++) {
            m_TreasureGameDrag[i].Init();
        }
    }

    public void InitQiao() {
        // The integer overload of Random.Range excludes the upper bound, so number is 0, 1, 2 or
        // 3.
        number = Random.Range(0, 4);
        // Each pass re-hides QiaoDown[number], so after the loop every QiaoDown is active except
        // the one at number; e.g. number 2 leaves 0, 1 and 3 shown.
        for (int i = 0; i < 4; i++) {
            QiaoDown[i].SetActive(true);
            QiaoDown[number].SetActive(false);
        }
        // The collider loop is the opposite of the loop above: all colliders end up off except the
        // one at number.
        for (int i = 0; i < 4; i++) {
            QiaoDownUICollider[i].SetActive(false);
            QiaoDownUICollider[number].SetActive(true);
        }
    }
}
