/*
 * One icon on the settlement screen. A word item shows its text over the default sprite, while any
 * other item gets a sprite loaded by id, and a tap plays the matching sound.
 * Init(MainItemSettlement) can run before Awake, so both call the guarded parameterless Init.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结算界面中的单个物品图标脚本
/// </summary>
public class UI_SettlementItem : MonoBehaviour
{
    private Button buttonItem;
    private Image imageItem;
    private Text textWord;
    private Sprite spriteWord;
    private MainItemSettlement mainItemSettlement;

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Runs its set-up once, using buttonItem as the guard, so the click listener is never added
    /// twice. The child image's starting sprite is kept as the word sprite.
    /// </summary>
    private void Init()
    {
        if (buttonItem == null)
        {
            buttonItem = GetComponent<Button>();
            buttonItem.onClick.AddListener(Check);

            imageItem = transform.GetChild(0).GetComponent<Image>();
            textWord = GetComponentInChildren<Text>();
            spriteWord = imageItem.sprite;
        }
    }
    public void Init(MainItemSettlement mainItemSettlement)
    {
        Init();
        this.mainItemSettlement = mainItemSettlement;
        textWord.gameObject.SetActive(false);
        switch (mainItemSettlement.itemSettlement)
        {
            case ItemSettlement.Word:
                imageItem.sprite = spriteWord;
                textWord.gameObject.SetActive(true);
                textWord.text = mainItemSettlement.text;
                break;
            case ItemSettlement.Cloth:
            default:
                string path = GlobalResourcesPath.GetCommonImagePath("Item");
                // Cloth falls through to the default case, so cloth and other items both load an
                // Item sprite by id; only their sounds differ in Check.
                imageItem.sprite = ResourcesManager.LoadSprite(path, mainItemSettlement.id.ToString());
                break;
        }
    }

    private void Check()
    {
        switch (mainItemSettlement.itemSettlement)
        {
            case ItemSettlement.Word:
                AudioManager.PlayConflict(GlobalResourcesPath.GetWordAudioPath(mainItemSettlement.id, Global.WordFolder), mainItemSettlement.id.ToString(), false);
                break;
            case ItemSettlement.Cloth:
                AudioManager.PlayConflict(Global.GlobalFolder, Global.ClothSound, false);
                break;
            default:
                string path = GlobalResourcesPath.GetCommonAudioPath("Item");
                AudioManager.PlayConflict(path, mainItemSettlement.id.ToString(), false);
                break;
        }
    }
}
