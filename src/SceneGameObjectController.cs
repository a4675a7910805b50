/*
 * Turns a tap on a scene object into navigation. On release it reads the modelType of the
 * SceneGameObjectHintController found under it and calls the matching UI_MainManager method.
 * Presses and releases are both ignored while the main UI is open.
 */
using UnityEngine;
using System.Xml.Serialization;
public class SceneGameObjectController :MonoBehaviour{
    private SceneGameObjectHintController hintChild;
    //检查鼠标起点
    private Vector2 clickPos,lastPos;
    private void Awake()
    {
        // GetComponentInChildren searches this object and then its children. A hint component must
        // be found, since OnMouseUp reads its modelType without a null check.
        hintChild = GetComponentInChildren<SceneGameObjectHintController>();
    }
    void OnMouseDown()
    {
        if (Global.isOpenUI) return;
        // When a touch is active, the first touch's position is used; otherwise the mouse position
        // is used, so the same code serves both kinds of input.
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
        // The distance must be strictly below Global.ClickOffset. A modelType with no case here
        // does nothing.
        if (Vector2.Distance(clickPos, lastPos) < Global.ClickOffset)
        {
            switch (hintChild.modelType)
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
