/*
 * Record of a purchase flag with the current and old prices stored as strings.
 */
using UnityEngine;

public class UserOrder {

	public bool isBuy;
	public string cur_Price;
	public string old_Price;
}
