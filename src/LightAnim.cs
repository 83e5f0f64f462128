/*
 * Loads the light animation and attaches one copy of its clip on Start, then waits for callers to
 * choose an effect. The choices are horizontal light, vertical light or crown. Each is a jump to a
 * named label followed by Play on every attached copy.
 */
using System.Collections.Generic;
using UnityEngine;
using LWF;

public class LightAnim : LWFObject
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
		linkage_name = "light";
		fileName = "light";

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
	}
	
	public void playLight ()
	{
	 	foreach (Movie movie in attached_movies) {
			movie.GotoLabel ("startLight");
			movie.Play ();
		}
	}
	
	public void playLightVertical ()
	{
	 	foreach (Movie movie in attached_movies) {
			movie.GotoLabel ("startVerticalLight");
			movie.Play ();
		}
	}
	
	public void playCrown ()
	{
	 	foreach (Movie movie in attached_movies) {
			movie.GotoLabel ("startCrown");
			movie.Play ();
		}
	}
	
	/// <summary>
	/// Destroys the whole game object that carries the animation, not only this component.
	/// </summary>
	private void destroySelf ()
	{
		Destroy (gameObject);
	}
}
