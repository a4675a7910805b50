/*
 * Drives one NPC's task: which task it offers, the scene objects that task shows or hides, its
 * animator flags and its spoken lines. Start loads the NPC record and task list, registers with
 * NPCManager and runs Init, which picks the current task from saved progress for line tasks and at
 * random otherwise. Taps call Open and an Update proximity check plays lines; both choose between
 * the task line and a random line. Opening a task hands control to NPCManager, and
 * ChangeTaskStatus applies the task's end state and moves the players to the task position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NPCController : MonoBehaviour
{
    public int npcid;
    public List<GameObject> listTaskObjs;

    /// <summary>
    /// Each task object's authored active state, captured in Awake so Init can restore it before
    /// replaying progress.
    /// </summary>
    private List<bool> listTaskObjActive;

    private Transform playerPos;

    [HideInInspector]
    public SzNPCTask currentTask;

    [HideInInspector]
    public SzNPC npc;

    private List<SzNPCTask> listNPCTasks;
    private List<SzUserNPCTask> listUserTasks;

    private Animator anima;

    private NPCBubbleController bubble;

    /// <summary>
    /// Set when this NPC opens its task, so later taps or proximity checks don't reopen it; Init
    /// clears it.
    /// </summary>
    private bool isJustDone;

    public int idelTalkCount = 2;
    public List<AudioClip> listAudioRandoms;

    public List<AudioClip> listAudioTasks;
    private Dictionary<string, AudioClip> dicAudioNPCTasks;

    public List<AudioClip> listAudioNPCTalks;
    public Dictionary<int, AudioClip> dicNPCTalks;

    private void Awake()
    {
        anima = GetComponent<Animator>();
        if (anima == null)
        {
            anima = transform.GetChild(0).GetComponent<Animator>();
        }
        bubble = GetComponentInChildren<NPCBubbleController>();
        listTaskObjActive = new List<bool>();
        for (int i = 0; i < listTaskObjs.Count; i++)
        {
            listTaskObjActive.Add(listTaskObjs[i].gameObject.activeSelf);
        }

        // This child marks where ChangeTaskStatus places the player; Transform.Find gives null if
        // it is missing.
        playerPos = transform.Find("TaskPostion");
    }

    void Start()
    {
        npc = DataNPC.GetNPCByID(npcid);

        listNPCTasks = DataNPCTask.GetNPCTaskByNPCID(npcid);

        NPCManager.instance.listNPCs.Add(this);

        // Init runs before the audio dictionaries below are built.
        Init();

        dicNPCTalks = new Dictionary<int, AudioClip>();
        for (int i = 0; i < listAudioNPCTalks.Count; i++)
        {
            if (listAudioNPCTalks[i] == null)
            {
                continue;
            }
            // Talk clip names must be integers used as keys; a non-numeric name makes int.Parse
            // throw and a repeated number makes Add throw.
            dicNPCTalks.Add(int.Parse(listAudioNPCTalks[i].name), listAudioNPCTalks[i]);
        }

        dicAudioNPCTasks = new Dictionary<string, AudioClip>();
        for (int i = 0; i < listAudioTasks.Count; i++)
        {
            // Task clips are found by the key npcid + "N" + task id, so NPC 3's task 12 needs a
            // clip named "3N12".
            dicAudioNPCTasks.Add(listAudioTasks[i].name, listAudioTasks[i]);
        }
    }

    public void Init()
    {
        // Objects return to their authored states each time, so progress is replayed from a clean
        // start.
        for (int i = 0; i < listTaskObjs.Count; i++)
        {
            listTaskObjs[i].gameObject.SetActive(listTaskObjActive[i]);
        }

        isJustDone = false;

        if (npc.isLineTask)
        {
            listUserTasks = DataUserNPCTask.GetUserNPCTaskByNPCID(npcid);

            if (listUserTasks == null || listUserTasks.Count == 0)
            {
                //第一次进入游戏
                currentTask = listNPCTasks[0];
            }
            else if (listUserTasks.Count > 0 && listUserTasks.Count < listNPCTasks.Count)
            {
                // With 2 of 5 tasks recorded, task index 2 becomes current and the end states of
                // tasks 0 and 1 are applied again.
                currentTask = listNPCTasks[listUserTasks.Count];
                for (int j = 0; j < listUserTasks.Count; j++)
                {
                    // An end status of 1 shows and 2 hides the object at taskEndStatusExtend;
                    // other values leave it alone.
                    if (listNPCTasks[j].taskEndStatus == 1)
                    {
                        listTaskObjs[listNPCTasks[j].taskEndStatusExtend].gameObject.SetActive(true);
                    }
                    else if (listNPCTasks[j].taskEndStatus == 2)
                    {
                        listTaskObjs[listNPCTasks[j].taskEndStatusExtend].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // With as many records as tasks, the first record whose completeCount differs from
                // record 0 marks where the round resumes: counts 2,2,1,1 give index 2. If every
                // count matches, the round restarts at task 0 and no end states are applied.
                int index = 0;
                bool isSame = true;
                for (int i = 1; i < listUserTasks.Count; i++)
                {
                    if (listUserTasks[index].completeCount != listUserTasks[i].completeCount)
                    {
                        isSame = false;
                        index = i;
                        break;
                    }
                }
                for (int j = 0; j < index; j++)
                {
                    if (listNPCTasks[j].taskEndStatus == 1)
                    {
                        listTaskObjs[listNPCTasks[j].taskEndStatusExtend].gameObject.SetActive(true);
                    }
                    else if (listNPCTasks[j].taskEndStatus == 2)
                    {
                        listTaskObjs[listNPCTasks[j].taskEndStatusExtend].gameObject.SetActive(false);
                    }
                }
                currentTask = listNPCTasks[isSame ? 0 : index];
            }
        }
        else
        {
            // Integer Random.Range excludes the count, so any task index can be drawn.
            currentTask = listNPCTasks[Random.Range(0, listNPCTasks.Count)];
        }

        // The start state uses taskStatus and taskStatusExtend with the same rule: 1 shows, 2
        // hides.
        if (currentTask.taskStatus == 1)
        {
            listTaskObjs[currentTask.taskStatusExtend].gameObject.SetActive(true);
        }
        else if (currentTask.taskStatus == 2)
        {
            listTaskObjs[currentTask.taskStatusExtend].gameObject.SetActive(false);
        }

        // "normal" clears isHurt; any other value is an animator bool name that is set true.
        if (currentTask.taskAnima.Equals("normal"))
        {
            anima.SetBool("isHurt", false);
        }
        else
        {
            anima.SetBool(currentTask.taskAnima, true);
        }

        bubble.Init(this);
    }

    public void ChangeTaskStatus()
    {
        if (currentTask.taskEndStatus == 1)
        {
            listTaskObjs[currentTask.taskEndStatusExtend].gameObject.SetActive(true);
        }
        else if (currentTask.taskEndStatus == 2)
        {
            listTaskObjs[currentTask.taskEndStatusExtend].gameObject.SetActive(false);
        }

        anima.SetBool(currentTask.taskAnima, false);
        anima.SetBool(currentTask.taskEndAnima, true);

        // The LD player is moved to the task position and turned toward the NPC at its own height,
        // so it turns only about the vertical axis; the XL player's TaskType coroutine runs on
        // this NPC.
        PlayerLDController.instance.transform.position = playerPos.position;
        PlayerLDController.instance.transform.LookAt(new Vector3(transform.position.x, PlayerLDController.instance.transform.position.y, transform.position.z));
        StartCoroutine(PlayerXLController.instance.TaskType(playerPos.position));
        PlayerXLController.instance.transform.LookAt(new Vector3(transform.position.x, PlayerXLController.instance.transform.position.y, transform.position.z));
        PlayerLDController.instance.BoradFollow();
    }

    public void Open()
    {
        // An open task can start only when no NPC is current; if this NPC is current, its task
        // line plays again; otherwise a random line plays.
        if (NPCManager.instance.currentNPC == null && !isJustDone)
        {
            PlayerLDController.instance.transform.LookAt(new Vector3(transform.position.x, PlayerLDController.instance.transform.position.y, transform.position.z));
            NPCManager.instance.OpenTask(this, currentTask.id);
            isJustDone = true;
        }
        else if (NPCManager.instance.currentNPC == this)
        {
            //触发任务对话
            AudioClip clip = dicAudioNPCTasks[npcid + "N" + currentTask.id];
            AudioManager.PlayConflict(clip);
            anima.SetBool("isTalk", true);
            StartCoroutine(EndTalk(clip.length));
        }
        else
        {
            //触发随机对话
            AudioClip clip = listAudioRandoms[Random.Range(0, listAudioRandoms.Count)];
            AudioManager.PlayConflict(clip);
            anima.SetBool("isTalk", true);
            StartCoroutine(EndTalk(clip.length));
        }
    }

    /// <summary>
    /// Adds frame times until they reach the clip length, then clears isTalk; each overlapping call
    /// clears it when its own clip ends.
    /// </summary>
    IEnumerator EndTalk(float length)
    {
        float _time = 0;
        while (_time < length)
        {
            _time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        anima.SetBool("isTalk", false);
    }

    public void BubbleManager(bool isOpen)
    {
        // Deactivating the bubble stops its bob coroutine, and Unity cannot start a coroutine on
        // an inactive object, so the bubble must be shown before Init runs again.
        bubble.gameObject.SetActive(isOpen);
    }

    /// <summary>
    /// isRead lets a proximity line play once per approach; it resets when the player is farther
    /// than Global.TalkDis.
    /// </summary>
    bool isRead;
    float _time = 0;
    float _timeMax = 0.1f;
    // Update is called once per frame
    void Update()
    {
        if (Global.isOpenUI)
        {
            return;
        }

        // The check runs every 0.1 seconds, but after a line starts the next check waits for the
        // clip's length.
        _time += Time.deltaTime;
        if (_time > _timeMax)
        {
            _time = 0;
            _timeMax = 0.1f;
            float dis = Vector3.Distance(PlayerLDController.instance.transform.position, transform.position);
            if (dis > Global.TalkDis)
            {
                isRead = false;
                return;
            }
            if (isRead)
            {
                return;
            }
            // The task line plays when this NPC is current or its task can still be opened;
            // otherwise a random line plays.
            if (NPCManager.instance.currentNPC == this || (NPCManager.instance.currentNPC == null && !isJustDone))
            {
                AudioClip clip = dicAudioNPCTasks[npcid + "N" + currentTask.id];
                AudioManager.Play(clip);
                anima.SetBool("isTalk", true);
                _timeMax = clip.length;
                StartCoroutine(EndTalk(clip.length));
            }
            else
            {
                AudioClip clip = listAudioRandoms[Random.Range(0, listAudioRandoms.Count)];
                AudioManager.Play(clip);
                anima.SetBool("isTalk", true);
                _timeMax = clip.length;
                StartCoroutine(EndTalk(clip.length));
            }
            isRead = true;
        }
    }

    private Vector2 clickPos;
    private Vector2 lastPos;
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
        if (Vector2.Distance(clickPos, lastPos) < Global.ClickOffset)
        {
            Open();
        }
    }
}
