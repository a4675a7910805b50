/*
 * Serializable record linking an id to an item id.
 */
using System;

[Serializable]
public class SzAnimalItems
{
    public int id;
    public int itemid;
}
