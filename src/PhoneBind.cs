/*
 * Shows a phone-binding prompt with a voice clip and hands the user to the parent-centre
 * verification screen when they choose to bind. The panel starts hidden in Awake, and Open shows
 * it and plays the clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhoneBind : MonoBehaviour {
    public static PhoneBind instance;
    public GameObject phoneBindObj;
    public Button phoneBindButton;
    public Button labaButton;
    public Button closeButton;
    
    /// <summary>
    /// Buttons are wired in Awake, so Open can be used by other scripts right after the object
    /// wakes, before Start.
    /// </summary>
    void Awake () {
        instance = this;
        phoneBindObj.SetActive(false);
        phoneBindButton.onClick.AddListener(PhoneBindBT);
        labaButton.onClick.AddListener(PlayAudio);
        closeButton.onClick.AddListener(Close);
    }

    void PlayAudio()
    {
        string Folder = GlobalResourcesPath.GetPersonalCenterAudioPath();
        string fileName = "Binding";
        AudioManager.PlayConflict(Folder, fileName,false);
    }

    public void Open()
    {
        phoneBindObj.SetActive(true);
        PlayAudio();
    }

    /// <summary>
    /// Marks the parent-centre target as binding, opens verification with the stop type, then
    /// deactivates this component's whole GameObject rather than only the panel.
    /// </summary>
    void PhoneBindBT()
    {
        Global.pcEnum = ToParentCenterType.ToBinding;
        UI_ParentCentre_Verification.instance.Show(Solretor.XingLin.Hatch.GlobalResourcesPath.parentVerficationType.stop, false, false);
        gameObject.SetActive(false);
        
    }
    /// <summary>
    /// Hides only the panel, so the component stays active and can be opened again.
    /// </summary>
    public void Close()
    {
        phoneBindObj.SetActive(false);
    }
}
