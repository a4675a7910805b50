/*
 * Tracks the scene's NPCs and the one whose task is open, and runs the task steps. OpenTask makes
 * an NPC current, hides every bubble and shows the first talk stage; OpenTaskSecondStage shows
 * stages 2 and 3. For tasks that are not interactive, EndCheck resets the other NPCs, gives a
 * reward, queues it for settlement, records the completion and clears currentNPC.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPCManager : MonoBehaviour
{
    public static NPCManager instance;

    [HideInInspector]
    public List<NPCController> listNPCs = new List<NPCController>();
    [HideInInspector]
    public NPCController currentNPC;
    [HideInInspector]
    public GameObject currentItemObj;
    [HideInInspector]
    public int nowFindRate;

    /// <summary>
    /// The value nowFindRate is reset to on every OpenTask.
    /// </summary>
    private int defaultFindRate = 50;

    public List<Sprite> listHeads;
    public List<Sprite> listItems;
    public List<GameObject> listItemPrefabs;

    public Dictionary<string, Sprite> dicHeads;
    public Dictionary<string, Sprite> dicItems;
    public Dictionary<string, GameObject> dicItemPrefabs;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        dicHeads = new Dictionary<string, Sprite>();
        dicItems = new Dictionary<string, Sprite>();
        dicItemPrefabs = new Dictionary<string, GameObject>();
        for (int i = 0; i < listHeads.Count; i++)
        {
            // Assets are keyed by name, so two assets with the same name make Add throw.
            dicHeads.Add(listHeads[i].name, listHeads[i]);
        }
        for (int i = 0; i < listItems.Count; i++)
        {
            dicItems.Add(listItems[i].name, listItems[i]);
        }
        for (int i = 0; i < listItemPrefabs.Count; i++)
        {
            dicItemPrefabs.Add(listItemPrefabs[i].name, listItemPrefabs[i]);
        }
    }

    public void OpenTask(NPCController currentNPC, int taskid)
    {
        this.currentNPC = currentNPC;
        //关闭其他气泡框
        for (int i = 0; i < listNPCs.Count; i++)
        {
            listNPCs[i].BubbleManager(false);
        }

        // The stage-1 talk is then shown, flagged true when GetIDByTaskID returns -1 for this task
        // and user.
        nowFindRate = defaultFindRate;

        //播重点内容
        UI_TreasureManager.instance.ShowTaskTalkUI(DataNPCTaskTalk.GetNPCTaskTalkByTaskIDAndTypeID(taskid, 1), DataUserNPCTask.GetIDByTaskID(taskid, DataUserInfo.GetUserId()) == -1, currentNPC.dicNPCTalks);
    }

    public void OpenTaskSecondStage()
    {
        UI_TreasureManager.instance.ShowTaskTalkUI(DataNPCTaskTalk.GetNPCTaskTalkByTaskIDAndTypeID(currentNPC.currentTask.id, 2), DataNPCTaskTalk.GetNPCTaskTalkByTaskIDAndTypeID(currentNPC.currentTask.id, 3), DataUserNPCTask.GetIDByTaskID(currentNPC.currentTask.id, DataUserInfo.GetUserId()) == -1);
    }

    public void EndCheck()
    {
        // Interactive tasks only log here, and currentNPC stays set.
        if (currentNPC.currentTask.isInteraction)
        {
            print("互动任务");
        }
        else
        {
            for (int i = 0; i < listNPCs.Count; i++)
            {
                // The other NPCs get their bubbles back before Init, which restarts the bubble
                // coroutine and needs the bubble active.
                if (listNPCs[i] == currentNPC)
                {
                    continue;
                }
                listNPCs[i].BubbleManager(true);
                listNPCs[i].Init();
            }

            MainItemSettlement mis = new MainItemSettlement();
            mis.itemSettlement = ItemSettlement.Item;
            // The NPC's reward item is given only when the user lacks it; otherwise diamonds are
            // given.
            if (DataUserProps.GetUserItemByprops_id(currentNPC.npc.reward, DataUserInfo.GetUserId()) == null)
            {
                DataUserProps.ModifyUserItem(currentNPC.npc.reward, 1);
                UI_TaskRewardManager.instance.Init(currentNPC.npc.reward);
                mis.id = currentNPC.npc.reward;
            }
            else
            {
                // Storage gets 1 diamond when IsSafe is true and Global.TaskRewardCount otherwise,
                // while the counter display is always given TaskRewardCount.
                DataUserProps.ModifyUserItem((int)PropsType.DIAMOND, TreasureManager.instance.IsSafe ? 1 : Global.TaskRewardCount);
                UI_TaskRewardManager.instance.Init((int)PropsType.DIAMOND);
                UI_DiamondsManager.instance.AddDiamonds(Global.TaskRewardCount);
                mis.id = (int)PropsType.DIAMOND;
            }
            Global.listItems.Add(mis);

            // This runs before currentNPC is cleared because it reads the task and NPC ids from
            // it.
            DataUserNPCTask.UpdateTaskCompleteCount(currentNPC.currentTask.id, currentNPC.npcid);
            currentNPC = null;
        }
    }
}
