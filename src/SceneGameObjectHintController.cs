/*
 * Shows a floating hint over a scene object. It grows to its authored scale when the main camera
 * is within 3 units horizontally and shrinks toward nothing otherwise. The scale is captured in
 * Awake and then zeroed, so hints start hidden. Each growth plays a sound once, and the hint
 * vanishes instantly while the main or verification UI is open. Tapping the hint routes to the
 * same UI_MainManager screens as SceneGameObjectController, using this component's own modelType.
 */
using UnityEngine;
using System.Xml.Serialization;
public class SceneGameObjectHintController : MonoBehaviour
{
    public ModelTypeFunctionExtend modelType;
    
    private Transform cam;
    private Vector3 bigSize;
    private bool isBig;
    //检查鼠标起点
    private Vector2 clickPos,lastPos;
    private float speed = 10f;

    void Awake()
    {
        // Camera.main must exist when this component wakes.
        cam = Camera.main.transform;
        bigSize = transform.localScale;
        transform.localScale = Vector3.zero;
    }

    void Update()
    {
        if (Global.isOpenUI||Global.isOpenVerificationUI)
        {
            Hide();
            return;
        }
        // Only the x distance counts. For example, a camera at x 5 and a hint at x 1.5 differ by
        // 3.5, so the hint shrinks.
        if (Mathf.Abs(cam.transform.position.x - transform.position.x) > 3)
        {
            Small();
        }
        else
        {
            Big();
        }
    }
    private void Small()
    {
        isBig = false;
        // Lerp covers speed * deltaTime of the remaining gap each frame, 0.2 at 50 frames per
        // second, so the scale approaches its target without landing on it exactly.
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, speed * Time.deltaTime);
    }
    private void Big()
    {
        // Small resets isBig, so the sound plays once each time the camera comes back into range
        // rather than every frame. Hide leaves isBig unchanged, so closing the UI near the hint
        // regrows it silently.
        if (!isBig)
        {
            isBig = true;
            AudioManager.Play(Global.GlobalFolder, Global.MainBulletSound);
        }
        transform.localScale = Vector3.Lerp(transform.localScale, bigSize, speed * Time.deltaTime);
    }
    private void Hide()
    {
        transform.localScale = Vector3.zero;
    }
    void OnMouseDown()
    {
        if (Global.isOpenUI) return;
        if (Input.touchCount > 0)
        {
            clickPos = Input.GetTouch(0).position;
        }
        else
        {
            clickPos = Input.mousePosition;
        }
    }
    void OnMouseUp()
    {
        if (Global.isOpenUI) return;
        if (Input.touchCount > 0)
        {
            lastPos = Input.GetTouch(0).position;
        }
        else
        {
            lastPos = Input.mousePosition;
        }
        // Uses the same strict tap test and the same type-to-screen mapping as
        // SceneGameObjectController.
        if (Vector2.Distance(clickPos, lastPos) < Global.ClickOffset)
        {
            switch (modelType)
            {
                case ModelTypeFunctionExtend.Map:
                    UI_MainManager.instance.GotoMap();
                    break;
                case ModelTypeFunctionExtend.ClothRoom:
                    UI_MainManager.instance.GoToClothRoom();
                    break;
                case ModelTypeFunctionExtend.Kitchen:
                    UI_MainManager.instance.GotoFridge();
                    break;
                case ModelTypeFunctionExtend.Music:
                    UI_MainManager.instance.GotoMsuic();
                    break;
                case ModelTypeFunctionExtend.ToyBox:
                    UI_MainManager.instance.GotoToyBox();
                    break;
                case ModelTypeFunctionExtend.CYGS:
                    UI_MainManager.instance.GotoCYGS();
                    break;
                case ModelTypeFunctionExtend.Shenhua:
                    UI_MainManager.instance.GotoShenhua();
                    break;
                case ModelTypeFunctionExtend.Poetry:
                    UI_MainManager.instance.GotoPoetry();
                    break;
                case ModelTypeFunctionExtend.Story:
                    UI_MainManager.instance.GotoStory();
                    break;
                case ModelTypeFunctionExtend.AR:
                    UI_MainManager.instance.GotoAR();
                    break;
                case ModelTypeFunctionExtend.Manual:
                    UI_MainManager.instance.GotoManual();
                    break;
                case ModelTypeFunctionExtend.BookShelf:
                    UI_MainManager.instance.GotoBookshelf();
                    break;
            }

        }
    }
}
