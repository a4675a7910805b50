/*
 * Serializable per-user record of an NPC task and its completion count.
 */
using System;

[Serializable]
public class SzUserNPCTask
{
    public int id;
    public int npcid;
    public int taskid;
    public long userid;
    public int completeCount;
}
