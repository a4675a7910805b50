/*
 * A color swatch button that passes its first child's image color to
 * UI_ClayManager.NextGroupObject; the manager is found in the scene on the first click and cached
 * for later ones.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ClayButtonColor : MonoBehaviour
{
    private Button buttonColor;
    private Image imageColor;
    private UI_ClayManager ui_Mangaer;

    private void Awake()
    {
        imageColor = transform.GetChild(0).GetComponent<Image>();
        buttonColor = GetComponent<Button>();
        buttonColor.onClick.AddListener(SelectColor);
    }

    private void SelectColor()
    {
        if (ui_Mangaer == null)
        {
            ui_Mangaer = FindObjectOfType<UI_ClayManager>();
        }
        
        ui_Mangaer.NextGroupObject(imageColor.color);
        AudioManager.PlayConflict(Global.GlobalFolder, Global.Click2Sound);
    }
}
