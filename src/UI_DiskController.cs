using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_DiskController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{


    int off1 = 3;
    int off2 = 4;

    int speed = 2;
    int speedRotation = 5;
    public bool isDown;
    float rate1;
    float rate2;
    float rate3;
    public int index;
    UI_UnKnownBox_Two ui_two;

    public Image[] imageHuans;
    public Image[] imageWords;

    public Sprite[] spriteRights;
    public Sprite[] spriteDefaults;

    public bool isStart;
    bool isRotation;
    Quaternion[] rotations;
    bool[] isAutoRotationOver;
    bool[] isRotationOver;


    float sceneRate;

    void Awake()
    {
        if (rotations != null)
            return;
        rotations = new Quaternion[2];

        imageHuans = new Image[3];
        imageWords = new Image[3];
        spriteDefaults = new Sprite[3];

        isAutoRotationOver = new bool[2];
        isRotationOver = new bool[2];

        for (int i = 0; i < 3; i++)
        {
            imageHuans[i] = transform.GetChild(i).GetComponent<Image>();
            spriteDefaults[i] = imageHuans[i].sprite;

            imageWords[i] = transform.GetChild(i).GetChild(0).GetChild(0).GetComponent<Image>();
        }

        rate3 = transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x;
        rate2 = transform.GetChild(1).GetComponent<RectTransform>().sizeDelta.x;
        rate1 = transform.GetChild(2).GetComponent<RectTransform>().sizeDelta.x;

        sceneRate = Global.ScreenWidth / Global.canvasSize.x;
    }

    public void Init(UI_UnKnownBox_Two ui_two, Sprite sprite)
    {
        this.ui_two = ui_two;
        Awake();

        transform.GetChild(0).Rotate(Vector3.forward * Random.Range(-180, 180));
        rotations[0] = transform.GetChild(0).rotation;

        transform.GetChild(0).Rotate(Vector3.forward * Random.Range(-180, 180));
        rotations[1] = transform.GetChild(0).rotation;

        transform.GetChild(0).rotation = Quaternion.identity;

        isAutoRotationOver[0] = isAutoRotationOver[1] = false;
        isRotationOver[0] = isRotationOver[1] = false;

        for (int i = 0; i < 3; i++)
        {
            imageWords[i].sprite = sprite;
            imageHuans[i].sprite = spriteDefaults[i];
            transform.GetChild(i).rotation = Quaternion.identity;
        }
        imageHuans[2].sprite = spriteRights[2];
        gameObject.SetActive(true);
    }

    public void StartRotation()
    {
        isStart = true;
        isRotation = true;
    }


    Vector3 mousePos;
    Vector3 lastPos;
    float dis;
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!isStart || isRotation)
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
        lastPos = mousePos;
        dis = Vector2.Distance(transform.position, mousePos);
        if (dis >= rate2 / 2 * sceneRate && dis <= rate3 / 2 * sceneRate)
        {
            index = 0;
            if (!isRotationOver[index])
                isDown = true;
        }
        else if (dis >= rate1 / 2 * sceneRate && dis <= rate2 / 2 * sceneRate)
        {
            index = 1;
            if (!isRotationOver[index])
                isDown = true;
        }
        else
        {
            isDown = false;
        }
        AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.ZhuanpanSound,false,true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!isStart || isRotation)
            return;
        AudioManager.PlayWaitOrder(string.Empty, string.Empty, true, true);
        isDown = false;
    }

    void CheckRotation()
    {
        int off = 10;
        float rotation = transform.GetChild(index).rotation.eulerAngles.z;

        if (Mathf.Abs(rotation) < off || Mathf.Abs(rotation - 360) < off)
        {
            AudioManager.Play(Global.GlobalFolder, Global.JagsawLockSound);
            isRotationOver[index] = true;
            imageHuans[index].sprite = spriteRights[index];
            transform.GetChild(index).rotation = Quaternion.identity;
            isDown = false;
        }

        int i = 0;
        for (i = 0; i < 2; i++)
        {
            if (transform.GetChild(i).rotation.z != 0)
                break;
        }
        if (i == 2)
        {
            //Complete
            ui_two.ZhuanEnd();
        }
    }

    void Update()
    {
        if (isRotation)
        {
            for (int i = 0; i < 2; i++)
            {
                transform.GetChild(i).rotation = Quaternion.Lerp(transform.GetChild(i).rotation, rotations[i], speedRotation * Time.deltaTime);
                if (Vector3.Distance(transform.GetChild(i).rotation.eulerAngles, rotations[i].eulerAngles) < 1 && !isAutoRotationOver[i])
                {
                    isAutoRotationOver[i] = true;
                    if (isAutoRotationOver[0] && isAutoRotationOver[1])
                        isRotation = false;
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
#if UNITY_EDITOR
        mousePos = Input.mousePosition;
#endif

        if (lastPos == mousePos)
            return;
        if (index == 0)
            dis = Vector2.Distance(transform.position, mousePos) / 4;
        else
            dis = Vector2.Distance(transform.position, mousePos) / 2.5f;

        if (mousePos.x > transform.position.x)
        {
            if (mousePos.y < transform.position.y)
            {
                if (mousePos.x < lastPos.x || mousePos.y < lastPos.y)
                {
                    RotationRight();
                }
                if (mousePos.x > lastPos.x || mousePos.y > lastPos.y)
                {
                    RotationLeft();
                }
            }
            else
            {
                if (mousePos.x > lastPos.x || mousePos.y < lastPos.y)
                {
                    RotationRight();
                }
                if (mousePos.x < lastPos.x || mousePos.y > lastPos.y)
                {
                    RotationLeft();
                }
            }
            lastPos = mousePos;
        }
        else
        {
            if (mousePos.y < transform.position.y)
            {
                if (mousePos.x < lastPos.x || mousePos.y > lastPos.y)
                {
                    RotationRight();
                }
                if (mousePos.x > lastPos.x || mousePos.y < lastPos.y)
                {
                    RotationLeft();
                }
            }
            else
            {
                if (mousePos.x < lastPos.x || mousePos.y < lastPos.y)
                {
                    RotationLeft();
                }
                if (mousePos.x > lastPos.x || mousePos.y > lastPos.y)
                {
                    RotationRight();
                }
            }
            lastPos = mousePos;
        }
        CheckRotation();
    }



    void RotationRight()
    {
        transform.GetChild(index).Rotate(Vector3.back, dis * speed * Time.deltaTime);
    }
    void RotationLeft()
    {
        transform.GetChild(index).Rotate(Vector3.forward, dis * speed * Time.deltaTime);
    }
    public void Close()
    {
        isStart = false;
        isDown = false;
    }

}
