/*
 * Makes a bubble face the main camera every frame and turns a short tap on it into video playback
 * for the VideoNPCController linked through Init. On a tap within twice Global.UseDis of the
 * player, it looks up the video URL and time text for the NPC's type and id. It creates the shared
 * VideoManager from a prefab if none exists. It then plays the local file, or, after a network
 * check, the remote URL while a copy is saved in the background. The treasure scene audio is
 * stopped whenever playback starts.
 */
using UnityEngine;
public class VideoNPCBubbleController : MonoBehaviour
{
    /// <summary>
    /// 手势点击
    /// </summary>
    private Vector2 clickPos;
    /// <summary>
    /// 手势点击2
    /// </summary>
    private Vector2 lastPos;

    private VideoNPCController videoNpc;
    private Transform cam;
    void Start()
    {
        cam = Camera.main.transform;
    }
    /// <summary>
    /// Called from VideoNPCController.Awake, which finds this bubble among its children.
    /// </summary>
    public void Init(VideoNPCController vidioNPC)
    {
        videoNpc = vidioNPC;
    }

    private void Update()
    {
        transform.LookAt(cam);
    }

    private void OnMouseDown()
    {
        if (Global.isOpenUI)
        {
            return;
        }

        if (Input.touchCount > 0)
        {
            clickPos = Input.GetTouch(0).position;
        }
        else
        {
            clickPos = Input.mousePosition;
        }
    }

    void OnMouseUp()
    {
        if (Global.isOpenUI)
        {
            return;
        }

        if (Input.touchCount > 0)
        {
            lastPos = Input.GetTouch(0).position;
        }
        else
        {
            lastPos = Input.mousePosition;
        }
        // Same tap test as the NPC scripts: press and release must lie closer than
        // Global.ClickOffset.
        if (Vector2.Distance(clickPos, lastPos) < Global.ClickOffset)
        {
            // Bubble taps are accepted up to twice Global.UseDis, twice the reach of a tap on the
            // NPC itself.
            if (Vector3.Distance(PlayerLDController.instance.transform.position,transform.position)>Global.UseDis*2)
            {
                return;
            }
            // Each VideoType case fills the same values from its own data table and path helpers;
            // urls keeps the URL's segments so the last one becomes the saved file name, e.g.
            // ".../clips/a.mp4" gives "a.mp4".
            bool isExists = false;
            string url = string.Empty;
            string dataTime = string.Empty;
            string localPath = string.Empty;
            string path = string.Empty;
            string[] urls = null;
            switch (videoNpc.type)
            {
                case VideoType.Cygs:
                    DataCygs.GetInfo(out url, out dataTime, videoNpc.id);
                    isExists = PathUtil.isExistsCygsByUrl(url);
                    path = PathUtil.getCygsDataPath();
                    urls = url.Split('/');
                    localPath = PathUtil.getCygsLocalPathByUrl(url);
                    break;
                case VideoType.Music:
                    DataMusic.GetInfo(out url, out dataTime, videoNpc.id);
                    isExists = PathUtil.isExistsMusicByUrl(url);
                    path = PathUtil.getMusicDataPath();
                    urls = url.Split('/');
                    localPath = PathUtil.getMusicLocalPathByUrl(url);
                    break;
                case VideoType.Poetry:
                    DataPoetry.GetInfo(out url, out dataTime, videoNpc.id);
                    isExists = PathUtil.isExistsPoetryByUrl(url);
                    path = PathUtil.getPoetryDataPath();
                    urls = url.Split('/');
                    localPath = PathUtil.getPoetryLocalPathByUrl(url);

                    break;
                case VideoType.Shenhua:
                    DataShenHua.GetInfo(out url, out dataTime, videoNpc.id);
                    isExists = PathUtil.isExistsShenhuaByUrl(url);
                    path = PathUtil.getShenhuaDataPath();
                    urls = url.Split('/');
                    localPath = PathUtil.getShenHuaLocalPathByUrl(url);
                    break;
                case VideoType.Story:
                    DataStory.GetInfo(out url, out dataTime, videoNpc.id);
                    isExists = PathUtil.isExistsStoryByUrl(url);
                    path = PathUtil.getStoryDataPath();
                    urls = url.Split('/');
                    localPath = PathUtil.getStoryLocalPathByUrl(url);
                    break;
            }

            // VideoManager is created under the treasure UI on first use and reused by later taps.
            if (VideoManager.instance == null)
            {
                string prefabVideo = GlobalResourcesPath.GetTreasurePrefabPath("UI");
                VideoManager.instance = Instantiate<GameObject>(ResourcesManager.LoadObject(prefabVideo, "UIVideo"), UI_TreasureManager.instance.transform).GetComponent<VideoManager>();
            }
     
            // Without a local copy, the URL is played directly and the file is downloaded into
            // path at the same time, with no completion callback.
            if (!isExists)
            {
                UserNetWorkType type = NetWorkWindow.Instance.CheckNetWorkType();
                // With no network, nothing plays and the treasure audio keeps running.
                if (type == UserNetWorkType.None)
                {
                    NetWorkWindow.Instance.Show();
                    return;
                }
                VideoManager.instance.Init(url,dataTime);
                StartCoroutine(DownLoadUtil.DownloadAndSave(url, path, urls[urls.Length - 1], null));
            }
            else
            {
                VideoManager.instance.Init(localPath, dataTime);
            }

            TreasureManager.instance.StopAudio();
        }
    }
}
