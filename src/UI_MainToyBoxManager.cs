/*
 * Shows the toy box: the diamond balance, one UI_MainToyBoxItem per opened toy, and a diamond that
 * flies to the chosen item. Init reads the diamond count and the opened toys and builds or
 * re-initialises the items. ZuanShiMove spends a diamond and starts the flight, which Update
 * animates, and ZuanshiReback returns the diamond afterwards. isPlaying, set and cleared by the
 * items, blocks closing during a toy sequence.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_MainToyBoxManager : MonoBehaviour
{

    public static UI_MainToyBoxManager instance;
    public Text zuanshiNumberText;
    private int zuanshiNumber;
    public Button buttonClose;
    public GameObject ItemToyBox;
    public Transform ItemParent;
    private List<GameObject> listToysObj;
    public bool isMove;
    public GameObject zuanshi;
    /// <summary>
    /// The diamond's local position captured in Awake. ZuanshiReback puts the diamond back here.
    /// </summary>
    private Vector2 zuanshiStartVec;
    private Transform zuanshiMovePos;
    public bool isPlaying;
    private SzUserProps szUserProps;
    public RectTransform ToyGameContent;
    private float Speed = 5;
    private void Awake()
    {
        instance = this;
        buttonClose.onClick.AddListener(Close);
        listToysObj = new List<GameObject>();
        zuanshiStartVec = zuanshi.transform.localPosition;
    }
    // Use this for initialization
    void Start()
    {
        // Hidden after Awake has run, so instance and the cached diamond position are ready before
        // UI_MainManager first calls Init.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (isMove)
        {
            // Each frame the diamond moves the fraction Speed × deltaTime of the remaining
            // distance toward the target, and its scale eases toward one.
            zuanshi.transform.localScale = Vector3.Lerp(zuanshi.transform.localScale, Vector3.one, Speed * Time.deltaTime);
            zuanshi.transform.position = Vector3.Lerp(zuanshi.transform.position, zuanshiMovePos.position, Speed * Time.deltaTime);
            // Movement stops once the diamond's y is less than 0.05 above the target's y.
            if (zuanshi.transform.position.y - zuanshiMovePos.transform.position.y < 0.05f)
            {
                isMove = false;
            }
        }
    }
    #region common

    public void Init()
    {
        gameObject.SetActive(true);
        isPlaying = false;

        szUserProps = DataUserProps.GetUserItemByprops_id((int)PropsType.DIAMOND, DataUserInfo.GetUserId());
        // A missing diamond record counts as zero diamonds.
        if (szUserProps == null)
        {
            zuanshiNumber = 0;
        }
        else
        {
            zuanshiNumber = szUserProps.Num;
        }
        zuanshiNumberText.text = zuanshiNumber.ToString();
        List<int> listOpenToy = DataUserProps.GetOpenToy();
        // Items are rebuilt whenever the opened toy count changes; otherwise later calls re-init
        // the existing items by index.
        if (listToysObj.Count != listOpenToy.Count)
        {
            for (int i = 0; i < listToysObj.Count; i++)
            {
                Destroy(listToysObj[i]);
            }
            listToysObj.Clear();
        }
        if (listToysObj.Count == 0)
        {
            
            // The content height allows 300 per row of five toys, rounded up. For example, 12 toys
            // give 2.4, so 3 rows and a height of 900. 10 toys give exactly 2 rows and 600. Five
            // or fewer toys give 300.
            if (listOpenToy.Count > 5)
            {
                float Num = listOpenToy.Count;
                float zuo = Num / 5;
                int you = listOpenToy.Count / 5;
                if (zuo == you)
                    ToyGameContent.sizeDelta = new Vector2(75, 300 * you);
                else
                    ToyGameContent.sizeDelta = new Vector2(75, 300 * (you + 1));
            }
            else
            {
                ToyGameContent.sizeDelta = new Vector2(75, 300);
            }
            for (int i = 0; i < listOpenToy.Count; i++)
            {
                GameObject copy = Instantiate(ItemToyBox, ItemParent);
                copy.GetComponent<UI_MainToyBoxItem>().Init(listOpenToy[i]);
                listToysObj.Add(copy);
            }
        }
        else
        {
            for (int i = 0; i < listToysObj.Count; i++)
            {
                listToysObj[i].GetComponent<UI_MainToyBoxItem>().Init(listOpenToy[i]);
            }
        }
        AudioManager.PlayConflict(Global.GlobalFolder, Global.StartToyBoxSound, false);
    }

    private void Close()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        // Closing is ignored while a toy sequence is running, so the flag clears only when
        // OpenEffect finishes.
        if (isPlaying)
        {
            return;
        }
        // Shared item and audio state is cleared and screen statistics are committed before the
        // main view is restored.
        Global.listItems.Clear();
        AudioManager.StopAudio(true, true);
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        StatisticsManager.GetInstance().CommitStatisticsData("9");
        Global.isOpenUI = false;
        gameObject.SetActive(false);
        UI_MainManager.instance.SetViewMainCam(true);

    }

    public void ZuanshiReback()
    {
        zuanshi.transform.localPosition = zuanshiStartVec;
        zuanshi.SetActive(false);
    }

    /// <summary>
    /// Returns false and plays the no-diamond sound when the count is zero. Otherwise it deducts
    /// one diamond from the stored props and from the display, then starts the flight toward
    /// movePos.
    /// </summary>
    public bool ZuanShiMove(Transform movePos)
    {
        
        if (zuanshiNumber > 0)
        {
            DataUserProps.ModifyUserItem((int)PropsType.DIAMOND, -1);
            zuanshiNumber--;
            zuanshiNumberText.text = zuanshiNumber.ToString();
            zuanshiMovePos = movePos;
            zuanshi.SetActive(true);
            AudioManager.PlayConflict(Global.GlobalFolder, Global.ZuanshiFlySound, false);
            isMove = true;
            return true;
        }
        AudioManager.PlayConflict(Global.GlobalFolder, Global.NoZuanshiSound, false);
        return false;
    }


    #endregion
}
