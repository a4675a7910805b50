/*
 * Record linking an ItemSettlement object to an item id, a package id and text.
 */
using UnityEngine;
public class MainItemSettlement
{
	public ItemSettlement itemSettlement;
	public int id; //道具id
	public int packageid; //合成描述id
	public string text; //合成描述内容
}
