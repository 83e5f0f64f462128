/*
 * Serializable holder for one level's index, score and star count.
 */
using UnityEngine;

[System.Serializable]
public class LevelProgressData {

	public int levelIndex{
		get;set;
	}
	
	public int score{
		get;set;
	}
	
	public int stars{
		get;set;	
	}
	
}
