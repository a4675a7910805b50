using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A group of Taltanor random actions; isEvent marks event-triggered groups.
/// </summary>
public class TaltanorRandom {

	public int id;
	public string name;
	public bool isEvent;
	public List<TaltanorRandomExtends> listExtends;
}
