/*
 * Record of a video id, URL, purchase-required flag and name.
 */
using UnityEngine;

public class VedioInfo {
	public int id;
	public string url;
	public bool isNeedbuy;
	public string name;
}
