/*
 * Opens the ShareSDK platform picker with a webpage link built from the server URLs and the
 * current user id, and logs failures reported back to the share handler.
 */
using UnityEngine;
using cn.sharesdk.unity3d;
using System.Collections;


public class ShareContorller : MonoBehaviour
{

	private ShareSDK shareSdk;
	// Use this for initialization  
	void Start()
	{
		// A ShareSDK component must exist in the scene when Start runs, and the result handler is
		// subscribed once here.
		shareSdk = FindObjectOfType<ShareSDK>();
		shareSdk.shareHandler += ShareResultHandle;
	}

	public void OnClickedToShare()
	{
		ShareContent content = new ShareContent();
		content.SetTitle ("【萌娃国学】0元领取精美儿童图书先到先得！");
		content.SetText ("0元领取精美儿童图书, 数量有限！");
		content.SetImageUrl ("http://res.example/Icon.jpg");
		long user_id = DataUserInfo.GetServerUserId ();
		// For a user id of 42, the link is Global.ServerURL_Gen plus Global.ServerURL_Share
		// followed by "?user_id=42".
		content.SetUrl (Global.ServerURL_Gen + Global.ServerURL_Share + "?user_id="+user_id);
		content.SetShareType((int)ContentType.Webpage);
		shareSdk.ShowPlatformList (null, content, 100, 100);
	}

	/**
     * 分享结果处理
     */
	void ShareResultHandle(int reqID, ResponseState state, PlatformType type, Hashtable data)
	{
		// Only Fail is acted on, by printing the stack and message; success and cancel do nothing.
		if (state == ResponseState.Success)
		{
		}
		else if (state == ResponseState.Fail)
		{
            print("fail! throwable stack = " + data["stack"] + "; error msg = " + data["msg"]);
		}
		else if (state == ResponseState.Cancel)
		{
		}
	}
}
