using System.Collections.Generic;
using UnityEngine;


public class ElementAnimation : LWFObject {

	private string linkage_name = string.Empty;
	private string fileName = string.Empty;

	/// <summary>
	/// Movies from attachMovie; every play method acts on all of them.
	/// </summary>
	List<LWF.Movie> attached_movies = new List<LWF.Movie>();

	void Start() {
	}

	/// <summary>
	/// Linkage is "type_" + type except 501 (cover_3) and 601 (cover_2). Type 4 loads
	/// "Animations/bee.swf/bee" with prefix "Animations/bee.swf/". Types outside the switch keep
	/// the previous fileName.
	/// </summary>
	public void setAnimation(int type) {
		linkage_name = "type_" + type;
		if (type == 501) {
			linkage_name = "cover_3";
		}
		if (type == 601) {
			linkage_name = "cover_2";
		}
		switch (type) {
			case 1:
				fileName = "strawberry";
				break;
			case 2:
				fileName = "carrot";
				break;
			case 3:
				fileName = "water";
				break;
			case 4:
				fileName = "bee";
				break;
			case 5:
				fileName = "lotus";
				break;
			case 6:
				fileName = "apple";
				break;
			case 100:
				fileName = "nut";
				break;
			case 501:
				fileName = "stone";
				break;

			case 601:
				fileName = "beehive";
				break;
		}
		string prefix = string.Format("Animations/{0}.swf/", fileName);
		string resourceFile = prefix + fileName;

		Load( resourceFile, prefix, string.Empty, 0, 1.0f, 0, null, true, null, null, null, null, null, null);

		attachMovie();
	}

	// For dynamic resource loading
	private void attachMovie() {
		if (null != lwf) {
			LWF.Movie movie = lwf.rootMovie.AttachMovie(linkage_name, linkage_name + attached_movies.Count, -1, false, null, null, null, null, null, null);
			if (null != movie) {
				attached_movies.Add(movie);
			}
		}
	}

	/// <summary>
	/// Dirty pieces use the "d" labels and clean ones the "c" labels; the fall, landing and hint
	/// methods follow the same rule.
	/// </summary>
	public void playAction(bool dirty) {
		string state = "cAction";
		if (dirty) {
			state = "dAction";
		}
		foreach (var movie in attached_movies) {
			movie.GotoLabel(state);
			movie.Play();
		}
	}

	public void playFall(bool dirty) {
		string state = "cFall";
		if (dirty) {
			state = "dFall";
		}
		foreach (var movie in attached_movies) {
			movie.GotoLabel(state);
			movie.Play();
		}
	}
	public void playLanding(bool dirty) {
		string state = "cLanding";
		if (dirty) {
			state = "dLanding";
		}
		foreach (var movie in attached_movies) {
			movie.GotoLabel(state);
			movie.Play();
		}
	}

	public void playHint(bool dirty) {
		string state = "cHint";
		if (dirty) {
			state = "dHint";
		}
		foreach (var movie in attached_movies) {
			movie.GotoLabel(state);
			movie.Play();
		}
	}

	public void playstate1() {
		foreach (var movie in attached_movies) {
			movie.GotoLabel("state_1");
			movie.Play();
		}
	}
	public void playstate2() {
		foreach (var movie in attached_movies) {
			movie.GotoLabel("state_2");
			movie.Play();
		}
	}
	public void playstate3() {
		foreach (var movie in attached_movies) {
			movie.GotoLabel("state_3");
			movie.Play();
		}
	}
	public void playstate4() {
		foreach (var movie in attached_movies) {
			movie.GotoLabel("state_4");
			movie.Play();
		}
	}
	public void playStaticFull() {
		foreach (var movie in attached_movies) {
			movie.GotoLabel("staticFull");
			movie.Play();
		}
	}
	public void playStaticCracked() {
		foreach (var movie in attached_movies) {
			movie.GotoLabel("staticCracked");
			movie.Play();
		}
	}

	public void playNutHulled() {
		foreach (var movie in attached_movies) {
			movie.GotoLabel("transformHulled");
			movie.Play();
		}
	}

	/// <summary>
	/// Full picks hintFull, otherwise hintCracked.
	/// </summary>
	public void playNutHint(bool full) {
		string state = "hintFull";
		if (!full) {
			state = "hintCracked";
		}
		foreach (var movie in attached_movies) {
			movie.GotoLabel(state);
			movie.Play();
		}
	}

	public void playDirtyStatic() {
		foreach (var movie in attached_movies) {
			movie.GotoLabel("dStatic");
			movie.Play();
		}
	}

	public void playTransformDirty() {
		foreach (var movie in attached_movies) {
			movie.GotoLabel("transformDirty");
			movie.Play();
		}
	}

	public void playTransformClean() {
		foreach (var movie in attached_movies) {
			movie.GotoLabel("transformClean");
			movie.Play();
		}
	}

}
