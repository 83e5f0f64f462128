/*
 * Loads an LWF animation chosen by holder type and attaches one movie under its root. On request
 * it sends every attached movie to its "boom" label and plays it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LWF;

public class HolderAnimation : LWFObject {
	string linkage_name = string.Empty;
	string fileName = string.Empty;

	List<LWF.Movie> attached_movies = new List<LWF.Movie>();

	void Start () {

	}

	public void setAnimation (int type) {
		linkage_name = "cover_" + type.ToString();
		// Only type 1 sets a file name; for other types fileName keeps its previous value, which
		// starts empty.
		switch(type) {
		case 1:
			fileName = "ice";
			break;
		}
		string holderFolder = String.Format("Animations/{0}.swf/", fileName);
		string holderPath = holderFolder + fileName;
		Load (holderPath, holderFolder);
		attachMovie ();
	}

	void attachMovie() {
		if (lwf == null)
			return;
		Movie mc = lwf.rootMovie.AttachMovie(linkage_name, linkage_name + attached_movies.Count.ToString());
		if (mc != null) {
			attached_movies.Add(mc);
		}
	}

	public void playAction () {
		foreach (Movie m in attached_movies) {
			m.GotoLabel("boom");
			m.Play();
		}
	}
}
