// Stand-in for the ShareSDK plug-in (social sharing): nothing is sent; a share reports back at once
// through shareHandler as a success, with its request id and the shared content.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum ContentType
    {
        Webpage
    }

    public enum ResponseState
    {
        Success,
        Fail,
        Cancel
    }

    public enum PlatformType
    {
    }

    public class ShareContent
    {
        internal readonly Hashtable content = new Hashtable();

        public void SetTitle(string title) { content["title"] = title; }
        public void SetText(string text) { content["text"] = text; }
        public void SetImageUrl(string imageUrl) { content["imageUrl"] = imageUrl; }
        public void SetUrl(string url) { content["url"] = url; }
        public void SetShareType(int shareType) { content["type"] = shareType; }
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void ShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);
        public ShareResultHandler shareHandler;

        int reqID;

        public int ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y)
        {
            reqID++;
            PlatformType type = platforms != null && platforms.Length > 0 ? platforms[0] : default(PlatformType);
            if (shareHandler != null)
                shareHandler(reqID, ResponseState.Success, type, content.content);
            return reqID;
        }
    }
}
