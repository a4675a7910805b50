/*
 * Serializable task record tied to an NPC id, naming start and end animations, each with its own
 * status codes.
 */
using System;

[Serializable]
public class SzNPCTask
{
    public int id;
    public int npcid;
    public string name;
    public string itemName;
    public string taskAnima;
    public int taskStatus;
    public int taskStatusExtend;
    public string taskEndAnima;
    public int taskEndStatus;
    public int taskEndStatusExtend;
    public bool isInteraction;
}
