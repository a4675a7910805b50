/*
 * Makes a spawned food item hover until it is clicked. The click gives the user one of the item
 * and records it in Global.listItems. After that, Update flies the item toward the player's bag
 * while shrinking it, plays the find sound and the item's own clip, and destroys it on arrival.
 * Init must set the item id before the click for the right item to be granted.
 */
using System.Collections;

using UnityEngine;

public class RandomFoodController : MonoBehaviour
{
    private int itemid;

    private bool isClick;
    
    private Vector3 startPos;
    private Vector3 upPos;
    private bool isUp;

    private int speed = 25;
    private float xuanfuSpeed = 0.5f;
    void Start()
    {
        startPos = transform.position;
        upPos = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);

        // Start sets the scale to five, overriding the prefab's scale.
        transform.localScale = Vector3.one * 5;

        StartCoroutine(Xuanfu());
    }

    public void Init(int itemid)
    {
        this.itemid = itemid;
    }

    IEnumerator Xuanfu()
    {
        // The loop ends once isClick is set, so hovering stops and Update takes over the movement.
        while (!isClick)
        {
            if (isUp)
            {
                transform.position = Vector3.MoveTowards(transform.position, startPos, xuanfuSpeed * Time.deltaTime);

                // The 0.02 margin flips direction just before the 0.5-unit top or the start is
                // reached.
                if (transform.position.y < startPos.y + 0.02f)
                {
                    isUp = false;
                }
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, upPos, xuanfuSpeed * Time.deltaTime);

                if (transform.position.y > upPos.y - 0.02f)
                {
                    isUp = true;
                }
            }

            yield return new WaitForEndOfFrame();
        }
    }

    private void OnMouseDown()
    {
        // The flag guards against a second grant in case a click arrives before the collider is
        // gone.
        if (isClick)
        {
            return;
        }

        // Removing the collider stops further mouse events on this object.
        Destroy(GetComponent<Collider>());
        isClick = true;

        MainItemSettlement item = new MainItemSettlement();
        item.id = itemid;
        item.itemSettlement = ItemSettlement.Item;

        DataUserProps.ModifyUserItem(itemid, 1);

        Global.listItems.Add(item);
    }

    private void Update()
    {
        if (!isClick)
        {
            return;
        }

        // Moves 25 units per second, following the bag even while it moves.
        transform.position = Vector3.MoveTowards(transform.position, PlayerLDController.instance.bagTrans.position, speed * Time.deltaTime);

        if (transform.localScale.x > 0.1f)
        {
            // Shrinks one unit per second on each axis. From five it would need about 4.9 seconds
            // to pass 0.1, so at flight speed it usually arrives still visible.
            transform.localScale = new Vector3(transform.localScale.x - Time.deltaTime, transform.localScale.y - Time.deltaTime, transform.localScale.z - Time.deltaTime);
        }
        // The arrival branch runs once, because the object is deactivated and destroyed inside it.
        if (Vector3.Distance(transform.position, PlayerLDController.instance.bagTrans.position) < 0.1f)
        {
            AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.ItemFindSound);

            string pathCloth = GlobalResourcesPath.GetCommonAudioPath("Item");
            // The item's clip is looked up by its numeric id.
            AudioManager.PlayWaitOrder(pathCloth, itemid.ToString());

            gameObject.SetActive(false);
            Destroy(gameObject);

        }
    }

}
