/*
 * Record of an id, a power value, a user id and a timestamp.
 */
using UnityEngine;
using System;
public class DragonState
{
	public int id;
	//体力
	public int power;
	//用户ID
	public int user_id;
	public DateTime lastDatetime;
}
