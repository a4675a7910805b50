/*
 * Serializable per-user progress record of flags, a box count, a pace and a BGM value.
 */
using System;

[Serializable]
public class SzGameProgress
{
    public int userid;
    public bool isneedreview;
    public bool ishunduncome;
    public int nowunknownboxcount;
    public int plotpace;
    public int currentBGM;
}
