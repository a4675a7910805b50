/*
 * A clickable sprite bubble that stays hidden until Init gives it a type and a name. The name
 * selects the sprite it shows. On a mouse click it either loads the scene with that name or opens
 * the matching UI_MainManager panel. While either global UI flag is set it is drawn transparent
 * and ignores clicks; otherwise it turns to face the main camera each frame.
 */
using UnityEngine;

public class XiaolongBubbletController : MonoBehaviour
{
    private BubbletUIType bubbletName;
    private BubbletType bubbletType;
    private SpriteRenderer reader;

    private void Awake()
    {
        // Requires the first child to carry the SpriteRenderer that shows the bubble image.
        reader = transform.GetChild(0).GetComponent<SpriteRenderer>();

    }
    void Start()
    {
        gameObject.SetActive(false);
        cam = Camera.main.transform;
    }

    //传入的类型决定对应的跳转的UI或者场景，传入UIname，对应加载对应界面的图片用来显示
    public void Init(BubbletType bubbletType, BubbletUIType bubbletName)
    {
        this.bubbletType = bubbletType;
        this.bubbletName = bubbletName;
        string path = GlobalResourcesPath.GetMainImagePath();
        // The sprite's resource name is the enum value's name, for example "ToyBox".
        reader.sprite = ResourcesManager.LoadSprite(path, bubbletName.ToString());
        gameObject.SetActive(true);
    }
    public void InitAgain()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    void OnMouseDown()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI)
        {
            return;
        }
        switch (bubbletType)
        {
            case BubbletType.Link:
                // For Link bubbles the scene name is the enum name.
                LoadSceneManager.LoadScene(bubbletName.ToString());
                break;
            case BubbletType.OpenUI:
                OpenUI();
                break;
        }
    }

    void OpenUI()
    {
        // A name with no case here does nothing when clicked.
        switch (bubbletName.ToString())
        {
            case "BookShelf":
                UI_MainManager.instance.GotoMap();
                break;
            case "ClothRoom":
                UI_MainManager.instance.GoToClothRoom();
                break;
            case "Treasure":
                UI_MainManager.instance.GoToTreasure();
                break;
            case "Kitchen":
                UI_MainManager.instance.GotoFridge();
                break;
            case "Music":
                UI_MainManager.instance.GotoMsuic();
                break;
            case "ToyBox":
                UI_MainManager.instance.GotoToyBox();
                break;
        }
    }

    private Transform cam;
    void Update()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI)
        {
            // Setting the color to Color.clear hides the bubble without deactivating it, so it
            // reappears as soon as the flags clear.
            reader.color = Color.clear;
            return;
        }
        //LateUpdate中还是动画效果,所以使用Update
        if (cam == null)
        {
            cam = Camera.main.transform;
            // When the camera is looked up late, turning toward it starts on the next frame.
            return;
        }
        reader.color = Color.white;
        transform.LookAt(cam);
    }
}
