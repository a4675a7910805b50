/*
 * Shows the intro video in a RawImage and calls StartGameController.Check after eight seconds, or
 * sooner on a click unless this is a first launch. A launch counts as first when the database file
 * is missing or GlobalSystem.GameVersion differs from the current app version; then the skip hint
 * stays hidden and clicks are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Video;
using UnityEngine.UI;
using System.IO;
public class PlayVideoOnUGUI : MonoBehaviour
{
    private VideoPlayer videoPlayer;
    private RawImage rawImage;
    public GameObject textHint;
    public StartGameController startGameController;

    void Start()
    {
        string path = PathUtil.getDBPath() + "/Braravo.db";
        string versionName = SystemUtil.GetCurrentVersion();
        path = PathUtil.getDBPath() + "/Braravo.db";
        bool isExist = File.Exists(path);
        if (!isExist || !GlobalSystem.GameVersion.Equals(versionName))
        {
            Global.isFristOpenAPP = true;
        }
        videoPlayer = this.GetComponent<VideoPlayer>();
        rawImage = this.GetComponent<RawImage>();

        StartCoroutine(Close());

        textHint.SetActive(!Global.isFristOpenAPP);
    }

    // Update is called once per frame
    bool isClick;
    private float _time;
    private bool isClose;
    void Update()
    {
        if (isClose)
        {
            return;
        }
        if (videoPlayer.texture == null)
        {
            return;
        }
        // Nothing is shown until the video player has a texture.
        rawImage.texture = videoPlayer.texture;

        if (!Global.isFristOpenAPP)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isClose = true;
                startGameController.Check();
                StopCoroutine(Close());
            }
        }
    }

    private bool isView;
    IEnumerator Close()
    {
        yield return new WaitForSeconds(8);
        // isClose stops Check from running a second time after a click already ended the intro.
        if (!isClose)
        {
            isClose = true;
            startGameController.Check();
        }
    }
}
