/*
 * Reacts to taps differently depending on TreasureManager.instance.IsSafe. When safe, and no UI or
 * verification UI is open, Click finds or creates the UI_ShenhuaEffectManager and runs its RePlay.
 * Otherwise Click plays a random clip from listRandoms. EndPlot, and Start when already safe, show
 * viewObj and hide the child marker. Taps can come from this object's collider or from the child
 * ShenhuaBulletController.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class ShenhuaController : MonoBehaviour
{
    private Vector2 clickPos;
    private Vector2 lastPos;

    public GameObject viewObj;

    public Transform plotLookPostion;
    public Transform lookPostion;
    public Transform PlotPostion;

    public GameObject objShenhuaItem;

    public Sprite spriteShenhuaItem;
    public Sprite spriteShenhuaEnd;

    public List<AudioClip> listRandoms;
    public List<AudioClip> listTalks;
    /// <summary>
    /// Maps each clip in listTalks by its name. It stays null until Start's first yield has passed.
    /// </summary>
    public Dictionary<string, AudioClip> dicTalks;

    private ShenhuaBulletController shenhuaBullet;
    
    private UI_ShenhuaEffectManager ui_shenhuaEffect;
    void Awake()
    {
        // The marker child must be active at Awake, because GetComponentInChildren skips inactive
        // children by default.
        shenhuaBullet = GetComponentInChildren<ShenhuaBulletController>();
        shenhuaBullet.Init(this);
        viewObj.SetActive(false);
    }

    IEnumerator Start()
    {
        // Building dicTalks and checking IsSafe both happen only after the end of the first frame.
        yield return new WaitForEndOfFrame();
        dicTalks = new Dictionary<string, AudioClip>();
        for (int i = 0; i < listTalks.Count; i++)
        {
            // Dictionary.Add throws on a duplicate key, so clip names in listTalks must be unique.
            dicTalks.Add(listTalks[i].name, listTalks[i]);
        }

        if (TreasureManager.instance.IsSafe)
        {
            shenhuaBullet.gameObject.SetActive(false);
            viewObj.SetActive(true);
        }
    }

    public void Click()
    {
        if (TreasureManager.instance.IsSafe)
        {
            if (Global.isOpenUI || Global.isOpenVerificationUI)
            {
                return;
            }

            // The effect manager is cached. An active one already in the scene is reused before a
            // new one is made from the EffectUI prefab.
            if (ui_shenhuaEffect == null)
            {
                ui_shenhuaEffect = FindObjectOfType<UI_ShenhuaEffectManager>();

                if (ui_shenhuaEffect == null)
                {
                    GameObject temp = Instantiate(ResourcesManager.LoadObject(GlobalResourcesPath.GetTreasurePrefabPath("UI"), "EffectUI"), UI_TreasureManager.instance.transform);
                    ui_shenhuaEffect = temp.GetComponent<UI_ShenhuaEffectManager>();
                }
            }
            // RePlay runs on UI_TreasureManager, so it keeps going even if this object is
            // deactivated.
            UI_TreasureManager.instance.StartCoroutine(ui_shenhuaEffect.RePlay(this));
        }
        else
        {
            // Random.Range with int bounds excludes the maximum, so the index stays within the
            // list.
            AudioManager.PlayConflict(listRandoms[Random.Range(0, listRandoms.Count)]);
        }
    }
    /// <summary>
    /// Shows the view object and hides the tap marker.
    /// </summary>
    public void EndPlot()
    {
        viewObj.SetActive(true);
        shenhuaBullet.gameObject.SetActive(false);
    }

    private void OnMouseDown()
    {
        if (Global.isOpenUI)
        {
            return;
        }

        // Uses the first touch when there is one, and the mouse position otherwise.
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
        // A larger movement counts as a drag and is ignored.
        if (Vector2.Distance(clickPos, lastPos) < Global.ClickOffset)
        {
            Click();
        }
    }
}
