using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parent centre's free page; the manager opens it and its close button hides it.
/// </summary>
public class UI_ParentCentre_Free : MonoBehaviour
{
    public Button closeButton;

    void Awake()
    {
        closeButton.onClick.AddListener(CloseWindow);
    }

    public void Init(UI_ParentCentre_Manager ui_parent)
    {
        gameObject.SetActive(true);
    }

    void CloseWindow()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        gameObject.SetActive(false);
    }
}
