/*
 * Forwards each of the dragon's private event handlers to the parent UI_TrampolineManager, which
 * advances its sky, drop and finish states.
 */
using UnityEngine;

/// <summary>
/// 控制蹦床上的龙
/// </summary>
public class UI_TrampolineDragon : MonoBehaviour
{
    /// <summary>
    /// 管理器
    /// </summary>
    private UI_TrampolineManager uiManager;
    private void Awake()
    {
        uiManager = GetComponentInParent<UI_TrampolineManager>();
    }
    private void SkyEnd()
    {
        uiManager.JumpDownBegin();
    }
    private void SkyIn()
    {
        uiManager.JumpInSky();
    }
    private void FailDownEnd()
    {
        // Ends the sinking movement before taking a heart.
        uiManager.isJumpFailDown = false;
        uiManager.Hurt();
    }
    private void FailEnd()
    {
        uiManager.JumpFailEnd();
    }
    private void JumpEnd()
    {
        uiManager.JumpEnd();
    }
}
