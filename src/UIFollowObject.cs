/*
 * Shows a download progress bar over this object's position on the map while a download runs. All
 * instances share one static background image, found by scene path by the first instance to wake,
 * so one bar exists and each Init pulls it to its own object.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIFollowObject : MonoBehaviour
{
    /// <summary>
    /// 加载界面UI
    /// </summary>
    public Image imageLoad;
    /// <summary>
    /// 加载界面显示背景
    /// </summary>
    public static Image imageLoadBackage;
    private Camera mapCamera;
    /// <summary>
    /// 判断是否在下载
    /// </summary>
    private bool isDownload;
    private Vector3 wordPos;
    private float ScreenHeightRate;
    private float ScreenWidthRate;
    void Awake()
    {
        // The map camera is looked up among the children of this object's great-grandparent.
        mapCamera = transform.parent.parent.parent.GetComponentInChildren<Camera>();
        if (imageLoadBackage == null)
        {
            imageLoadBackage = GameObject.Find("Canvas/MapUI/WordUIProgress").GetComponent<Image>();
        }
        imageLoad = imageLoadBackage.transform.GetChild(0).GetComponent<Image>();

        imageLoadBackage.gameObject.SetActive(false);
        // Scales the bar to screen height relative to 1080: a 1440 px high screen gives 1.33,
        // while shorter screens keep scale 1.
        ScreenHeightRate = Screen.height / 1080f;
        if (ScreenHeightRate < 1)
        {
            imageLoadBackage.transform.localScale = Vector3.one;
        }
        else
        {
            imageLoadBackage.transform.localScale = new Vector3(ScreenHeightRate, ScreenHeightRate, 1);
        }
    }
    void Update()
    {
        if (isDownload)
        {
            wordPos = mapCamera.WorldToScreenPoint(transform.position);
            // Each frame the bar follows the object's screen point, raised 18 px at 1080 height
            // and proportionally more on taller screens.
            imageLoadBackage.transform.position = new Vector3(wordPos.x, wordPos.y + 18 * ScreenHeightRate, wordPos.z);
        }
    }

    /// <summary>
    /// 打开此UI
    /// </summary>
    public void Init()
    {
        isDownload = true;
        imageLoadBackage.gameObject.SetActive(true);
    }
    /// <summary>
    /// 关闭此UI
    /// </summary>
    public void Close()
    {
        imageLoadBackage.gameObject.SetActive(false);
        isDownload = false;
    }
}
