/*
 * Loads the kingStage animation when the object starts and attaches one copy of its clip. A tenth
 * of a second later it jumps every attached copy to the startCrown label and plays it. The object
 * stays in the scene afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using LWF;

public class KingStage : LWFObject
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
		linkage_name = "kingStage";
		fileName = "kingStage";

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
		// Invoke finds the method by name, so renaming playCrown silently stops the crown from
		// playing.
		Invoke("playCrown", 0.1f);
	}
	
	private void playCrown ()
	{
	 	foreach (Movie movie in attached_movies) {
			movie.GotoLabel ("startCrown");
			movie.Play ();
		}
	}
}
