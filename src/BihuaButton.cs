/*
 * Forwards each pointer click on this UI object to the MakeManager found on it or a parent,
 * calling Create.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BihuaButton : MonoBehaviour, IPointerClickHandler
{
    MakeManager make;
    void Awake()
    {
        make = GetComponentInParent<MakeManager>();
    }
    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {
        make.Create();
    }

    #endregion
}
