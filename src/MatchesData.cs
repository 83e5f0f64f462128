/*
 * Holds one match's elements, count and orientation; addElements replaces the stored list rather
 * than appending and logs its size.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatchesData{
	List<Element> elementsList = new List<Element>();

	public int count {
		get;
		set;
	}

	public bool horizontal {
		get;
		set;
	}

	void Start () {
	
	}

	public void addElements (List<Element> elList) {
		elementsList = elList;
		Debug.Log("Count == " + elementsList.Count.ToString());
	}

	public List<Element> getElements () {
		return elementsList;
	}
}
