/*
 * Plays a one-shot shovel animation. Start loads the shovel asset, attaches one copy of its
 * bonus_1 clip and plays it from the action label. It destroys the whole object one second later.
 */
using System.Collections.Generic;
using UnityEngine;
using LWF;

public class ShovelAnim : LWFObject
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
		// The clip name differs from the file name, so each must match the exported asset on its
		// own.
		linkage_name = "bonus_1";
		fileName = "shovel";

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
			movie.GotoLabel ("action");
			movie.Play ();
		}
		Invoke ("destroySelf", 1f);
	}
	
	private void destroySelf ()
	{
		Destroy (gameObject);
	}
}
