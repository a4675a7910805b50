/*
 * Forwards a single-touch press to the time picker, passing controlTransform and whether this
 * object is named "left" in any letter case; multi-touch presses are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class UI_ParentCnter_TimeSelect : MonoBehaviour, IPointerDownHandler
{

    public Transform controlTransform;
    UI_ParentCentre_Rest_ChooseTime ui_Parent;
    public void Init(UI_ParentCentre_Rest_ChooseTime ui_Parent)
    {
        this.ui_Parent = ui_Parent;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (Input.touchCount > 1)
        {
            return;
        }
        ui_Parent.SetCurrentTransfrom(controlTransform, name.ToUpper().Equals("LEFT"));
    }
}
