/*
 * Decides whether to prompt the user to bind a phone. The prompt appears when the local user has
 * no server account, meaning the user info is missing or its ServerUserId is 0, and at least 20
 * words have been learned. The two CheckWordCount overloads differ only in where the count comes
 * from: the caller passes it, or ServiceWord.GetLearnWordCount supplies it. Both return true when
 * the panel is shown. The bind button opens parent verification, and Update hides the panel once
 * that verification panel has closed.
 */
using Solretor.XingLin.Hatch;
using UnityEngine;
using UnityEngine.UI;
public class UI_PhoneBind : MonoBehaviour {
    public UserInfo userInfo;
    public Button PhoneBindButton;
    public Button labaButton;
    /// <summary>
    /// Static, so the bound state found by the last check is visible to all other code.
    /// </summary>
    public static bool YetBlid = false;
    private bool isClick;

    void PlayAudio()
    {
        string path = GlobalResourcesPath.GetPersonalCenterAudioPath();
        AudioManager.PlayConflict(path, "Binding", false);
    }
    public bool CheckWordCount(float LearnWordNumber)
    {
        userInfo = DataUserInfo.Instance.GetUserInfo(0);
        if (userInfo == null)
        {
            YetBlid = false;
        }
        else
        {
            if (userInfo.ServerUserId == 0)
            {
                YetBlid = false;
            }
            else
            {
                YetBlid = true;
            }
        }

        PhoneBindButton.onClick.AddListener(PhoneBindBT);
        labaButton.onClick.AddListener(PlayAudio);
        // A count of 19 keeps the panel hidden and returns false; a count of 20 or more shows it,
        // provided the user is not bound.
        if (!YetBlid && LearnWordNumber >= 20)//学习单词大于20个
        {
            PlayAudio();
            gameObject.SetActive(true);
            Global.isOpenUI = true;
            // Global audio is stopped before the binding prompt is played again, so the prompt
            // plays after the stop.
            AudioManager.StopAudio(true, true, true, true);
            PlayAudio();
            return true;
        }
        else
        {
            gameObject.SetActive(false);
            return false;
        }
    }
    
    public bool CheckWordCount()
    {
        int num = ServiceWord.GetLearnWordCount();
        userInfo = DataUserInfo.Instance.GetUserInfo(0);
        if (userInfo == null)
        {
            YetBlid = false;
        }
        else
        {
            if (userInfo.ServerUserId == 0)
            {
                YetBlid = false;
            }
            else
            {
                YetBlid = true;
            }
        }
        PhoneBindButton.onClick.AddListener(PhoneBindBT);
        labaButton.onClick.AddListener(PlayAudio);
        if (!YetBlid && num >= 20)
        {
            PlayAudio();
            gameObject.SetActive(true);
            Global.isOpenUI = true;
            AudioManager.StopAudio(true, true, true, true);
            PlayAudio();
            return true;
        }
        else
        {
            gameObject.SetActive(false);
            return false;
        }
    }

    /// <summary>
    /// Does nothing until the bind button has been pressed. After that, it closes this panel and
    /// restores the UI flags on the first frame the verification panel is inactive.
    /// </summary>
    private void Update()
    {
        if (!isClick)
        {
            return;
        }
        if (!UI_ParentCentre_Verification.instance.gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            Global.isOpenUI = false;
            Global.isCanRest = true;
            isClick = false;
        }
    }
    void PhoneBindBT()
    {
        isClick = true;
        // Marks the parent-center target as binding, so the verification flow knows what it was
        // opened for.
        Global.pcEnum = ToParentCenterType.ToBinding;
        string path = GlobalResourcesPath.GetPersonalCenterAudioPath();
        UI_ParentCentre_Verification.instance.Show(Solretor.XingLin.Hatch.GlobalResourcesPath.parentVerficationType.stop, true, false);
    }
}
