/*
 * Serializable per-user trade record with a trade number, a done flag and a goodis string.
 */
using UnityEngine;
using System;

[Serializable]
public class TempTrade  {

	public int id;
	public long userid;
	public string tradenum;
	public bool isdone;
	public string goodis;
}
