/*
 * Shows an item icon floating in 3D near a QiaoController or AnimalController. It is visible and
 * facing the main camera only while the player is within dis units and no UI is open. Start begins
 * a coroutine that bobs the icon up and down. Init sets the icon sprite and the controller that a
 * tap opens. A press and a release close together count as a tap, and the tap opens the matching
 * UI_TreasureManager panel. The renderer colour serves as the visibility flag that both mouse
 * handlers check.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class UI_ItemBullet : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    SpriteRenderer spriteItemRenderer;
    Transform mainCam;
    private Vector2 clickPos;
    private Vector2 mousePos;
    QiaoController qiaoContrller;
    AnimalController animal;
    private bool isIn;
    /// <summary>
    /// dis is a world-space distance to the player; inside it the icon is shown.
    /// </summary>
    private int dis = 10;
    private float speed = 0.1f;
    private Vector3 startPos;
    private Vector3 upPos;
    private bool isUp;
    void Awake()
    {
        mainCam = Camera.main.transform;
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteItemRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
    }
    void Start()
    {
        startPos = transform.localPosition;
        // The bob runs between the start position and a point 0.2 units higher.
        upPos = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.2f, transform.localPosition.z);
        StartCoroutine(Xuanfu());
    }

    IEnumerator Xuanfu()
    {
        // MoveTowards at 0.1 units per second, with the direction flipping 0.02 short of each end,
        // gives roughly 1.6 seconds per leg.
        while (true)
        {
            if (isUp)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, startPos, speed * Time.deltaTime);
                if (transform.localPosition.y < startPos.y + 0.02f)
                {
                    isUp = false;
                }
            }
            else
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, upPos, speed * Time.deltaTime);
                if (transform.localPosition.y > upPos.y - 0.02f)
                {
                    isUp = true;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }


    public void Init(int itemID, QiaoController qiaoContrller,AnimalController animal = null)
    {
        this.qiaoContrller = qiaoContrller;
        this.animal = animal;
        if (spriteItemRenderer == null)
        {
            // Init may run before Awake has cached the child renderer, so it is fetched here if
            // still null.
            spriteItemRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
        }
        string itemPath = GlobalResourcesPath.GetCommonImagePath("Item");
        // The sprite is loaded from the common "Item" image folder and named by the item id, e.g.
        // id 5 loads "5".
        spriteItemRenderer.sprite = ResourcesManager.LoadSprite(itemPath, itemID.ToString());
    }
    public void Update()
	{
		if (Global.isOpenUI)
		{
			// An open UI hides the icon. Because the colour is also the visibility flag, this also
			// blocks taps.
			spriteRenderer.color = Color.clear;
			spriteItemRenderer.color = Color.clear;
			return;
		}
		if (Vector3.Distance(base.transform.position, PlayerLDController.instance.transform.position) < this.dis)
		{
			this.spriteRenderer.color = Color.white;
			this.spriteItemRenderer.color = Color.white;
		}
		else
		{
			if (this.isIn)
			{
				// On leaving range, if isIn is set, the shared event component and needed item id
				// are cleared, with -1 meaning no item.
				Global.eventCompennt = null;
				Global.needItemID = -1;
				this.isIn = false;
			}
			this.spriteRenderer.color = Color.clear;
			this.spriteItemRenderer.color = Color.clear;
		}
		if (this.spriteRenderer.color == Color.white)
		{
			// The icon turns toward the camera only while visible.
			base.transform.LookAt(this.mainCam);
		}
	}
	private void OnMouseDown()
	{
		if (Global.isOpenUI)
		{
			return;
		}
		if (this.spriteRenderer.color == Color.clear)
		{
			return;
		}
		if (Input.touchCount > 1)
		{
			this.clickPos = Input.GetTouch(0).position;
		}
		else
		{
			this.clickPos = Input.mousePosition;
		}
	}
	private void OnMouseUp()
	{
		if (Global.isOpenUI)
		{
			return;
		}
		if (this.spriteRenderer.color == Color.clear)
		{
			return;
		}
		if (Input.touchCount > 1)
		{
			this.mousePos = Input.GetTouch(0).position;
		}
		else
		{
			this.mousePos = Input.mousePosition;
		}
		// Only a release within Global.ClickOffset of the press counts as a tap, so drags are
		// ignored.
		if (Vector2.Distance(this.clickPos, this.mousePos) < Global.ClickOffset)
		{
			AudioManager.Play(Global.GlobalFolder, Global.ClickSound);
			// A bridge controller takes priority. The animal is checked only when no
			// QiaoController was given.
			if (this.qiaoContrller != null)
			{
				UI_TreasureManager.instance.ShowQiao(this.qiaoContrller);
			}
			else if (this.animal != null)
			{
				string text = this.animal.GetType().ToString();
				// The switch matches on the runtime type name, and types not listed do nothing.
				switch (text)
				{
				case "QiongqiController":
                        UI_TreasureManager.instance.ShowAnimal((QiongqiController)this.animal);
					break;
				case "JiController":
                        UI_TreasureManager.instance.ShowJiAnimal((JiController)this.animal);
					break;
				case "HuanController":
                        UI_TreasureManager.instance.ShowHuanAnimal((HuanController)this.animal);
					break;
				case "ChenghuangController":
                        UI_TreasureManager.instance.ShowChenghuangAnimal((ChenghuangController)this.animal);
					break;
				}
			}
		}
	}
}
