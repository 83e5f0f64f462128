/*
 * Plays a one-shot laser animation. Start loads the laser asset, attaches one copy of its clip and
 * plays it from startLaser. Removal of the object is scheduled after that.
 */
using System.Collections.Generic;
using UnityEngine;
using LWF;

public class RollerAnim : LWFObject
{
	string linkage_name = string.Empty;
	string fileName = string.Empty;
	
	private List<Movie> attached_movies = new List<Movie>();
	
	void Start ()
	{
		setAnimation();
	}
	
	private void setAnimation ()
	{
		linkage_name = "laser";
		fileName = "laser";

		string prefix = string.Format("Animations/{0}.swf/", fileName);
		string resourceFile = prefix + fileName;

		Load(resourceFile, prefix, string.Empty);
		
		attachMovie();
	}
	
	
	private void attachMovie ()
	{
		if (lwf != null) {
			Movie movie = lwf.rootMovie.AttachMovie (linkage_name, linkage_name + attached_movies.Count.ToString ());
			if (movie != null) {
				attached_movies.Add (movie);		
			}
		}
		playAction ();
	}
	
	private void playAction ()
	{
	 	foreach (Movie movie in attached_movies) {
			movie.GotoLabel ("startLaser");
			movie.Play ();
		}
		// The laser stays on screen for 1.5 seconds before the object is destroyed, so any longer
		// clip would be cut off.
		Invoke("destroySelf", 1.5f);
	}
	
	private void destroySelf ()
	{
		Destroy (gameObject);
	}
}
