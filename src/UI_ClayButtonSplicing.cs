/*
 * A piece button for dragging: Init sets the sprite on its first child and activates it; pressing
 * starts a drag of that sprite on UI_ClayManager, and releasing ends it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_ClayButtonSplicing : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Image imageItem;
    private UI_ClayManager ui_Manager;

    private void Awake()
    {
        if (imageItem == null)
            imageItem = transform.GetChild(0).GetComponent<Image>();
    }
    public void Init(UI_ClayManager ui_Manager, Sprite sprite)
    {
        this.ui_Manager = ui_Manager;
        // Init can run before Awake on an inactive object, so the child image is fetched here if
        // still missing.
        if (imageItem == null)
            imageItem = transform.GetChild(0).GetComponent<Image>();

        imageItem.sprite = sprite;
        gameObject.SetActive(true);
    }

    // 鼠标按下
    public void OnPointerDown(PointerEventData eventData)
    {
        ui_Manager.BeginDrag(imageItem.sprite);
        UI_HintHandController.instance.Close();
        AudioManager.PlayConflict(Global.GlobalFolder, Global.Click2Sound);
    }

    // 松开鼠标
    public void OnPointerUp(PointerEventData eventData)
    {
        ui_Manager.EndDrag();
    }
}
