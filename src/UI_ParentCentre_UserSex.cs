/*
 * Sex picker for the bound-baby popup. The girl or boy button writes the matching label into the
 * popup's userSex text and then hides this panel; back hides it without change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_ParentCentre_UserSex : MonoBehaviour
{
	public  UI_ParentCentre_BindedPop uI_ParentCentre_BindedPop;
    //女宝宝
    public Button girlButton;
    //男宝宝
    public Button boyButton;
    //返回按钮
    public Button backButton;
    void Start ()
    {
		girlButton.onClick.AddListener(GirlClick);
		boyButton.onClick.AddListener(BoyClick);
		backButton.onClick.AddListener(BackClick);
	}
	//女孩事件
	void GirlClick()
	{
		uI_ParentCentre_BindedPop.userSex.text = "女宝宝";
		BackClick();
	}
	//男孩事件
	void BoyClick()
	{
		uI_ParentCentre_BindedPop.userSex.text = "男宝宝";
		BackClick();
	}
	void BackClick()
	{
		gameObject.SetActive(false);
	}
}
