/*
 * Drives a wandering box in the treasure scene. After Init it roams the NavMesh toward a random
 * nearby point every few seconds, and every 0.2 seconds or so it reports itself to TreasureManager
 * for a view check. A short tap within 30 units stops it and starts DownloadManager. That
 * coroutine picks a usable word for the current stage and downloads and unzips its resources when
 * the local folder is missing or out of date. It spins the box while waiting, then opens the box
 * UI if this is still the box the player waits on. The download callbacks set isAllDone or isFail,
 * the two flags that waiting loop polls. Close then either resumes roaming or grows the box, hides
 * it and spawns three animals.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;

public class UnKnownBoxController : MonoBehaviour
{
    /// <summary>
    /// 消失特效
    /// </summary>
    public GameObject effect;
    /// <summary>
    /// 导航组件
    /// </summary>
    private NavMeshAgent agent;
    /// <summary>
    /// 动画组件
    /// </summary>
    private Animator anima;
    /// <summary>
    /// 碰撞
    /// </summary>
    private BoxCollider boxCollider;
    /// <summary>
    /// 是否能点击
    /// </summary>
    private bool isCanClick;
    /// <summary>
    /// 点击间距
    /// </summary>
    private Vector2 clickPos;
    /// <summary>
    /// 最后点击位置
    /// </summary>
    private Vector2 lastPos;
    /// <summary>
    /// 刷新时间
    /// </summary>
    private float _time;
    /// <summary>
    /// 刷新时间
    /// </summary>
    private float _timeCheckView;
    /// <summary>
    /// 移动时间间隔
    /// </summary>
    private float _timeMax = 4;
    /// <summary>
    /// 视线检测
    /// </summary>
    private float _timeCheckViewMax = 0.2f;
    /// <summary>
    /// 移动速度
    /// </summary>
    private float speed = 5;

    /// <summary>
    /// Word chosen for the current tap; IsUnZip uses its id to record the resource version.
    /// </summary>
    private Word wordRandom;
    /// <summary>
    /// Starts as the unzip folder for wordRandom, then is reused for the zip file's path when the
    /// zip folder already exists.
    /// </summary>
    private string path;
    /// <summary>
    /// 当前网络状况
    /// </summary>
    private UserNetWorkType workType;
    /// <summary>
    /// 下载和解压都完成
    /// </summary>
    private bool isAllDone;
    /// <summary>
    /// Set when no network, no server version list, a changed network type or a failed download
    /// ends the wait; DownloadManager then skips the UI.
    /// </summary>
    [HideInInspector]
    public bool isFail;
    /// <summary>
    /// 正在下载
    /// </summary>
    private bool isDownloading;
    /// <summary>
    /// Zip path for the chosen word at its server version; IsFinished unzips it, and IsUnZip and
    /// the failure paths delete it.
    /// </summary>
    private string singleWordZipPath;
    /// <summary>
    /// Kept so the failure handlers can stop this download coroutine with StopCoroutine.
    /// </summary>
    private IEnumerator download;
    /// <summary>
    /// The agent stays disabled until WaitClick turns it on after Init.
    /// </summary>
    private void Awake()
    {
        anima = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        boxCollider = GetComponent<BoxCollider>();
        agent.enabled = false;
    }
    /// <summary>
    /// Scale is reset because BigTemp grows the box to about 4.5 before hiding it; roaming and
    /// clicking only start when isView leaves the object active.
    /// </summary>
    public void Init(bool isView)
    {
        agent.enabled = false;
         gameObject.SetActive( isView);
        transform.localScale = Vector3.one;
        if (gameObject.activeSelf)
        {
            StartCoroutine(WaitClick());
        }
    }

    /// <summary>
    /// 可进行操作
    /// </summary>
    private IEnumerator WaitClick()
    {
        // Waits until the end of the frame before enabling the agent and accepting clicks.
        yield return new WaitForEndOfFrame();
        agent.enabled = true;
        // _time starts at _timeMax, so the first Update tick with any positive deltaTime exceeds
        // it and picks a destination at once.
        _time = _timeMax;
        isCanClick = true;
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
        if (Global.isOpenUI || isDownloading)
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
        // Only a press and release closer than Global.ClickOffset counts as a tap; larger
        // movements are treated as drags and ignored.
        if (Vector2.Distance(clickPos, lastPos) < Global.ClickOffset)
        {
            // Taps made before WaitClick has run do not start a download.
            if (!isCanClick)
            {
                _time = _timeMax+1;
                return;
            }
            // The box must be within 30 units of the player; the agent is stopped and disabled so
            // the box stays in place while it spins during the download.
            if (Vector3.Distance(PlayerLDController.instance.transform.position, transform.position) < 30)
            {
                if (agent.enabled)
                {
                    agent.isStopped = true;
                    agent.enabled = false;
                }

                StartCoroutine(DownloadManager());
            }
        }
    }

    IEnumerator DownloadManager()
    {
        // Word range for the stage: the start is (sceneIndex-1)*StageWord, and the end is the full
        // stage when IsSafe, otherwise LearnCount. If StageWord were 20 and sceneIndex 3, a safe
        // stage would cover 40 to 60.
        int end =TreasureManager.instance.IsSafe  ? TreasureManager.instance.sceneIndex * Global.StageWord : (int)TreasureManager.instance.LearnCount;
        List<Word> list_Words = ServiceWord.GetWordsByLearnCount((TreasureManager.instance.sceneIndex - 1) * Global.StageWord, end);
        List<Word> listTemp =new List<Word>();
        for (int i = 0; i < list_Words.Count; i++)
        {
            if (list_Words[i].iscanuse)
            {
                listTemp.Add(list_Words[i]);
            }
        }
        // Integer Random.Range excludes the upper bound, so any index from 0 to Count-1 can be
        // picked among the words with iscanuse set.
        wordRandom = listTemp[Random.Range(0, listTemp.Count)];
        // Folder where the unzipped word is expected: word<id>.
        path = GlobalDownLoadZipPath.GetWordUnZipPath() + "/word" + wordRandom.id;
        // isAllDone true means no download is needed; the branch below clears it when one is.
        isAllDone = true;
        isFail = false;
        // Records which box the player is waiting on. A later tap on another box replaces it, so
        // only that box opens its UI.
        TreasureManager.instance.currentWaitBox = this;
        // A download is needed when the word folder is missing, or when the server version is
        // non-empty and differs from the version stored for this word.
        singleWordZipPath = GlobalDownLoadZipPath.GetSingleWordZipPath(wordRandom.id, GetServerVersion.GetResourseVersion(wordRandom.id, GameLevelType.LevelType.AncientChinese));
        //第一步,先判断路径下是否有该文件
        if (!System.IO.Directory.Exists(path) || (GetServerVersion.GetResourseVersion(wordRandom.id, GameLevelType.LevelType.AncientChinese) != SystemUtil.GetWordResourseVersion(wordRandom.id) && GetServerVersion.GetResourseVersion(wordRandom.id, GameLevelType.LevelType.AncientChinese).Length > 0))
        {
            isDownloading = true;
            isAllDone = false;

            //第二步，检测目录
            string unzip=GlobalDownLoadZipPath.ZipFliePath();
            if (!System.IO.Directory.Exists(unzip))
            {
                System.IO.Directory.CreateDirectory(unzip);
            }
            else
            {
                path =unzip+"/"+ GlobalDownLoadZipPath.GetSingleWordZipName(wordRandom.id, GetServerVersion.GetResourseVersion(wordRandom.id, GameLevelType.LevelType.AncientChinese));
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
            }

            //第三步 判断网络
            workType = NetWorkWindow.Instance.CheckNetWorkType();
            if (workType == UserNetWorkType.None)
            {
                isAllDone = false;
                isFail = true;
                NetWorkWindow.Instance.Show();
            }
            //第四步是否取到服务器版本号等
            else if (GetServerVersion.serverAssetBunldesVersionList.Count == 0)
            {
                //没获取到服务器配置
                isAllDone = false;
                // An empty server version list counts as a failure: the network window is shown
                // and nothing is downloaded.
                isFail = true;
                NetWorkWindow.Instance.Show();
            }
            else
            {
                // The coroutine is stored in download so it can be cancelled; IsFinished receives
                // its progress reports.
                StartCoroutine(download = DownLoadUtil.DownloadAndSave(GlobalDownLoadZipPath.GetSingleWordZipUrl(wordRandom.id, GetServerVersion.GetResourseVersion(wordRandom.id, GameLevelType.LevelType.AncientChinese)),
                  unzip,GlobalDownLoadZipPath.GetSingleWordZipName(wordRandom.id, GetServerVersion.GetResourseVersion(wordRandom.id, GameLevelType.LevelType.AncientChinese)), IsFinished));
            }
        }

        // Polls once per frame, turning the box 25 degrees each frame, until IsUnZip sets
        // isAllDone or a failure sets isFail.
        while (!isAllDone)
        {
            transform.Rotate(Vector3.up*25);
            if (isFail)
            {
                isAllDone = true;
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        isDownloading = false;
        // The UI opens only on success, with no other UI open, and only if no later tap made
        // another box the current one.
        if (!isFail && !Global.isOpenUI && TreasureManager.instance.currentWaitBox == this)
        {
            PlayerLDController.instance.ClickChest();
            PlayerLDController.instance.LookAtTarget(new Vector3(transform.position.x, PlayerLDController.instance.transform.position.y, transform.position.z));
            TreasureManager.instance.StopAudio();
            UI_TreasureManager.instance.ShowUnKnownBox(this,list_Words, wordRandom);
            TreasureManager.instance.currentWaitBox = null;
        }
    }

    /// <summary>
    /// Each progress report first checks the network type, and a change stops and deletes the
    /// download. On completion the zip is unzipped into the word folder and IsUnZip finishes the
    /// wait. A progress of 1 without isFinish is handled as a failure.
    /// </summary>
    void IsFinished(bool isFinish, float progress)
    {
        if (!CheckNetWork())
        {
            return;
        }
        if (isFinish)
        {
            if (!System.IO.Directory.Exists(GlobalDownLoadZipPath.GetWordUnZipPath()))
            {
                System.IO.Directory.CreateDirectory(GlobalDownLoadZipPath.GetWordUnZipPath());
            }
            ZipUtil.UnzipFile(singleWordZipPath, GlobalDownLoadZipPath.GetWordUnZipPath(), null, IsUnZip);
        }

        else if (progress == 1)
        {
            isFail = true;

            StopCoroutine(download);
            if (System.IO.File.Exists(singleWordZipPath))
            {
                System.IO.File.Delete(singleWordZipPath);
            }


        }
    }

    /// <summary>
    /// Ends the wait and stores the server version as this word's local version, so the check in
    /// DownloadManager skips the download next time; the zip is then deleted.
    /// </summary>
    void IsUnZip(bool isFinish, float progress)
    {
        if (isFinish)
        {
            isAllDone = true;
            SystemUtil.WriteWordResourseVersion(wordRandom.id, GetServerVersion.GetResourseVersion(wordRandom.id, GameLevelType.LevelType.AncientChinese));
            if (System.IO.File.Exists(singleWordZipPath))
            {
                System.IO.File.Delete(singleWordZipPath);
            }
        }
    }

    /// <summary>
    /// 检查网络
    /// </summary>
    /// <returns></returns>
    bool CheckNetWork()
    {
        // Any change from the type saved in DownloadManager fails the download; the network window
        // is shown only while isDownloading is set.
        if (NetWorkWindow.Instance.CheckNetWorkType() != workType)
        {
            //停止下载
            if (isDownloading)
            {
                NetWorkWindow.Instance.Show();
            }
            isFail = true;

            StopCoroutine(download);
            if (System.IO.File.Exists(singleWordZipPath))
            {
                System.IO.File.Delete(singleWordZipPath);
            }
            return false;
        }
        return true;
    }

    void Update()
    {
        // Roaming and view checks pause while the box is not clickable or any UI is open.
        if (!isCanClick || Global.isOpenUI)
        {
            return;
        }
        _timeCheckView += Time.deltaTime;
        if (_timeCheckView>_timeCheckViewMax)
        {
            _timeCheckView = 0;
            ViewCheck();
        }
      
        // View checks continue while the agent is off, during a download or after a lost round,
        // but movement does not.
        if (!agent.enabled)
        {
            return;
        }
        // Within 0.1 of the stopping distance, the run animation is switched off.
        if (agent.remainingDistance < agent.stoppingDistance+0.1f)
        {
            anima.SetBool("isRun", false);
        }
        _time += Time.deltaTime;
        if (_time > _timeMax)
        {
            anima.SetBool("isRun", true);
            _time = 0;
            // The new target lies up to 10 units away on x and on z; integer Random.Range gives
            // offsets from -10 to 9.
            agent.SetDestination(new Vector3(transform.position.x+Random.Range(-10, 10) , transform.position.y, transform.position.z + Random.Range(-10, 10)));
        }
    }

    /// <summary>
    /// 视野检测
    /// </summary>
    private void ViewCheck()
    {
        TreasureManager.instance.IsInView(gameObject, TreasureModelType.UnknownBox);

    }


    /// <summary>
    /// A win disables the collider so the box cannot be tapped again and plays the vanish;
    /// otherwise the agent is re-enabled and Update resumes roaming.
    /// </summary>
    public void Close(bool isWin)
    {
        TreasureManager.instance.PlayAudio();
        if (isWin)
        {
            boxCollider.enabled = false;
            StartCoroutine(BigTemp());
        }
        else
        {
            agent.enabled = true;
        }
    }

    /// <summary>
    /// 变大小消失在草丛中
    /// </summary>
    /// <returns></returns>
    private IEnumerator BigTemp()
    {
        // Lerp approaches scale 5 without reaching it, so the loop stops at 4.5; each frame closes
        // speed*deltaTime of the gap, e.g. 5*0.02 = 10% at 50 fps.
        while (transform.localScale.x < 4.5f)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one * 5, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        // The effect is detached first, so it stays active after this object is deactivated.
        effect.transform.SetParent(null);
        effect.SetActive(true);
        gameObject.SetActive(false);
        TreasureManager.instance.HideUnKnowBox();
        // dicViewObjs is keyed by object name, so this removes the box from view tracking.
        if (TreasureManager.instance.dicViewObjs.ContainsKey(name))
        {
            TreasureManager.instance.dicViewObjs.Remove(name);
        }
        string prefabPath = GlobalResourcesPath.GetTreasurePrefabPath("Animal");
        // Spawns three animals whose types come from TreasureManager.AnimalLimitRandom.
        for (int i = 0; i < 3; i++)
        {
            SzUserAnimal animal = new SzUserAnimal();
            int type = TreasureManager.instance.AnimalLimitRandom();
            GameObject prefab = ResourcesManager.LoadObject(prefabPath,type.ToString());
            animal.AnimalType = type;
            animal.AnimalState = 0;
            animal.SceneType = TreasureManager.instance.sceneIndex;
            // Each animal is created under this transform to take its position, then scaled to
            // zero and unparented, so it does not depend on the hidden box.
            GameObject obj = Instantiate<GameObject>(prefab, transform);
            obj.name = System.Guid.NewGuid().ToString();
            obj.transform.localScale = Vector3.zero;
            obj.transform.SetParent(null);
            // Ta animals use NormalAnimalController; every other type uses AnimalController and is
            // registered with TreasureManager.
            switch ((AnimalType)animal.AnimalType)
            {
                case AnimalType.Ta:
                    NormalAnimalController con = obj.GetComponent<NormalAnimalController>();
                    con.Init(animal);
                    break;
                default:
                    AnimalController con1 = obj.GetComponent<AnimalController>();
                    con1.Init(animal, true);
                    TreasureManager.instance.AddAnimal(con1);
                    break;
            }
        }

    }
}
