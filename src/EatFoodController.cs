/*
 * Controls one food item taken from the open fridge. A short tap lifts it out, drops it to the
 * floor and hands it to XiaolongMainController.BeginEat. After that the item can be dragged within
 * the room's walls and floors. FridgeController creates the component and must call Init first,
 * since OnMouseUp uses the fridge reference. Dragging is driven by Update polling the mouse button
 * while isDown is set by the collider handlers. Global.isDragFood and ChangeCurrentFood report
 * when a drag starts and ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EatFoodController : MonoBehaviour
{
    FridgeController fridge;
    public SzUserProps userItem;
    public void Init(FridgeController fridge, SzUserProps userItem)
    {
        this.fridge = fridge;
        this.userItem = userItem;
    }
    public bool isDraging;

    bool isCanDrag;
    bool isClick;
    bool isDroping;
    Transform camMain;
    Vector2 clickPos;
    Vector2 mousePos;
    Vector3 vecDrop;



    bool isDown;

    Vector3 curPosition;
    Vector3 curScreenSpace;
    Vector3 screenSpace;
    Vector3 offset;

    private void OnMouseDown()
    {
        AudioManager.Play(Global.GlobalFolder, Global.ClickSound);
        isDown = true;
        if (isClick)
        {
            return;
        }
        if (Input.touchCount > 1)
        {
            clickPos = Input.GetTouch(0).position;
        }
        else
        {
            clickPos = Input.mousePosition;
        }
    }
    private void OnMouseUp()
    {
        isDown = false;
        if (isClick)
        {
            return;
        }
        if (Input.touchCount > 1)
        {
            mousePos = Input.GetTouch(0).position;
        }
        else
        {
            mousePos = Input.mousePosition;
        }
        // Press and release more than Global.ClickOffset apart count as a swipe and are ignored.
        if (Vector2.Distance(mousePos, clickPos) > Global.ClickOffset)
        {
            return;
        }
        // With isLimitFood set, the fridge just closes, and this item, still in the fridge's
        // temporary list, is destroyed without using up stock.
        if (XiaolongMainController.instance.isLimitFood)
        {
            fridge.CloseDoor();
            return;
        }
        isClick = true;
        // Parenting to lookObj and zeroing the local position places the item at that object's
        // world position. Unparenting keeps that world position.
        transform.SetParent(fridge.lookObj.transform);
        transform.localPosition = Vector3.zero;
        transform.SetParent(null);
        if (camMain == null)
        {
            camMain = Camera.main.transform;
        }
        transform.position = new Vector3(camMain.transform.position.x + Random.Range(-2f, 2f), 0, transform.position.z);
        // One unit is removed from the user's stock. Passing gameObject makes CloseDoor drop the
        // item from its cleanup list, so it is not destroyed with the rest.
        DataUserProps.ModifyUserItem(userItem.Props.id, -1);
        fridge.CloseDoor(gameObject);
        StartCoroutine(WaitDrop());
    }

    void Update()
    {
        if (Global.isOpenUI || !isCanDrag || Global.isOpenVerificationUI)
        {
            return;
        }
        if (isDroping)
        {
            transform.position = Vector3.MoveTowards(transform.position, vecDrop, 10 * Time.deltaTime);
            if (Vector2.Distance(transform.position, vecDrop) < 0.1f)
            {
                isDroping = false;
                isDraging = false;
            }
            return;
        }
        if (Input.GetMouseButtonDown(0) && isDown)
        {

            isDraging = true;
            Global.isDragFood = true;
            XiaolongMainController.instance.ChangeCurrentFood(this, true);
            //获得鼠标左键按下时，鼠标的屏幕坐标，并转换成世界坐标
            screenSpace = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y + 0.2f, 6.5f));
            transform.position = screenSpace;

            // The item's screen depth is kept in screenSpace.z so later drag frames convert the
            // pointer at the same depth. offset is the gap between the item and the pointer.
            screenSpace = Camera.main.WorldToScreenPoint(transform.position);

            offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
        }

        else if (Input.GetMouseButton(0) && isDown)
        {
            if (Input.touchCount > 1)
            {
                curScreenSpace = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y + 0.2f, screenSpace.z);
            }
            else
            {
                curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y + 0.2f, screenSpace.z);
            }

            curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
            // If the new y leaves the band from first floor plus 0.6 to second floor, x is clamped
            // to the walls and y is held at the current height clamped to the band. Otherwise only
            // an x past a wall is replaced by the current x clamped to the walls. An out-of-range
            // frame therefore holds that axis instead of following the pointer.
            if (curPosition.y < XiaolongMainController.instance.fristFloorPostion.position.y + 0.6f || curPosition.y > XiaolongMainController.instance.twoFloorPostion.position.y)
            {
                curPosition = new Vector3(Mathf.Clamp(curPosition.x, XiaolongMainController.instance.leftWallPostion.position.x, XiaolongMainController.instance.rightWallPostion.position.x), Mathf.Clamp(transform.position.y, XiaolongMainController.instance.fristFloorPostion.position.y + 0.6f, XiaolongMainController.instance.twoFloorPostion.position.y), curPosition.z);
            }
            else if (curPosition.x < XiaolongMainController.instance.leftWallPostion.position.x || curPosition.x > XiaolongMainController.instance.rightWallPostion.position.x)
            {
                curPosition = new Vector3(Mathf.Clamp(transform.position.x, XiaolongMainController.instance.leftWallPostion.position.x, XiaolongMainController.instance.rightWallPostion.position.x), curPosition.y, curPosition.z);
            }
            transform.position = curPosition;
        }
        else if (Input.GetMouseButtonUp(0) && isDraging)
        {
            isDroping = true;
            // On release the item falls straight down to 0.4 above the first floor. Update moves
            // it there at 10 units per second and clears the drag flags within 0.1.
            vecDrop = new Vector3(transform.position.x, XiaolongMainController.instance.fristFloorPostion.position.y + 0.4f, transform.position.z);
            Global.isDragFood = false;
            XiaolongMainController.instance.ChangeCurrentFood(this, false);
        }
    }

    public void Eated()
    {
        if (isDraging)
        {
            Global.isDragFood = false;
        }
    }

    /// <summary>
    /// Rises 0.3 and shifts 2 lower in z while scaling toward 4, until within 0.1 of that height.
    /// It then pauses 0.2 seconds and descends to 0.6 above the first floor, and only then calls
    /// BeginEat and allows dragging.
    /// </summary>
    IEnumerator WaitDrop()
    {
        float speed = 5;
        Vector3 vec = new Vector3(transform.position.x, transform.position.y + 0.3f, transform.position.z - 2);
        Vector3 scaleVec = Vector3.one * 4f;
        while (transform.position.y < vec.y - 0.1f)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, scaleVec, speed * Time.deltaTime);
            transform.position = Vector3.Lerp(transform.position, vec, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.2f);
        speed = 10;
        vec = new Vector3(transform.position.x, XiaolongMainController.instance.fristFloorPostion.position.y, transform.position.z);
        while (transform.position.y > vec.y + 0.6f)
        {
            transform.position = Vector3.MoveTowards(transform.position, vec, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        XiaolongMainController.instance.BeginEat(this);
        isCanDrag = true;
    }
}
