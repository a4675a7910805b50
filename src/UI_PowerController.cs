/*
 * Keeps the dragon's power between 0 and 100 and shows it as a fill bar, a face sprite and a crown
 * at full power. Away from the main screen, Update drains one point every interval seconds, writes
 * to the database in batches of 10, and brings up the power hint once power is gone. On the main
 * screen, it checks every 12 seconds how many Global.TimeSeconds periods have passed since the
 * last refill and credits that power through WaitChange. It then spawns one baozi every 0.1 s
 * while power is still queued in waitCount, and GetPower raises the bar when one is eaten.
 * Global.NowPower and dragonState.power both hold the current value.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_PowerController : MonoBehaviour
{
    public Image imagePower;
    public Image imageFace;
    public Text textCount;
    public Button buttonClick;
    //0~100
    public Sprite sprite100;
    public Sprite sprite0;

    public GameObject objCrown;
    public bool isInMain;//是否在主界面
    public GameObject objChild;
    /// <summary>
    /// Peak scale for the pulse animations; Flash and TextUp swing between 1 and this size.
    /// </summary>
    private Vector2 vecSize = new Vector2(1.2f, 1.2f);
    private DragonState dragonState;
    /// <summary>
    /// Power already credited by WaitChange but not yet spawned as baozi.
    /// </summary>
    private int waitCount;


    public GameObject baoza;
    public GameObject uiBaoza;
    private Camera camMain;
    private System.Collections.Generic.List<GameObject> listBaozas;
    private System.Collections.Generic.List<Image> listUIBaozas;
    /// <summary>
    /// Seconds per power point while draining.
    /// </summary>
    private int interval;
    private int waitIndex;
    private float _time;
    private float _timeWait;
    private float _timeMax = 12;
    //创建包子计时器
    private float _timeCount = 0;
    private float _timeCountMax = 0.1f;
    //存储后，清空的数字
    private int totalpower;
    public bool isCanChange;//能否是添加

    // Use this for initialization
    void Awake()
    {
        listBaozas = new System.Collections.Generic.List<GameObject>();
        listUIBaozas = new System.Collections.Generic.List<Image>();

        camMain = Camera.main;

        textCount.gameObject.SetActive(false);
        buttonClick.onClick.AddListener(Hint);

        dragonState = ServiceDragonState.GetDragonState();
        //当前力量值
        Global.NowPower = dragonState.power;
        FaceManager();

        imagePower.fillAmount = (float)Global.NowPower * 0.01f;
        // Starting at 7 of 12 makes the first main-screen refill check run after about 5 seconds
        // instead of 12.
        _time = _timeMax - 5;
        // Integer seconds per point, so a full 100-point drain lasts PowerMaxTime minutes; for
        // example, 50 minutes gives 3000 / 100 = 30 s.
        interval = (Global.PowerMaxTime * 60) / 100;
    }

    /// <summary>
    /// 隐藏到地图，不用隐藏对象
    /// </summary>
    /// <param name="isHide"></param>
    public void HideCheck(bool isHide)
    {
        objChild.SetActive(!isHide);
    }

    private void Hint()
    {
        AudioManager.Play(Global.GlobalFolder, Global.ClickSound);
        if (Global.NowPower != 100 && isInMain)
        {
            AudioManager.PlayConflict(Global.TaltanorAIFolder, Global.DragonTiredMainSound,false);
        }
    }

    /// <summary>
    /// 力量耗尽时，开始闪烁提示
    /// </summary>
    /// <returns></returns>
    public IEnumerator Flash()
    {
        // Runs only when no pulse is counting, so calls made while already flashing do nothing.
        // Six half-swings between scale 1 and 1.2 make three pulses.
        if (waitIndex <= 0)
        {
            bool isBig = false;
            waitIndex = 6;
            while (waitIndex > 0)
            {
                if (isBig)
                {
                    transform.localScale = Vector2.MoveTowards(transform.localScale, Vector2.one, Time.deltaTime);
                    if (transform.localScale.x < 1.02f)
                    {
                        isBig = false;
                        waitIndex--;
                    }
                }
                else
                {
                    transform.localScale = Vector2.MoveTowards(transform.localScale, vecSize, Time.deltaTime);
                    if (transform.localScale.x > 1.18f)
                    {
                        isBig = true;
                        waitIndex--;
                    }
                }
                yield return new WaitForEndOfFrame();
            }
        }
    }

    private void Update()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI)
        {
            // Resetting _timeWait while any UI is open means the hint waits a full interval again
            // after the UI closes. Because Show sets isOpenUI, the hint also cannot retrigger
            // while it is up.
            _timeWait = 0;
            return;
        }

        if (!isInMain)
        {
            if (Global.NowPower > 0)
            {
                _time += Time.deltaTime;
                if (_time > interval)
                {
                    // Each tick removes one point from the bar and both power values, and
                    // totalpower batches the write so the database gets -10 every tenth tick.
                    UsePower(-1);
                    totalpower++;
                    _time = 0;
                    //结束后，统计力量
                    if (totalpower == 10)
                    {
                        ServiceDragonState.UpdateDragonState(-totalpower, true);
                        totalpower = 0;
                    }
                }
            }
            else
            {
                _timeWait += Time.deltaTime;
                if (_timeWait > interval)
                {
                    if (UI_PowerHintManager.instance == null)
                    {
						// The hint panel is created on demand under the treasure UI and reached
						// afterwards through its static instance.
						UI_PowerHintManager.instance = Instantiate(ResourcesManager.LoadObject(GlobalResourcesPath.GetTreasurePrefabPath("UI"), "PowerHint"), UI_TreasureManager.instance.transform).GetComponent<UI_PowerHintManager>();
                    }
                    UI_PowerHintManager.instance.Show();
                }
            }
        }
        else
        {
            //当前不足100的情况下
            if (isInMain && Global.NowPower != 100)
            {
                _time += Time.deltaTime;
                if (_time > _timeMax)
                {
                    _time = 0;
                    // Counts whole periods and resets lastDatetime to now, so leftover seconds are
                    // dropped. With TimeSeconds 600, 1500 s give 2 periods and 2 × BaozaPower of
                    // power.
                    int second = (int)(DateTime.Now - dragonState.lastDatetime).TotalSeconds;
                    if (second > Global.TimeSeconds)
                    {
                        //超过时间段的情况下，叠加次数
                        second = second / Global.TimeSeconds;
                        dragonState.lastDatetime = DateTime.Now;
                        WaitChange(second * Global.BaozaPower, true);
                    }
                }
            }
            //创建包子
            if (dragonState.power < 100 && isCanChange && waitCount > 0)
			{
				_timeCount += Time.deltaTime;
				if (_timeCount > _timeCountMax)
				{
					_timeCount = 0;
					// Each spawn takes BaozaPower off the queue, so a queue of 3 × BaozaPower
					// gives three baozi 0.1 s apart. Spawning stops once dragonState.power reaches
					// 100.
					waitCount -= Global.BaozaPower;
					CreateBaoZa();
				}
			}
        }
    }

    /// <summary>
    /// Reuses the first hidden pooled image, or else instantiates the prefab under this object and
    /// pools its first child's Image; the world position is converted to a screen point for
    /// placement.
    /// </summary>
    public void CreateUIBaoZa(Vector3 pos)
    {
        for (int i = 0; i < listUIBaozas.Count; i++)
        {
            if (!listUIBaozas[i].gameObject.activeSelf)
            {
                listUIBaozas[i].sprite = sprite100;
                listUIBaozas[i].transform.position = camMain.WorldToScreenPoint(pos);
                listUIBaozas[i].gameObject.SetActive(true);
                return;
            }
        }
        GameObject go = Instantiate(uiBaoza, transform);
        go.transform.position = camMain.WorldToScreenPoint(pos);
        listUIBaozas.Add(go.transform.GetChild(0).GetComponent<Image>());
        listUIBaozas[listUIBaozas.Count - 1].sprite = sprite100;
    }

    /// <summary>
    /// 创建包子
    /// </summary>
    private void CreateBaoZa()
    {
        for (int i = 0; i < listBaozas.Count; i++)
        {
            if (!listBaozas[i].activeSelf)
            {
                listBaozas[i].SetActive(true);
                // Baozi appear within 2 units either side of the camera's x, at the dragon
                // controller's height, at a depth between 5 and 7.
                Vector3 pos = new Vector3(camMain.transform.position.x + UnityEngine.Random.Range(-2f, 2f), TaltanorMainController.instance.transform.position.y, UnityEngine.Random.Range(5f, 7f));
                listBaozas[i].transform.position = pos;
                return;
            }
        }

        GameObject baoziNew = Instantiate(baoza);
        Vector3 posNew = new Vector3(camMain.transform.position.x+UnityEngine.Random.Range(-2f, 2f), TaltanorMainController.instance.transform.position.y, UnityEngine.Random.Range(5f, 7f));
        baoziNew.transform.position = posNew;
        listBaozas.Add(baoziNew);
    }

    /// <summary>
    /// 增加，待添加
    /// </summary>
    public void WaitChange(int count, bool isUpdateTime = false)
    {
        // Spawning is enabled only by calls that also update the timestamp, since isCanChange
        // takes isUpdateTime.
        isCanChange = isUpdateTime;
        //处理最大值大于100问题，同时保存到数据库，不区分情景
        if (Global.NowPower + count > 100)
        {
            count = 100 - Global.NowPower;
            Global.NowPower = 100;
        }
        else
        {
            Global.NowPower += count;
        }
        // A zero amount, such as any call made at full power, skips the database write.
        if (count != 0)
        {
            //保存数据库
            ServiceDragonState.UpdateDragonState(count, isUpdateTime);
        }

        waitCount += count;
    }

    /// <summary>
    /// 吃下包子
    /// </summary>
    public void GetPower()
    {
        // dragonState.power is capped at 100 with the full sound, while the bar grows by
        // BaozaPower / 100 and snaps to full above 0.99.
        if (dragonState.power + Global.BaozaPower >= 100)
        {
            AudioManager.PlayConflict(Global.TaltanorAIFolder, Global.PowerFullSound,false);
            dragonState.power = 100;
        }
		else
		{
			dragonState.power += Global.BaozaPower;
		}

        textCount.text = "+" + Global.BaozaPower.ToString();
        textCount.color = Color.green;

        imagePower.fillAmount += (float)Global.BaozaPower * 0.01f;
        //大于99，默认100
        if (imagePower.fillAmount > 0.99f)
        {
            imagePower.fillAmount = 1;
        }
        StopCoroutine(TextUp());
        StartCoroutine(TextUp());
    }

    /// <summary>
    /// 熬夜用
    /// </summary>
    public void UsePower(int count)
    {
        //当前力量

        Global.NowPower += count;
        // There is no clamp here: a negative count lowers both values and the bar, and reaching
        // exactly 0 starts Flash.
        dragonState.power += count;
        imagePower.fillAmount += (float)count * 0.01f;

        gameObject.SetActive(true);
        FaceManager();
        //如果为0，开始闪烁
        if (dragonState.power == 0)
        {
            StartCoroutine(Flash());
        }
    }

    /// <summary>
    /// 设置表情
    /// </summary>
    private void FaceManager()
    {
        // The full face and crown show only at exactly 100; any lower value uses the empty face.
        if (dragonState.power == 100)
        {
            imageFace.sprite = sprite100;
            objCrown.SetActive(true);
        }
        else
        {
            imageFace.sprite = sprite0;
            objCrown.SetActive(false);
        }
    }

    private IEnumerator TextUp()
    {
        FaceManager();
        AudioManager.Play(Global.GlobalFolder, "Power");
        // The +N label starts at local (100, 0) and rises one unit and fades toward clear each
        // frame. Meanwhile the meter makes two pulses (four half-swings), after which the label
        // hides.
        textCount.transform.localPosition = new Vector2(100, 0);
        textCount.gameObject.SetActive(true);

        int count = 0;
        bool isBig = false;
        while (count < 4)
        {
            textCount.transform.Translate(Vector2.up);
            textCount.color = Color.Lerp(textCount.color, Color.clear, Time.deltaTime);

            if (isBig)
            {
                transform.localScale = Vector2.MoveTowards(transform.localScale, Vector2.one, Time.deltaTime);
                if (transform.localScale.x < 1.02f)
                {
                    isBig = false;
                    count++;
                }
            }
            else
            {
                transform.localScale = Vector2.MoveTowards(transform.localScale, vecSize, Time.deltaTime);
                if (transform.localScale.x > 1.18f)
                {
                    isBig = true;
                    count++;
                }
            }

            yield return new WaitForEndOfFrame();
        }
        textCount.gameObject.SetActive(false);
    }
}
