/*
 * Loads the hero-mode light animation on Start and attaches one copy of its heromode_1 clip to the
 * root movie. No label jump or timed removal follows.
 */
using System.Collections.Generic;
using UnityEngine;
using LWF;

public class HeromodeAnim : LWFObject
{
	string linkage_name = string.Empty;
	string fileName = string.Empty;
	
	private List<Movie> attached_movies = new List<Movie>();
	
	void Start ()
	{
		linkage_name = "heromode_1";
		fileName = "heromodeLight";

		string prefix = string.Format("Animations/{0}.swf/", fileName);
		string resourceFile = prefix + fileName;

		Load(resourceFile, prefix, string.Empty);
		
		attachMovie();
	}
	
	
	private void attachMovie ()
	{

		// When lwf is null, nothing is attached and the list stays empty.
		if (lwf != null) {
			Movie movie = lwf.rootMovie.AttachMovie (linkage_name, linkage_name + attached_movies.Count.ToString ());
			if (movie != null) {
				attached_movies.Add (movie);		
			}
		}
	}
}
