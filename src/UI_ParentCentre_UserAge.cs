/*
 * Age picker for the bound-baby popup. Choosing a toggle writes the matching age label into the
 * popup's userAge text and hides this panel, and the back button hides the panel without changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ParentCentre_UserAge : MonoBehaviour
{
	public  UI_ParentCentre_BindedPop uI_ParentCentre_BindedPop;
    //返回按钮
    public Button BackButton;
    //年龄
    public Toggle[] ageToggle;
    void Start ()
	{ 
		BackButton.onClick.AddListener(BackClick);
	}
	//返回按钮点击事件
	void BackClick()
	{
		gameObject.SetActive(false);
	}
	//年龄选择
	public void AgeClick()
	{
        // The first toggle that is on, checked from index 0 to 7, wins. Eight toggles are needed
        // unless an earlier one is on, and with none on the panel stays open and unchanged.
        for (int i = 0; i <ageToggle.Length; i++)
        {
		    if (ageToggle[0].isOn)
            {
			    uI_ParentCentre_BindedPop.userAge.text = "半岁";
			    BackClick();
		    }
            else if (ageToggle[1].isOn)
            {
			    uI_ParentCentre_BindedPop.userAge.text = "1岁";
			    BackClick();
		    }
            else if (ageToggle[2].isOn)
            {
			    uI_ParentCentre_BindedPop.userAge.text = "2岁";
			    BackClick();
		    }
            else if (ageToggle[3].isOn)
            {
			    uI_ParentCentre_BindedPop.userAge.text = "3岁";
			    BackClick();
		    }
            else if (ageToggle[4].isOn)
            {
			    uI_ParentCentre_BindedPop.userAge.text = "4岁";
			    BackClick();
		    }
            else if (ageToggle[5].isOn)
            {
			    uI_ParentCentre_BindedPop.userAge.text = "5岁";
			    BackClick();
		    }
            else if (ageToggle[6].isOn)
            {
			    uI_ParentCentre_BindedPop.userAge.text = "6岁";
			    BackClick();
		    }
            else if (ageToggle[7].isOn)
            {
			    uI_ParentCentre_BindedPop.userAge.text = "6岁以上";
			    BackClick();
		    }
        }
	}
}
