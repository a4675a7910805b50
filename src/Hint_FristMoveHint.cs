/*
 * A one-time tutorial hint: Show plays a sound, sets Global.isOpenUI and starts the hint hand
 * moving from the Point1 child to the Point2 child. A pointer press on it clears the flag, closes
 * the hand and hides the object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 第一次移动提示。
/// </summary>
public class Hint_FristMoveHint : MonoBehaviour, IPointerDownHandler
{
    public static Hint_FristMoveHint instance;//单例

    public AudioClip clipHint;//提示音效

    private Transform point1;//起始位置
    private Transform point2;//目标位置

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // point1 and point2 are looked up only when LearnCount is zero, and Show reads both.
        if (TreasureManager.instance.LearnCount != 0)
        {
            gameObject.SetActive(false);
            return;
        }

        point1 = transform.Find("Point1");
        point2 = transform.Find("Point2");
        // The hint starts hidden and stays so until Show activates it.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示提示。
    /// </summary>
    public void Show()
    {
        AudioManager.PlayConflict(clipHint, false);

        Global.isOpenUI = true;
        UI_HintHandController.instance.Show(point1.position, point2.position, false, true, true);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 点击。
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        // Undoes Show's UI flag and hand. The hint sound is left to AudioManager.
        Global.isOpenUI = false;
        UI_HintHandController.instance.Close();
        gameObject.SetActive(false);
    }
}
