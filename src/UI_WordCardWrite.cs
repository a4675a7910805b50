/*
 * Handles one stroke of the writing exercise. While the left mouse button is held over this
 * object, it raises the shared stroke count, shows the parent's child at that position, swaps the
 * shared image to frame "<id>W<count>", and then hides itself. writeIndex and writeArrays are
 * statics that UI_WordCardWriteAuto.CreateBihua fills and resets, so that method must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 挂载在文字卡的Image上 判断手是否移动
/// </summary>
public class UI_WordCardWrite : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{


    public static int writeIndex;
    public static GameObject[] writeArrays;
    /// <summary>
    /// Static, so only the first instance to wake assigns it, and every later instance reuses that
    /// same Image.
    /// </summary>
    private static Image selfImage;
    private bool isIn;

    void Awake()
    {
        if (selfImage==null)
        {
            selfImage = transform.parent.GetComponent<Image>();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isIn = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isIn = false;
    }

    void Update ()
    {

        if (Input.GetMouseButton(0) && isIn)
        {
            writeIndex++;
            if (writeIndex < writeArrays.Length)
            {
                transform.parent.GetChild(writeIndex).gameObject.SetActive(true);
            }
            string path = GlobalResourcesPath.GetWordSpritetPath(UI_WordManager.instance.word.id, Global.WordWriteFolder);
                selfImage.sprite = ResourcesManager.LoadSprite(path, UI_WordManager.instance.word.id.ToString() + "W" + writeIndex);

            // With three strokes the count goes 1, 2, 3. At 3 no further child is shown, the
            // manager's index moves on, and the parent is destroyed 0.4 s later.
            if (writeIndex == writeArrays.Length)
            {
                UI_WordManager.instance.index++;
                Destroy(transform.parent.gameObject, 0.4f);
            }
            gameObject.SetActive(false);
        }
    }
}
