/*
 * Loads the glow animation on Start, attaches one glow movie to its root and starts it at the
 * startGlow label; playAction restarts every attached movie there.
 */
using UnityEngine;
using System.Collections.Generic;

public class CircleAnimation : LWFObject
{
	private string linkage_name = string.Empty;
	private string fileName = "glow";
	
	private List<LWF.Movie> attached_movies = new List<LWF.Movie>();
	// Use this for initialization
	void Start () 
	{
		linkage_name = "glow";
		// For fileName glow this yields prefix Animations/glow.swf/ and resource
		// Animations/glow.swf/glow.
		string prefix = string.Format("Animations/{0}.swf/", fileName);
		string resourceFile = prefix + fileName;
		Load(resourceFile, prefix, string.Empty, 0.0f, 1.0f, 0, null, true, null, null, null, null, null, null);
		attachMovie();
		playAction();
	}
	
	private void attachMovie()
	{
		// Without a loaded lwf nothing is attached, so playAction then loops over an empty list
		// and does nothing.
		if(lwf == null)
			return;
		LWF.Movie movie = lwf.rootMovie;
		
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
			_movie.GotoLabel("startGlow");
			_movie.Play();
		}
	}
}
