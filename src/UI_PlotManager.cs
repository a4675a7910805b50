/*
 * Plays a cutscene. The screen fades, letterbox bars slide in and the camera moves toward a
 * target. Then either a sequence of ShenhuaContent lines is voiced from
 * ShenhuaController.dicTalks, or a single text and clip is played. Afterward the bars slide out,
 * the screen fades to black and the global flags are restored. The two Init overloads choose the
 * mode by whether list_shenhua is null. The Again and Back buttons only set isAgain and isClose,
 * which the Plot coroutine polls.
 */
using System.Collections;
using System.Collections.Generic;
using Solretor.XingLin.Hatch;
using UnityEngine;
using UnityEngine.UI;

public class UI_PlotManager : MonoBehaviour
{
    public Text textWord;
    public Image imageBG;
    public RectTransform rectTop;
    public RectTransform rectBottom;
    /// <summary>
    /// Off-screen bar positions (vecTop, vecBottom) and on-screen bar positions (vecTopStart,
    /// vecBottomStart). They are computed on the first Plot run and reused afterward.
    /// </summary>
    private Vector2 vecTop;
    private Vector2 vecTopStart;
    private Vector2 vecBottom;
    private Vector2 vecBottomStart;

    public Button buttonAgain;
    public Button buttonBack;
    private bool isAgain = true;
    private Transform cam;
    public Image imageHead;
    private List<ShenhuaContent> list_shenhua;
    private string content;
    private AudioClip clip;
    private Transform target;
    /// <summary>
    /// Once Plot has run, Start no longer hides the object, because Init may activate it before
    /// Start gets to run.
    /// </summary>
    private bool isUseing = false;

    private bool isClose;

    private UI_ShenhuaEffectManager ui_shenhuaEffect;

    private void Awake()
    {
        buttonAgain.onClick.AddListener(Again);
        buttonBack.onClick.AddListener(Back);
    }

    private void Start()
    {
        cam = Camera.main.transform;
        if (isUseing)
        {
            return;
        }
        gameObject.SetActive(false);
    }

    void Again()
    {
        isAgain = true;
    }

    void Back()
    {
        isClose = true;
    }

    /// <summary>
    /// Sequence mode: content is cleared and the list drives the dialogue.
    /// </summary>
    public void Init(List<ShenhuaContent> list_shenhua, Transform target)
    {
        
        gameObject.SetActive(true);
        content = string.Empty;
        this.target = target;
        this.list_shenhua = list_shenhua;
        StartCoroutine(Plot());
    }

    /// <summary>
    /// Single-line mode: setting the list to null sends Plot down the clip branch.
    /// </summary>
    public void Init(string content,AudioClip clip, Transform target)
    {
        gameObject.SetActive(true);
        this.content = content;
        this.clip = clip;
        this.target = target;
        this.list_shenhua = null;
        StartCoroutine(Plot());
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private IEnumerator Plot()
    {
        transform.localPosition = Vector3.zero;
        UI_TreasureManager.instance.HideButton(true);
        // When LearnCount is above 0, the first child of the back button is hidden.
        if (TreasureManager.instance.LearnCount>0)
        {
            buttonBack.transform.GetChild(0).gameObject.SetActive(false);
        }
            buttonAgain.gameObject.SetActive(false);
        buttonBack.gameObject.SetActive(false);

        isClose = false;
        isAgain = true;
        // Runs only while vecTop is still zero, which captures the bars' starting positions once.
        // The top bar is pushed up by its own height and the bottom bar down by its own height;
        // for example, y 500 with height 120 gives 620, and y -500 with height 120 gives -620.
        if(vecTop == Vector2.zero)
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
        gameObject.SetActive(true);
        isUseing = true;
        imageHead.gameObject.SetActive(false);
        // When this is not the end plot, it waits a frame, raises isOpenUI, then pauses one
        // second.
        if (!Global.isEndPlot)
        {
            yield return new WaitForEndOfFrame();
            Global.isOpenUI = true;
            yield return new WaitForSeconds(1f);
        }
        imageBG.color = Color.clear;
        // Both players turn toward the target on the horizontal plane, each keeping its own
        // height.
        PlayerLDController.instance.transform.LookAt(new Vector3(target.position.x, PlayerLDController.instance.transform.position.y, target.position.z));
        PlayerXLController.instance.transform.LookAt(new Vector3(target.position.x, PlayerXLController.instance.transform.position.y, target.position.z));

        yield return new WaitForSeconds(0.3f);
        float speed = 2f;
        if (Global.isEndPlot ==false)
        {
            // The Lerp closes part of the gap to black each frame; at 60 fps with speed 2 about 3%
            // per frame. The loop ends once alpha reaches 0.9, and the image is then cleared.
            while (imageBG.color.a < 0.9f)
            {
                imageBG.color = Color.Lerp(imageBG.color, Color.black, speed * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
        }
        PlayerLDController.instance.isPloting = true;
        imageBG.color = Color.clear;
        speed = 3f;
        // Margins are used because Lerp never quite reaches its goal. The bars stop within 2 units
        // of their start position, and the camera aims to stop 5 units short of the target.
        float temp = vecTopStart.y + 2f;
        cam.GetChild(0).LookAt(target);
        Quaternion rotation = cam.GetChild(0).rotation;
        float dis = Vector3.Distance(cam.position, target.position) - 5;
        float tempdis = Vector3.Distance(cam.position, target.position);
        // The break inside ends the loop as soon as either the bars or the camera has arrived. The
        // bars are then snapped into place.
        while (rectTop.localPosition.y > temp || tempdis - dis > 0.1f)
        {
            if(rectTop.localPosition.y > temp)
            {
                rectTop.localPosition = Vector2.Lerp(rectTop.localPosition, vecTopStart, speed * Time.deltaTime);
                rectBottom.localPosition = Vector2.Lerp(rectBottom.localPosition, vecBottomStart, speed * Time.deltaTime);
            }

            if(tempdis - dis > 0.1f)
            {
                // The camera moves toward the target and eases toward the rotation its first child
                // took when aimed at the target.
                cam.position = Vector3.Lerp(cam.position, target.position, 0.5f * Time.deltaTime);
                cam.rotation = Quaternion.Lerp(cam.rotation, rotation, 3f * Time.deltaTime);

                tempdis = Vector3.Distance(cam.position, target.position);
            }
            if (rectTop.localPosition.y < temp || tempdis - dis < 0.1f)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        rectTop.localPosition = vecTopStart;
        rectBottom.localPosition = vecBottomStart;

        // In a safe scene the buttons appear right away, so the player can skip or replay.
        if (TreasureManager.instance.IsSafe)
        {
            buttonAgain.gameObject.SetActive(true);
            buttonBack.gameObject.SetActive(true);
        }

        if(list_shenhua != null)
        {
            ShenhuaController shenhuaTemp = FindObjectOfType<ShenhuaController>();
            // Runs until Back is pressed. Each press of Again restarts the lines from the first
            // one. The inner loops wait while the line's audio plays and break out as soon as
            // either flag is set.
            while (!isClose)
            {
                if (isAgain)
                {
                    isAgain = false;
                    for(int i = 0; i < list_shenhua.Count; i++)
                    {
                        string audioPath = GlobalResourcesPath.GetShenHuaAudioPath();
                        AudioManager.PlayConflict(shenhuaTemp.dicTalks[list_shenhua[i].id.ToString()], false);
                        textWord.text = list_shenhua[i].content;
                        while (AudioManager.PlayConflictPlayStatus())
                        {
                            yield return new WaitForEndOfFrame();
                            if (isAgain || isClose)
                                break;
                        }
                        if (isClose || isAgain)
                            break;
                    }
                    // The buttons are shown again once the sequence ends or is interrupted.
                    buttonAgain.gameObject.SetActive(true);
                    buttonBack.gameObject.SetActive(true);
                }
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            // Single-line mode shows the head image and waits for the clip's length plus 0.1
            // seconds; this mode does not wait for the buttons.
            AudioManager.Play(clip);
            textWord.text = content;
            imageHead.gameObject.SetActive(true);
            yield return new WaitForSeconds(clip.length + 0.1f);
        }

        imageHead.gameObject.SetActive(false);
        AudioManager.PlayConflict(string.Empty, string.Empty, true);
        buttonAgain.gameObject.SetActive(false);
        buttonBack.gameObject.SetActive(false);

        speed = 3f;
        // The bars slide back out until the top one is within 2 units of its off-screen position;
        // then both are snapped.
        temp = vecTop.y - 2f;
        while (rectTop.localPosition.y < temp)
        {
            rectTop.localPosition = Vector2.Lerp(rectTop.localPosition, vecTop, speed * Time.deltaTime);
            rectBottom.localPosition = Vector2.Lerp(rectBottom.localPosition, vecBottom, speed * Time.deltaTime);
            
            yield return new WaitForEndOfFrame();
        }
        rectTop.localPosition = vecTop;
        rectBottom.localPosition = vecBottom;
        speed = 3f;
        // The screen fades to black, stays black for half a second and then the text is cleared.
        while (imageBG.color.a < 0.9f)
        {
            imageBG.color = Color.Lerp(imageBG.color, Color.black, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        imageBG.color = Color.black;
        yield return new WaitForSeconds(0.5f);
        textWord.text = string.Empty;
        Global.isOpenUI = false;
        PlayerLDController.instance.isPloting = false;
        // An end plot outside a safe scene returns to the main menu.
        if (Global.isEndPlot && !TreasureManager.instance.IsSafe)
            UI_TreasureManager.instance.BackMain();

        if (TreasureManager.instance.IsSafe)
        {
            // The effect manager is looked up the first time it is needed and cached.
            if (ui_shenhuaEffect == null)
            {
                ui_shenhuaEffect = FindObjectOfType<UI_ShenhuaEffectManager>();
            }
            ui_shenhuaEffect.Reback();
        }
        yield return new WaitForEndOfFrame();
        gameObject.SetActive(false);

        UI_TreasureManager.instance.HideButton(false);
        ///此处提示
        if (TreasureManager.instance.isNeedHint)
        {
            TreasureManager.instance.isNeedHint = false;
            Hint_FristMoveHint.instance.Show();
        }
    }
}
