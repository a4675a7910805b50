/*
 * Plays a cutscene for one fragment of a myth. Init loads the fragment's animation prefab under
 * the main camera, loads its lines, hides the treasure buttons and starts Plot. Plot fades a black
 * overlay, slides the top and bottom bars in, shows each line with its audio, and waits for the
 * replay or close button, which only set isAgain or isClose. After close it slides the bars out,
 * fades to black, restores the globals and treasure UI, loads the main scene for index 5 and
 * destroys the prefab instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_ShenhuaPlotManager : MonoBehaviour
{
    public Button buttonAudio;
    public Button buttonClose;
    public Text textWord;

    public Image imageBG;

    public RectTransform rectTop;
    public RectTransform rectBottom;

    private Vector2 vecTop;
    private Vector2 vecTopStart;
    private Vector2 vecBottom;
    private Vector2 vecBottomStart;

    public Image imageLeftHead;
    public Image imageRightHead;

    public Image imagePlotBG;

    private int index;

    private List<ShenhuaContent> list_shenhua;
    private bool isClose = false;

    private GameObject animaObj;

    private void Awake()
    {
        buttonAudio.onClick.AddListener(PlayAudio);
        buttonClose.onClick.AddListener(Close);
    }

    private void Start()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts true so that Plot's first pass plays the lines; PlayAudio sets it again to replay
    /// from the first line.
    /// </summary>
    private bool isAgain = true;

    public void Init(SzUserShenHua shenhua, int index)
    {
        UI_TreasureManager.instance.HideButton(true);
        this.index = index;
        isAgain = true;
        isClose = false;
        string animaDir= GlobalResourcesPath.GetShenHuaPrefabPath();
        // The prefab name is the myth Id, "T" and the fragment index; for example, Id 3 and index
        // 2 give 3T2.
        string animaName = shenhua.ShenHua.Id + "T" + index;
        GameObject animaObject = ResourcesManager.LoadObject(animaDir, animaName);
        animaObj = Instantiate(animaObject, Camera.main.transform);
        animaObj.transform.localPosition = new Vector3(0, 0, 10);
        animaObj.transform.localRotation = Quaternion.identity;

        list_shenhua = ServiceShenhuaContent.GetShenhuaContentByID(shenhua.ShenHua.Id, index);

        // Fragments other than 5 get a fixed closing line, and for that last line Plot plays the
        // shenhuaid + "TalkEnd" clip instead of a per-line clip.
        if (index != 5)
        {
            ShenhuaContent tempContent = new ShenhuaContent();
            tempContent.content = "后面我记不起来了，我需要其他碎片。";
            tempContent.shenhuaid = shenhua.ShenHua.Id;
            list_shenhua.Add(tempContent);
        }

        buttonAudio.gameObject.SetActive(false);
        buttonClose.gameObject.SetActive(false);

        // The on-screen bar positions are captured only while vecTop is still zero. Later opens
        // find the bars parked off-screen, so capturing again would use the wrong base. Each
        // off-screen target is its bar shifted by its own height: up for the top bar, down for the
        // bottom bar.
        if (vecTop == Vector2.zero)
        {
            vecTopStart = rectTop.localPosition;
            vecBottomStart = rectBottom.localPosition;

            vecTop = new Vector2(0, rectTop.localPosition.y + rectTop.sizeDelta.y);
            vecBottom = new Vector2(0, rectBottom.localPosition.y - rectBottom.sizeDelta.y);
        }

        rectTop.localPosition = vecTop;
        rectBottom.localPosition = vecBottom;
        textWord.text = string.Empty;
        imageBG.color = Color.clear;
        imagePlotBG.gameObject.SetActive(false);

        animaObj.gameObject.SetActive(false);
        imageLeftHead.gameObject.SetActive(false);
        imageRightHead.gameObject.SetActive(false);

        gameObject.SetActive(true);
        StartCoroutine(Plot());
    }

    private void PlayAudio()
    {
        isAgain = true;
    }

    private IEnumerator Plot()
    {
        yield return new WaitForEndOfFrame();

        Global.isOpenUI = true;
        yield return new WaitForSeconds(1);

        imageBG.color = Color.clear;
        yield return new WaitForSeconds(0.3f);

        float speed = 2;

        // A lerp toward black only approaches it, so the loop stops at alpha 0.9; the overlay is
        // then cleared as the animation appears.
        while (imageBG.color.a < 0.9f)
        {
            imageBG.color = Color.Lerp(imageBG.color, Color.black, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        animaObj.gameObject.SetActive(true);
        imageBG.color = Color.clear;
        speed = 3;

        float temp = vecTopStart.y + 2f;
        // The top bar slides down from vecTop, and the loop stops 2 units above the target; both
        // bars are then set exactly.
        while (rectTop.localPosition.y > temp)
        {
            rectTop.localPosition = Vector2.Lerp(rectTop.localPosition, vecTopStart, speed * Time.deltaTime);
            rectBottom.localPosition = Vector2.Lerp(rectBottom.localPosition, vecBottomStart, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        rectTop.localPosition = vecTopStart;
        rectBottom.localPosition = vecBottomStart;

        while (!isClose)
        {
            if (isAgain)
            {
                isAgain = false;

                for (int i = 0; i < list_shenhua.Count; i++)
                {
                    string shenhuaAudioDir=GlobalResourcesPath.GetShenHuaAudioPath();
                    if (i == list_shenhua.Count - 1 && index != 5)
                    {
                        AudioManager.PlayConflict(shenhuaAudioDir, list_shenhua[i].shenhuaid + "TalkEnd");
                    }
                    else
                    {
                        // Per-line clip name is shenhuaid, "T", contenttype, "F", id; for example,
                        // 3, 1 and 7 give 3T1F7.
                        string shenhuaAudioName = list_shenhua[i].shenhuaid + "T" + list_shenhua[i].contenttype + "F" + list_shenhua[i].id;
                        AudioManager.PlayConflict(shenhuaAudioDir, shenhuaAudioName);
                    }

                    textWord.text = list_shenhua[i].content;

                    // Checks after every frame, so replay or close cuts the clip wait short; the
                    // outer break then leaves the line loop.
                    while (AudioManager.PlayConflictPlayStatus())
                    {
                        yield return new WaitForEndOfFrame();
                        if (isAgain || isClose)
                        {
                            break;
                        }
                    }

                    if (isClose || isAgain)
                    {
                        break;
                    }
                }

                // The buttons appear once a pass ends or is cut short, and they stay visible until
                // close.
                buttonAudio.gameObject.SetActive(true);
                buttonClose.gameObject.SetActive(true);
            }

            yield return new WaitForEndOfFrame();
        }

        imageLeftHead.gameObject.SetActive(false);
        imageRightHead.gameObject.SetActive(false);
        AudioManager.PlayConflict(string.Empty, string.Empty, true);
        buttonAudio.gameObject.SetActive(false);
        buttonClose.gameObject.SetActive(false);
        speed = 3;

        temp = vecTop.y - 2f;
        while (rectTop.localPosition.y < temp)
        {
            rectTop.localPosition = Vector2.Lerp(rectTop.localPosition, vecTop, speed * Time.deltaTime);
            rectBottom.localPosition = Vector2.Lerp(rectBottom.localPosition, vecBottom, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        rectTop.localPosition = vecTop;
        rectBottom.localPosition = vecBottom;

        speed = 3;

        while (imageBG.color.a < 0.9f)
        {
            imageBG.color = Color.Lerp(imageBG.color, Color.black, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        imageBG.color = Color.black;
        yield return new WaitForSeconds(0.5f);

        Global.isOpenUI = false;
        Global.isCanRest = true;
        yield return new WaitForEndOfFrame();

        animaObj.SetActive(false);
        gameObject.SetActive(false);

        // Fragment 5 requests the main scene, and the treasure UI calls below still run after that
        // request.
        if (index == 5)
        {
            LoadSceneManager.LoadScene(Global.Scene_Main);
        }

        UI_TreasureManager.instance.HideButton(false);
        TreasureManager.instance.PlayAudio();
        Destroy(animaObj);
    }

    private void Close()
    {
        isClose = true;
    }
}
