/*
 * Loads the animBooster animation on Start, attaches one bonus_icon movie to its root and plays it
 * from the action label; playAction can replay it later.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoosterCircleAnimation : LWFObject
{
	private string linkage_name = string.Empty;
	private string fileName = "animBooster";
	
	private List<LWF.Movie> attached_movies = new List<LWF.Movie>();
	// Use this for initialization
	void Start () 
	{
		linkage_name = "bonus_icon";
		string prefix = string.Format("Animations/{0}.swf/", fileName);
		string resourceFile = prefix + fileName;
		// Load comes before attachMovie because attachMovie reads lwf and returns without
		// attaching when it is null.
		Load(resourceFile, prefix, string.Empty, 0.0f, 1.0f, 0, null, true, null, null, null, null, null, null);
		attachMovie();
		playAction();
	}
	
	private void attachMovie()
	{
		if(lwf == null)
			return;
		LWF.Movie movie = lwf.rootMovie;
		
		// The instance name adds the current count, so the first is bonus_icon0.
		LWF.Movie _movie = movie.AttachMovie(linkage_name, linkage_name + attached_movies.Count.ToString());
		if(_movie != null)
		{
			attached_movies.Add(_movie);
		}
	}
	
	public void playAction()
	{
		foreach(LWF.Movie _movie in attached_movies)
		{
			_movie.GotoLabel("action");
			_movie.Play();
		}
    }
}
