/*
 * Serializable NPC record of id, name, a line-task flag and a reward value.
 */
using System;

[Serializable]
public class SzNPC
{
    public int id;
    public string name;
    public bool isLineTask;
    public int reward;
}
