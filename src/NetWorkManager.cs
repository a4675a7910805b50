/*
 * Posts form data to server endpoints by coroutine, with the full address built through
 * Global.URLInfo. The Action overload uses WWW and invokes its callback only when the response
 * code is "200". The ResultCallBack overload drops requests whose user_id is "0", then adds a
 * "sign" field and posts with UnityWebRequest. It always reports back with either data or a
 * message and a success flag. Both IsAnalySuccese overloads write the shared _isPostSuccese flag,
 * which IsPostSuccese returns. The Update method keeps the screen awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine.Networking;
public class NetworkManager : MonoBehaviour
{
    public bool isSurePhoneNet;
	void Awake()
	{
		// Each Awake overwrites the static Instance, so the most recently awakened component is
		// the one other code reaches.
		Instance=this;
		DontDestroyOnLoad(this);
	}

	void Update()
	{
		//保持屏幕常亮
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	public static NetworkManager Instance;

	/// <summary>
	/// Written only by the WWW-based POST after its request finishes, so GetProgress reflects only
	/// that path.
	/// </summary>
	float _progress = 0;

	/// <summary>
	/// Set false on failure by both parsers, but set true only by the Action overload of
	/// IsAnalySuccese.
	/// </summary>
	bool _isPostSuccese;

	public Button btn;

    //用户停留时间
    public void AnalyUserStayTime(string url, Dictionary<string, string> post, Action callback = null)
    {
        url = GetURL(url);
        StartCoroutine (POST (url, post, callback)); 
    }
    IEnumerator POST(string url, Dictionary<string, string> post, Action callback = null)
    {
        WWWForm form = new WWWForm();
        // The post dictionary must not be null here, because this path has no null check before
        // the loop.
        foreach (KeyValuePair<string, string> pair in post)
        {
            form.AddField(pair.Key, pair.Value);  //添加表单
        }
		WWW www = new WWW (url, form); 					//创建www实例
		yield return www;
		_progress = www.progress;
		string mContent=string.Empty;
		//判断连接状态
		if (www.error != null)
		{
			// On a transport error the callback is not invoked and _isPostSuccese keeps its
			// previous value.
			mContent= "error :" + www.error;
			Debug.Log ("==========================>请求失败"+mContent);
		}
		else
		{
			mContent=www.text;
			Debug.Log("==========================>请求成功");
            IsAnalySuccese(mContent,callback);
		}
	}

    //朝服务器发送数据
    //url 请求地址 Post提交Dictionary对象 Msg服务器返回数据
    public void AnalyUserStayTime(string url, Dictionary<string, string> post = null, ResultCallBack callback = null)
    {
        // A user_id of exactly "0" makes the call return without sending anything or invoking the
        // callback.
        if (post!=null)
        {
            if (post.ContainsKey("user_id"))
            {
                if (post["user_id"] == "0")
                {
                    return;
                }
            }
        }
        string url_completed = GetURL(url);
        StartCoroutine(POST(url_completed, post, callback));
    }





    IEnumerator POST(string url, Dictionary<string, string> post, ResultCallBack callback = null)
    {
        print("URL===============" + url);
        WWWForm form = new WWWForm();
        if (post != null)
        {
            foreach (KeyValuePair<string, string> pair in post)
            {
                form.AddField(pair.Key, pair.Value);  //添加表单
            }
        }
        // The sign is computed from the original post dictionary, which may be null, and is
        // appended after the other fields.
        string sign=SystemUtil.GetParsMd5(post);
        form.AddField("sign", sign);

        // The address is escaped with Uri.EscapeUriString, and the request counts as failed after
        // 5 seconds.
        UnityWebRequest request = UnityWebRequest.Post(Uri.EscapeUriString(url),form);
        request.timeout = 5;
        yield return request.Send();
        string mContent="";
        if (request.error!=null)
        {
            Debug.Log("==========================>请求失败:"+request.error);
        }
        else
        {
            mContent = request.downloadHandler.text;
            Debug.Log("==========================>请求成功，" + mContent);
        }
        //判断返回的请求状态
        IsAnalySuccese(mContent, callback);
        request.Dispose();
    }

    void IsAnalySuccese(string mContent, ResultCallBack callback = null)
    {
        // Empty content, which is also what a failed request leaves, reports failure with a new
        // empty JsonData.
        if (string.IsNullOrEmpty(mContent))
        {
            _isPostSuccese = false;
            if (callback != null)
                callback(new JsonData(),false);
        }
        else
        {

            print(mContent);
            // The response must carry a "code" field. For example, {"code":200,"data":{...}}
            // passes data with true, while any other code passes the "msg" field with false.
            JsonData jsonMsg = JsonMapper.ToObject(mContent);

            if ((jsonMsg["code"]).ToString() == "200")
            {
                if (callback != null)
                    callback(jsonMsg["data"],true);
            }
            else
            {
                if (callback != null)
                    callback(jsonMsg["msg"], false);
            }
        }
    }

    void IsAnalySuccese(string mContent, Action callback = null)
    {
        // Only null counts as failure here, whereas the other overload also treats an empty string
        // as failure.
        if (mContent == null)
        {
            _isPostSuccese = false;
        }
        else
        {
            JsonData jsonMsg = JsonMapper.ToObject(mContent);

            // Code "200" sets success and invokes the callback with no arguments; other codes set
            // failure without calling it.
            if ((jsonMsg["code"]).ToString() == "200")
            {
                _isPostSuccese = true;
                if (callback != null)
                    callback();
            }
            else
            {
                _isPostSuccese = false;
            }
        }
    }




    //拼接得到请求地址
    string GetURL(string str)
    {
        return Global.URLInfo(str);
    }

    //返回请求状态
    public bool IsPostSuccese()
    {
        return _isPostSuccese;
    }

	//返回请求进度
	public float GetProgress()
	{
		return _progress;
	}

}
