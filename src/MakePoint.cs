/*
 * Makes a marker draggable: between pointer down and pointer up on it, Update moves it to the
 * mouse position every frame. Its child Button asks the MakeManager found up the hierarchy to
 * remove and destroy it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MakePoint :MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    bool isDown = false;
    Button buttonClose;
    MakeManager make;
    void Awake()
    {
        buttonClose = GetComponentInChildren<Button>();
        make = GetComponentInParent<MakeManager>();
        buttonClose.onClick.AddListener(Close);
    }

    void Close()
    {
        make.Close(gameObject);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
    }

    void Update()
    {
        if (!isDown)
        {
            return;
        }
        transform.position = Input.mousePosition;
    }
}
