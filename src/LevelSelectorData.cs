/*
 * Plain holder for a level selector's type, map position and level number.
 */
using UnityEngine;

public class LevelSelectorData {

	public int type { get; set; }
	public float xPos { get; set; }
	public float yPos { get; set; }
	public int levelNumber { get; set; }

	public LevelSelectorData(){}
}
