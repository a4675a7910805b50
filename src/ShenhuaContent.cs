/*
 * Record of an id, a shenhuaid, a content type code and a content string.
 */
using UnityEngine;

public class ShenhuaContent {
	public int id;
	public int shenhuaid;
	public int contenttype;
	public string content;
}
