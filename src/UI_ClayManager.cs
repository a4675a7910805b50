/*
 * Runs a step-by-step clay-modelling activity from a list of SzManualClay steps. Init resets state
 * and slides in the colour panel, and NextGroupObject stores a colour for the step's group and
 * spawns its piece through NextClay. Gesture steps play the piece's animation only while the
 * pointer is held, and splicing steps advance when a dragged sprite is dropped near the piece,
 * through BeginDrag, Update and EndDrag. Each step marked done goes through DoneManager, which
 * flies the finished piece into a slot; after the last step the pieces are dragged onto targets
 * and CheckDragResult builds the final model. currentIndex is the shared cursor that most stages
 * read and advance.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class UI_ClayManager : MonoBehaviour {
    public Camera uiCamera;
    public Button buttonClose;
    public Transform transformColorParent;
    public Transform transformOtherParent;
    public Transform transformClayDoneParent;
    public GameObject gameObjectClayItem;
    public GameObject gameObjectClaySplicingItem;
    public UI_ClayDoneStar clayStar;
    public Image imageDragItem;
    public Image imageResultAssemble;
    private List<SzManualClay> listManualClay;
    private List<UI_ClayResultController> listClayResults;
    private int currentIndex;
    private int currentSplicingIndex;
    /// <summary>
    /// Drives three rates: the panel lerp factor speed*deltaTime, and per-frame fly steps of 40
    /// units for position and 60 for scale.
    /// </summary>
    private float speed = 20;
    private Animator animaCurrent;
    private Dictionary<int, Color> dicGroupColor;
    private bool isSelectColor;
    private bool isSelectOther;
    private bool isCanGesture;
    private bool isNeedFly;
    private bool isBeginDrag;
    private bool isBeginAssemble;
    /// <summary>
    /// Local position inside a done slot that a finished piece flies to.
    /// </summary>
    private Vector3 flyTargetPos = new Vector3(30, -50, -50);
    /// <summary>
    /// On-screen position of the side panels, captured before Awake moves them.
    /// </summary>
    private Vector2 startColorParent;
    /// <summary>
    /// Hidden position, 150 units right of startColorParent; the panels ease between the two.
    /// </summary>
    private Vector2 nowColorParent;
    private Transform currentFly;
    /// <summary>
    /// Holds spawned pieces and slot items so the next Init can destroy them; it may hold null
    /// entries from NextClay and already-destroyed objects, both of which Init skips.
    /// </summary>
    private List<GameObject> listWaitDestory;
    private Vector2 lastPos;
    private Vector2 currentPos;
    private Vector3 offsetPos;
    private List<UI_ClayButtonSplicing> listClaySplicingItems;
    /// <summary>
    /// listSplicings, listColors and listObjs are handed to UI_ClayResult: placed splice pieces in
    /// placement order, group colours in choice order, and the pieces and slot items to remove.
    /// </summary>
    private List<Transform> listSplicings;
    private List<Color> listColors;
    private List<GameObject> listObjs;
    private UI_ClaySplicingController currentSplicing;
    private bool isCanNext;

    private void Awake() {
        dicGroupColor = new Dictionary<int, Color>();

        buttonClose.onClick.AddListener(Close);

        startColorParent = transformColorParent.localPosition;
        // Both panels start hidden; Update slides the active one toward startColorParent.
        transformColorParent.localPosition = new Vector2(transformColorParent.localPosition.x + 150, transformColorParent.localPosition.y);
        transformOtherParent.localPosition = transformColorParent.localPosition;
        nowColorParent = transformColorParent.localPosition;

        listClayResults = new List<UI_ClayResultController>();
        listColors = new List<Color>();
        listSplicings = new List<Transform>();
        listObjs = new List<GameObject>();
        listWaitDestory = new List<GameObject>();

        clayStar.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    private void Close() {
        // A currentIndex of -1 marks no active run; the panels snap hidden rather than slide,
        // because the object is deactivated straight after.
        currentIndex = -1;
        transformColorParent.localPosition = nowColorParent;
        transformOtherParent.localPosition = nowColorParent;
        UI_MainManager.instance.canvasMain.renderMode = RenderMode.ScreenSpaceOverlay;
        gameObject.SetActive(false);
    }

    public void Init(List<SzManualClay> listManualClay) {
        //初始化
        this.listManualClay = listManualClay;
        gameObject.SetActive(true);
        // The main canvas uses camera space while the activity is open, and BeginDrag relies on
        // its worldCamera; Close restores overlay mode.
        UI_MainManager.instance.canvasMain.renderMode = RenderMode.ScreenSpaceCamera;
        currentIndex = 0;
        isBeginAssemble = false;
        isSelectOther = false;
        listClayResults.Clear();
        dicGroupColor.Clear();
        listSplicings.Clear();
        listColors.Clear();
        listObjs.Clear();
        imageResultAssemble.gameObject.SetActive(false);
        // A run opens with the colour panel for the first step's group.
        isSelectColor = true;
        //初始化
        for (int i = 0; i < listWaitDestory.Count; i++) {
            if (listWaitDestory[i] == null) {
                continue;
            }
            Destroy(listWaitDestory[i]);
        }
    }

    public void NextGroupObject(Color color) {
        listColors.Add(color);
        // Dictionary.Add throws if this group id already has a colour, so each group passes
        // through colour selection exactly once.
        dicGroupColor.Add(listManualClay[currentIndex].groupid, color);
        NextClay();
        // Clearing isSelectColor after NextClay lets Update slide the colour panel away.
        isSelectColor = false;
    }

    public void BeginDrag(Sprite spriteItem) {
        // Seeds lastPos so that Update moves the drag image by pointer deltas from this point.
        lastPos = Input.mousePosition;
        Vector3 worldPos;
        // Converts the pointer to a world point on the drag image's plane using the main canvas
        // camera, so the image starts under the finger.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(imageDragItem.rectTransform, Input.mousePosition, UI_MainManager.instance.canvasMain.worldCamera, out worldPos);
        imageDragItem.transform.position = worldPos;
        imageDragItem.sprite = spriteItem;
        imageDragItem.gameObject.SetActive(true);
        isBeginDrag = true;
    }

    public void EndDrag() {
        imageDragItem.gameObject.SetActive(false);
        isBeginDrag = false;
        // currentPos is the last pointer position Update recorded; a drop counts when it lies
        // within 100 pixels of the piece's screen position shifted by the step's xPos and yPos, so
        // a piece at (500,300) with offset (40,-20) accepts drops near (540,280).
        if (Vector2.Distance(currentPos, uiCamera.WorldToScreenPoint(currentSplicing.transform.position) + new Vector3(listManualClay[currentIndex].xPos, listManualClay[currentIndex].yPos)) < 100) {
            AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
            NextSplicing();
        } else {
            AudioManager.Play(Global.GlobalFolder, Global.TwoErrorSound);
        }
    }

    public void NextSplicing() {
        // The prefab is named after the step's splicing set and the dragged sprite, and is
        // parented to the next free slot on the current piece.
        GameObject obj = Instantiate(ResourcesManager.LoadObject(GlobalResourcesPath.GetCommonPrefabPath("ClaySplicingItem"), listManualClay[currentIndex].splicing + "_" + imageDragItem.sprite.name), currentSplicing.listSplicings[currentSplicingIndex]);
        listSplicings.Add(obj.transform);
        currentSplicingIndex++;
        // A done step completes the run; otherwise the buttons are rebuilt only when the next step
        // uses a different splicing set.
        if (listManualClay[currentIndex].isdone) {
            DoneManager();
        } else {
            currentIndex++;
            if (listManualClay[currentIndex].splicing != listManualClay[currentIndex - 1].splicing) {
                CreateSplicingList();
            }
        }
    }

    private void CreateSplicingList() {
        // Sprites come from the folder named after the step's splicing set, one per button.
        List<Sprite> listSprites = ResourcesManager.LoadSpriteList(GlobalResourcesPath.GetCommonImagePath("ClaySplicingItem") + "/" + listManualClay[currentIndex].splicing);
        if (listClaySplicingItems == null) {
            listClaySplicingItems = new List<UI_ClayButtonSplicing>();
        }
        // Buttons are pooled: all are hidden first, then reused by index, or created when the pool
        // is shorter than the sprite list.
        for (int i = 0; i < listClaySplicingItems.Count; i++) {
            listClaySplicingItems[i].gameObject.SetActive(false);
        }
        // Passes the same xPos/yPos offset that EndDrag tests drops against.
        UI_HintHandController.instance.Show(transformOtherParent.transform.localPosition, new Vector3(listManualClay[currentIndex].xPos, listManualClay[currentIndex].yPos));
        for (int i = 0; i < listSprites.Count; i++) {
            if (listClaySplicingItems.Count > i) {
                listClaySplicingItems[i].Init(this, listSprites[i]);
            } else {
                GameObject obj = Instantiate(gameObjectClaySplicingItem, transformOtherParent);
                listClaySplicingItems.Add(obj.GetComponent<UI_ClayButtonSplicing>());
                listClaySplicingItems[i].Init(this, listSprites[i]);
            }
        }
    }

    private void NextClay() {
        // DoneManager clears animaCurrent, so a finished piece is not destroyed here; only a
        // gesture piece being replaced is.
        if (animaCurrent != null) {
            Destroy(animaCurrent.gameObject);
        }

        GameObject obj = null;
        // A run of Splicing steps, ending at a done step, shares one piece. The piece is created only on the first step of
        // the run, which takes the colour of its group. The first step is never treated as
        // Splicing.
        if (currentIndex != 0 && listManualClay[currentIndex].claymode == ClayMode.Splicing) {
            if (listManualClay[currentIndex - 1].claymode != ClayMode.Splicing || listManualClay[currentIndex - 1].isdone) {
                obj = Instantiate(ResourcesManager.LoadObject(GlobalResourcesPath.GetCommonPrefabPath("Clay"), listManualClay[currentIndex].id.ToString()), transform);
                currentSplicing = obj.GetComponent<UI_ClaySplicingController>();
                currentSplicing.render.material.color = dicGroupColor[listManualClay[currentIndex].groupid];
                currentSplicingIndex = 0;
                CreateSplicingList();
            }
            // isSelectOther keeps the button panel on screen and stops Update before it checks
            // gestures.
            isSelectOther = true;
        } else {
            obj = Instantiate(ResourcesManager.LoadObject(GlobalResourcesPath.GetCommonPrefabPath("Clay"), listManualClay[currentIndex].id.ToString()), transform);
            // The colour goes on the child skinned mesh; the group must already have a colour, or
            // the dictionary lookup throws.
            obj.GetComponentInChildren<SkinnedMeshRenderer>().material.color = dicGroupColor[listManualClay[currentIndex].groupid];
            animaCurrent = obj.GetComponent<Animator>();
        }
        // obj is null when a splicing run continues; Init skips such entries.
        listWaitDestory.Add(obj);
        // Gestures count only after a fresh mouse release, so the click that picked the colour
        // does not start the animation.
        isCanGesture = false;
    }

    private void Update() {
        // Each frame moves the piece 40 units toward flyTargetPos and its scale 60 units toward
        // 200; once both are within 1, the piece is reparented to this manager, which is the
        // parent UI_ClayResultController waits for before it allows dragging.
        if (isNeedFly) {
            if (currentFly != null) {
                currentFly.localPosition = Vector3.MoveTowards(currentFly.localPosition, flyTargetPos, speed * 2);
                currentFly.localScale = Vector3.MoveTowards(currentFly.localScale, Vector3.one * 200, speed * 3);
                if (Vector3.Distance(currentFly.localPosition, flyTargetPos) < 1 &&
                    Vector2.Distance(currentFly.localScale, Vector2.one * 200) < 1) {
                    currentFly.SetParent(transform);
                    currentFly = null;
                    isNeedFly = false;
                }
            }
        }

        // During assembly only the flight runs; UI_ClayResultController handles dragging the
        // pieces.
        if (isBeginAssemble) {
            return;
        }
        if (isBeginDrag) {
            // With more than one touch the first touch is followed; otherwise the mouse position
            // is used.
            if (Input.touchCount > 1) {
                currentPos = Input.GetTouch(0).position;
            } else {
                currentPos = Input.mousePosition;
            }
            // An unmoved pointer ends the frame early, skipping the panel slides and the gesture
            // check below.
            if (currentPos == lastPos) {
                return;
            }
            offsetPos = currentPos - lastPos;
            imageDragItem.transform.localPosition += offsetPos;
            lastPos = currentPos;
        }
        // The panels ease by a factor of speed*deltaTime, which at 60 frames per second is about
        // 0.33 of the remaining distance per frame.
        if (isSelectOther) {
            transformOtherParent.localPosition = Vector2.Lerp(transformOtherParent.localPosition, startColorParent, speed * Time.deltaTime);
            return;
        } else {
            transformOtherParent.localPosition = Vector2.Lerp(transformOtherParent.localPosition, nowColorParent, speed * Time.deltaTime);
        }

        if (isSelectColor) {
            transformColorParent.localPosition = Vector2.Lerp(transformColorParent.localPosition, startColorParent, speed * Time.deltaTime);
            return;
        } else {
            transformColorParent.localPosition = Vector2.Lerp(transformColorParent.localPosition, nowColorParent, speed * Time.deltaTime);
            if (Input.GetMouseButtonUp(0)) {
                isCanGesture = true;
            }
            // Splicing steps advance through EndDrag, not here; every gesture mode counts as met
            // while the button is held, and an unlisted mode keeps the previous isCanNext.
            switch (listManualClay[currentIndex].claymode) {
                case ClayMode.Splicing:
                    isCanNext = false;
                    return;
                case ClayMode.ZhuanQuanRou:
                    isCanNext = CheckGesture();
                    break;
                case ClayMode.ShangXiaCuo:
                    isCanNext = CheckGesture();
                    break;
                case ClayMode.ZuoYouCuo:
                    isCanNext = CheckGesture();
                    break;
                case ClayMode.ShangXiaNeiNie:
                    isCanNext = CheckGesture();
                    break;
                case ClayMode.ShangXiaWaiNie:
                    isCanNext = CheckGesture();
                    break;
                case ClayMode.ZuoYouNeiNie:
                    isCanNext = CheckGesture();
                    break;
                case ClayMode.ZuoYouWaiNie:
                    isCanNext = CheckGesture();
                    break;
                default:
                    break;
            }

            // The animation plays only while the gesture holds and pauses otherwise; a
            // normalizedTime above 1 means the first loop of layer 0's state has finished.
            if (isCanNext) {
                animaCurrent.speed = 1;
                if (animaCurrent.GetCurrentAnimatorStateInfo(0).normalizedTime > 1) {
                    //完成，放特效，切下一个橡皮泥，然后飞到结果位置
                    if (listManualClay[currentIndex].isdone) {
                        DoneManager();
                    } else {
                        currentIndex++;
                        NextClay();
                    }
                }
            } else {
                animaCurrent.speed = 0;
            }
        }
    }

    private void DoneManager() {
        // Sends the splicing button panel off screen.
        isSelectOther = false;
        GameObject parentObj = Instantiate(gameObjectClayItem, transformClayDoneParent);
        listWaitDestory.Add(parentObj);
        clayStar.Show(Vector2.zero);
        // A splicing run has no animator, so its piece is currentSplicing.
        if (animaCurrent == null) {
            currentFly = currentSplicing.transform;
        } else {
            currentFly = animaCurrent.transform;
        }
        animaCurrent = null;
        listClayResults.Add(currentFly.GetComponent<UI_ClayResultController>());
        listObjs.Add(currentFly.gameObject);
        listObjs.Add(parentObj);
        // Parenting to the slot makes flyTargetPos local to that slot.
        currentFly.SetParent(parentObj.transform);
        isNeedFly = true;
        currentIndex++;
        // If more steps remain, the colour panel returns for the next group; otherwise assembly
        // starts with a guide image and result positions looked up by the first step's manualid.
        if (currentIndex < listManualClay.Count) {
            isSelectColor = true;
        } else {
            isBeginAssemble = true;
            imageResultAssemble.sprite = ResourcesManager.LoadSprite(GlobalResourcesPath.GetCommonImagePath("Clay"), listManualClay[0].manualid.ToString());
            imageResultAssemble.gameObject.SetActive(true);
            List<SzManualClayResult> listResults = DataManualClayResult.GetClayResultByID(listManualClay[0].manualid);
            UI_HintHandController.instance.Show(listClayResults[0].transform.localPosition, listClayResults[0].vecTarget);
            // The i-th result position goes to the i-th finished piece, so the result data needs
            // an entry for every finished piece.
            for (int i = 0; i < listClayResults.Count; i++) {
                listClayResults[i].Init(this, new Vector2(listResults[i].xpos, listResults[i].ypos));
            }
        }
    }

    public void CheckDragResult() {
        // Called after each successful drop; the hint moves to the first piece still undone and
        // the method stops there.
        for (int i = 0; i < listClayResults.Count; i++) {
            if (!listClayResults[i].isDone) {
                UI_HintHandController.instance.Show(listClayResults[i].transform.localPosition, listClayResults[i].vecTarget);
                return;
            }
        }
        // Once every piece is placed, the "<manualid>Done" model replaces them: UI_ClayResult
        // moves the splice pieces into its own slots, tints its renderers with the chosen colours
        // and destroys the per-step objects.
        GameObject obj = Instantiate(ResourcesManager.LoadObject(GlobalResourcesPath.GetCommonPrefabPath("Clay"), listManualClay[0].manualid + "Done"), transform);
        obj.transform.localPosition = new Vector3(0, -160, -100);
        obj.GetComponent<UI_ClayResult>().Init(listSplicings, listColors, listObjs);
        listWaitDestory.Add(obj);
        imageResultAssemble.gameObject.SetActive(false);
    }

    /// <summary>
    /// True only while the left button is held and a release has been seen since the piece
    /// appeared.
    /// </summary>
    private bool CheckGesture() {
        if (!isCanGesture) {
            return false;
        }
        if (Input.GetMouseButton(0)) {
            return true;
        }
        return false;
    }
}
