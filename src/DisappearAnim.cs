/*
 * Loads the disappear animation on Start and attaches one disappear movie without playing it.
 * Callers then pick a sequence through the public play methods, each of which jumps every attached
 * movie to its own label, such as startDisappear or startTransform, and plays from there. Calling
 * one before Start has run finds an empty list and has no effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisappearAnim : LWFObject
{
	private string linkage_name = string.Empty;
	private string fileName = string.Empty;
	
	private List<LWF.Movie> attached_movies = new List<LWF.Movie>();
	// Use this for initialization
	void Start () 
	{
		setAnimation();
	}
	
	private void setAnimation()
	{
		linkage_name = "disappear";
		fileName = "disappear";
		string prefix = string.Format("Animations/{0}.swf/", fileName);
		// The prefix Animations/disappear.swf/ is passed separately from the full resource path
		// Animations/disappear.swf/disappear.
		string resourceFile = prefix + fileName;
		Load(resourceFile, prefix, string.Empty, 0.0f, 1.0f, 0, null, true, null, null, null, null, null, null);
		attachMovie();
	}
	
	private void attachMovie()
	{
		if(lwf == null)
			return;
		LWF.Movie movie = lwf.rootMovie;
		
		// The name suffix is the list count, so the first attached movie is named disappear0.
		LWF.Movie _movie = movie.AttachMovie(linkage_name, linkage_name + attached_movies.Count.ToString());
		if(_movie != null)
		{
			attached_movies.Add(_movie);
		}
	}
	
	private void playAction()
	{
		foreach(LWF.Movie _movie in attached_movies)
		{
			_movie.GotoLabel("action");
			_movie.Play();
		}
	}

    public void playMultiplier()
    {
        foreach(LWF.Movie _movie in attached_movies)
        {
            _movie.GotoLabel("startMultiplier");
            _movie.Play();
        }
    }

    public void playBlank()
    {
        foreach(LWF.Movie _movie in attached_movies)
        {
            _movie.GotoLabel("blank");
            _movie.Play();
        }
    }

	public void playDisappear()
	{
		foreach(LWF.Movie _movie in attached_movies)
		{
			_movie.GotoLabel("startDisappear");
			_movie.Play();
		}
	}

    public void playShortDisappear()
    {
        foreach(LWF.Movie _movie in attached_movies)
        {
            _movie.GotoLabel("startShortDisappear");
            _movie.Play();
        }
    }

    public void playTransform()
	{
        foreach(LWF.Movie _movie in attached_movies)
		{
			_movie.GotoLabel("startTransform");
			_movie.Play();
		}
	}
	
	private void destroySelf()
	{
		// Destroys the whole GameObject, not just this component.
		GameObject.Destroy(this.gameObject);
	}
}
