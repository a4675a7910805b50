/*
 * Calls the manager's Jump on pointer down, using the manager passed to Init, so Init must run
 * first.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_JumpCircleButton : MonoBehaviour, IPointerDownHandler
{

    UI_JumpCircleManager ui_Manager;

    public void Init(UI_JumpCircleManager ui_Manager)
    {
        this.ui_Manager = ui_Manager;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        ui_Manager.Jump();
    }
}
