/*
 * Plays a one-shot hummer animation. Start loads the asset, attaches one copy of the clip and
 * plays it from startHummer. It destroys the object after 1.5 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using LWF;

public class SuperBeeAnim : LWFObject
{
	string linkage_name = string.Empty;
	/// <summary>
	/// The file name is set by its initializer rather than in Start, so it is already in place when
	/// Start builds the asset path.
	/// </summary>
	string fileName = "hummer";
	
	private List<Movie> attached_movies = new List<Movie>();
	
	void Start ()
	{
		linkage_name = "hummer";

		string prefix = string.Format("Animations/{0}.swf/", fileName);
		string resourceFile = prefix + fileName;

		Load(resourceFile, prefix, string.Empty);
		
		attachMovie();
		playAction ();
	}
	
	private void attachMovie ()
	{
		if (lwf != null) {
			Movie movie = lwf.rootMovie.AttachMovie (linkage_name, linkage_name + attached_movies.Count.ToString ());
			if (movie != null) {
				attached_movies.Add (movie);		
			}
		}
	}
	
	public void playAction ()
	{
	 	foreach (Movie movie in attached_movies) {
			movie.GotoLabel ("startHummer");
			movie.Play ();
		}
		
		Invoke ("deleteSelf", 1.5f);
		
	}
	
	private void deleteSelf()
	{
		Destroy(gameObject);
	}
}
