/*
 * Drives one clickable stone. A tap opens the review UI, and the UI answers through StoneResult.
 * Until an answer arrives, Update cycles the emission colour through listColors and runs a view
 * check every 0.2 s. A win plays isRight and a coroutine that works on the parent ChestController.
 * A loss fades the stone to black and gray, then deactivates the parent. Both outcomes remove the
 * stone's name from dicViewObjs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoneController : MonoBehaviour
{
    /// <summary>
    /// Renderers whose materials receive the emission and base colours each frame.
    /// </summary>
    public MeshRenderer[] meshRenderers;
    /// <summary>
    /// Set on the first accepted tap and not cleared in this class, so later taps are ignored.
    /// </summary>
    private bool isClick;
    private Animator anima;
    /// <summary>
    /// Starts black, so the first colour in listColors fades in rather than appearing at once.
    /// </summary>
    private Color emissionColor = new Color(0, 0, 0);
    private Color color = new Color(1, 1, 1);

    /// <summary>
    /// Set by a lost result; switches Update from colour cycling to the fade-out.
    /// </summary>
    private bool isFailEd;
    private Vector2 clickPos;
    private Vector2 lastPos;


    //--------备用
    private bool isLight;

    /// <summary>
    /// Adds up frame time and resets after passing _timeCheckViewMax, so at 60 fps ViewCheck runs
    /// about every 12 to 13 frames.
    /// </summary>
    private float _timeCheckView;
    private float _timeCheckViewMax = 0.2f;

    public List<Color> listColors;

    private void Awake()
    {
        anima = GetComponentInChildren<Animator>();

        listColors = new List<Color>();
        listColors.Add(new Color(1,18f/255f,58f/255f));
		listColors.Add(new Color(1,120f/255f,0));
        listColors.Add(new Color(1,1,0));
		listColors.Add(new Color(1,43f/255f,199f/255f));
        listColors.Add(new Color(0,1,1));
		listColors.Add(new Color(0,100f/255f,1));
		listColors.Add(new Color(151f/255f,0,1));
        
        // A fresh GUID gives each stone a unique name, and that name is the key later removed from
        // dicViewObjs.
        name = System.Guid.NewGuid().ToString();
    }

    private void OnMouseDown()
    {
        if (Global.isOpenUI)
            return;
        // Touch position is used when present, so the press-release comparison works on touch
        // screens as well as with a mouse.
        if (Input.touchCount > 0)
        {
            clickPos = Input.GetTouch(0).position;
        }
        else
        {
            clickPos = Input.mousePosition;
        }
    }
    private void OnMouseUp()
    {
        if (isClick || Global.isOpenUI)
            return;
        if (Input.touchCount > 0)
        {
            lastPos = Input.GetTouch(0).position;
        }
        else
        {
            lastPos = Input.mousePosition;
        }
        // Counts as a tap only if the pointer moved less than Global.ClickOffset between down and
        // up, so drags do not select the stone.
        if (Vector2.Distance(clickPos, lastPos) < Global.ClickOffset)
            if (TreasureManager.instance.IsInView(transform))
            {
                isClick = true;
                UI_TreasureManager.instance.ShowStoneReviewUI(this);
            }   
    }

    /// <summary>
    /// Started on UI_TreasureManager, so disabling this stone does not stop it; isChangeBack is
    /// raised after 1 s and lowered 1 s later, giving the chest animator a short pulse.
    /// </summary>
    IEnumerator StoneRightOver()
    {
        yield return new WaitForSeconds(1);
        transform.parent.GetComponent<ChestController>().ReviewCheck(false);
        transform.parent.GetComponent<ChestController>().animaBaoxiangguai.SetBool("isChangeBack", true);
        TreasureManager.instance.dicViewObjs.Remove(name);
        AudioManager.Play(Global.GlobalFolder, Global.ChestAppearSound);
        yield return new WaitForSeconds(1);
        transform.parent.GetComponent<ChestController>().animaBaoxiangguai.SetBool("isChangeBack", false);
    }
    public void StoneResult(bool isWin)
    {
        if (isWin)
        {
            anima.SetBool("isRight",true);
            
            UI_TreasureManager.instance.StartCoroutine(StoneRightOver());
        }
        else
        {
            isFailEd = true;
        }      
    }


    private void Update()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI || anima.GetBool("isFail"))
            return;
        if (isFailEd)
        {
            // Exponential approach: with deltaTime 0.0167 the factor is 0.05, so each frame
            // removes 5% of the remaining gap; a distance of 1 drops below 0.05 after about 59
            // frames.
            emissionColor = Color.Lerp(emissionColor, Color.black, Time.deltaTime * 3);
            color = Color.Lerp(color, Color.gray, Time.deltaTime * 2);
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                meshRenderers[i].material.SetColor("_EmissionColor", emissionColor);
                meshRenderers[i].material.SetColor("_Color", color);
            }
            self = new Vector3(emissionColor.r, emissionColor.g, emissionColor.b);
            next = new Vector3(Color.black.r, Color.black.g, Color.black.b);
            // Setting isFail makes the early return above skip every later frame, so the sound,
            // coroutine and removal each run once.
            if (Vector3.Distance(self, next) < 0.05f)
            {
                anima.SetBool("isFail", true);
                AudioManager.Play(Global.GlobalFolder, Global.StoneBoomSound);
                StartCoroutine(WaitDestory());
                TreasureManager.instance.dicViewObjs.Remove(name);
            }
        }
        else
        {
            _timeCheckView += Time.deltaTime;
            if (_timeCheckView > _timeCheckViewMax)
            {
                _timeCheckView = 0;
                ViewCheck();
            }
            QiCaiHong();
            // Renderer.material gives each renderer its own material instance, so other objects
            // using the same asset keep their colour.
            for (int i = 0; i < meshRenderers.Length; i++)
            {

                meshRenderers[i].material.SetColor("_EmissionColor", emissionColor);
            }
        }
    }

    /// <summary>
    /// Hides the whole parent 2 s after the fail state starts, leaving time for the fail animation
    /// and sound.
    /// </summary>
    IEnumerator WaitDestory()
    {
        yield return new WaitForSeconds(2);
        transform.parent.gameObject.SetActive(false);
    }
    /// <summary>
    /// 可视范围检测
    /// </summary>
    private void ViewCheck()
    {
        // No view checks once the animator holds either result.
        if (anima.GetBool("isFail") || anima.GetBool("isRight")) return;
        TreasureManager.instance.IsInView(gameObject, TreasureModelType.Stone);
    }

    /// <summary>
    /// Scratch vectors shared by Update and QiCaiHong for the RGB distance test; alpha is left out.
    /// </summary>
    Vector3 self, next;
    private int colorIndex;
    void QiCaiHong()
    {
        // Within 0.05 of the target the index advances and wraps: index 6 becomes 7, equals Count
        // 7 from Awake, and resets to 0; listColors must not be empty.
        emissionColor = Color.Lerp(emissionColor, listColors[colorIndex], Time.deltaTime * 3);
        self = new Vector3(emissionColor.r, emissionColor.g, emissionColor.b);
        next = new Vector3(listColors[colorIndex].r, listColors[colorIndex].g, listColors[colorIndex].b);
        if (Vector3.Distance(self, next) < 0.05f)
        {
            colorIndex++;
            if (colorIndex == listColors.Count)
                colorIndex = 0;
        }
    }
    /// <summary>
    /// Ramps red and green together at 0.5 per second with blue held at 0, turning down above 0.6
    /// red and up below 0.05; starting from 0, the rise takes about 1.2 s.
    /// </summary>
    void LightingFlash()
    {
        if (isLight)
        {
            emissionColor = new Color(emissionColor.r + Time.deltaTime * 0.5f, emissionColor.g+ Time.deltaTime * 0.5f, 0);
            if (emissionColor.r > 0.6f)
                isLight = false;
        }
        else
        {
            emissionColor = new Color(emissionColor.r - Time.deltaTime * 0.5f, emissionColor.g - Time.deltaTime * 0.5f, 0);
            if (emissionColor.r < 0.05f)
                isLight = true;
        }
    }
}
