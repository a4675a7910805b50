/*
 * Plain record of two ids, an item type code, a name and shenhua_id, with no behavior.
 */
using UnityEngine;

public class ClothBackup {

	public int id;
	public int props_id;
	public int itemtype;
	public string name;
	public int shenhua_id;

}
