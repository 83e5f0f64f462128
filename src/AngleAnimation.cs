/*
 * Plays a one-shot LWF effect beside a board element. Start loads the "angle" animation and
 * attaches its "effect_3" movie. setData stores the element and schedules playback, and play only
 * reschedules. playAction plays a sound, turns the effect 90 degrees, places it by the element and
 * starts each attached movie from its "action" label.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LWF;

public class AngleAnimation : LWFObject {
	
	Element _el;
	
	string linkage_name = string.Empty;
	string fileName="angle";
	
	List<Movie> attached_movies = new List<Movie>();
	private void Start ()
	{
		linkage_name="effect_3";
		
		string scriptPath = string.Format("Animations/{0}.swf/", fileName);
		string scriptName = scriptPath + fileName;
		
		Load(scriptName, scriptPath, string.Empty);
		
		attachMovie();
	}
	
	/// <summary>
	/// The element must be set here before playAction runs. The 2.5 s destroy timer starts at this
	/// call, not after the delay, so playback needs a delay below 2.5 s.
	/// </summary>
	public void setData(Element el,float delay)
	{
		_el=el;
		Invoke("playAction",delay);
		Invoke("deleteSelf",2.5f);
	}
	
	private void attachMovie ()
	{
		if (lwf != null) {
			Movie m = lwf.rootMovie.AttachMovie(linkage_name, linkage_name + attached_movies.Count, -1, false);
			if (m != null) {
				attached_movies.Add(m);
			}
		}
	}
	
	public void play(float delay)
	{
		Invoke("playAction",delay);
		Invoke("deleteSelf",2.5f);
	}
	
	public void playAction()
	{
		AudioManager.instance.playMatch(0);
		transform.localRotation=Quaternion.Euler(new Vector3(0,0,90));
		
		// The effect sits 0.2 units right of the element in the same local space, with z fixed at
		// -10.
		Vector3 v=new Vector3(_el.transform.localPosition.x+0.2f,_el.transform.localPosition.y,-10);
		transform.localPosition=v;
		
		foreach (Movie m in attached_movies) {
			m.GotoLabel("action");
			m.Play();
		}
	}
	
	private void deleteSelf()
	{
		Destroy(gameObject);
	}
}
