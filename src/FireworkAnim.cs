/*
 * Plays a firework vector animation on demand. Start loads the asset through the LWF base class.
 * Each later attachMovie call adds one more copy of the clip and replays every copy from its
 * action label.
 */
using System.Collections.Generic;
using UnityEngine;
using LWF;

public class FireworkAnim : LWFObject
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
		linkage_name = "firework";
		fileName = "firework";

		string prefix = string.Format("Animations/{0}.swf/", fileName);
		string resourceFile = prefix + fileName;
		
		Load(resourceFile, prefix, string.Empty);
	}
	
	public void attachMovie ()
	{
		if (lwf != null) {
			// The count suffix gives each copy a unique instance name, for example firework0 and
			// then firework1.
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
}
