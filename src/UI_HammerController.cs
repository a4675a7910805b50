using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_HammerController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public bool isDown;
    bool isDone;
    Vector3 mousePos;
    Vector3 lastPos;
    Vector3 offsetPos;
    Vector3 startPos;

    Image image;
    Transform child;
    Quaternion startRotation;
    UI_UnKnownBox_Two ui_Two;

    int zaIndex = 3;

    Quaternion xuliRotation = new Quaternion(0, 0, -0.2f, 1);
    Quaternion zaRotation = new Quaternion(0, 0, 0.3f, 1);

    float xuliSpeed = 10;
    float zaSpeed = 20;

    void Awake()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
            child = transform.GetChild(0);
            startRotation = child.rotation;
            startPos = transform.localPosition;
        }
    }

    public void Init(UI_UnKnownBox_Two ui_Two)
    {
        this.ui_Two = ui_Two;
        Awake();

        transform.localPosition = startPos;
        isDone = false;
        isDown = false;
        image.raycastTarget = true;
        child.rotation = startRotation;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isDone)
            return;

        UI_HintHandController.instance.Close();

        isDown = true;

        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        if (Input.touchCount > 1)
        {
            mousePos = Input.GetTouch(0).position;
        }
        else
        {
            mousePos = Input.mousePosition;
        }
#if UNITY_EDITOR_WIN
        mousePos = Input.mousePosition;
#endif
        lastPos = mousePos;
    }



    public void OnPointerUp(PointerEventData eventData)

    {
        if (isDone)
            return;
        isDown = false;
        if (Vector2.Distance(transform.position, ui_Two.iceDoorButton.transform.position) < 450)
        {
            AudioManager.Play(Global.GlobalFolder, Global.HammerLockSound);
            isDone = true;
            image.raycastTarget = false;
            transform.position = ui_Two.iceDoorButton.transform.position;
        }
    }


    public void Za()
    {
        if (zaIndex == 3)
        {
            child.rotation = startRotation;
            zaIndex = 1;
        }
    }

    void Update()
    {
        if (isDone)
        {

            if (zaIndex == 1)
            {
                child.rotation = Quaternion.Lerp(child.rotation, xuliRotation, xuliSpeed * Time.deltaTime);

                if (Vector3.Distance(child.rotation.eulerAngles, xuliRotation.eulerAngles) < 1)
                {
                    zaIndex = 2;
                }
            }
            else if (zaIndex == 2)
            {
                child.rotation = Quaternion.Lerp(child.rotation, zaRotation, zaSpeed * Time.deltaTime);
                if (Vector3.Distance(child.rotation.eulerAngles, zaRotation.eulerAngles) < 1)
                {
                    ui_Two.ZaEnd();
                    zaIndex = 3;
                }
            }

            return;
        }
        if (!isDown)
            return;


        if (Input.touchCount > 1)
        {
            mousePos = Input.GetTouch(0).position;
        }
        else
        {
            mousePos = Input.mousePosition;
        }
#if UNITY_EDITOR_WIN
        mousePos = Input.mousePosition;
#endif
        if (mousePos == lastPos)
            return;

        child.rotation = startRotation;
        offsetPos = mousePos - lastPos;
        transform.position += offsetPos;
        lastPos = mousePos;

    }


}
