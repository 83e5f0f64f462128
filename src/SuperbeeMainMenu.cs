/*
 * Plays an LWF animation: Start loads beeMainMenu from Animations, attaches the bonus_3 movie to
 * the root and jumps it to its action label. play(delay) repeats that later.
 */
using UnityEngine;
using System.Collections.Generic;

using LWF;

public class SuperbeeMainMenu : LWFObject
{
    private string linkage_name = string.Empty;

    private string fileName = "beeMainMenu";

    private List<Movie> attached_movies = new List<Movie>();

    void Start()
    {
        linkage_name = "bonus_3";
        string root_path = string.Format("Animations/{0}.swf/", fileName);
        string file = root_path + fileName;
        Load(file, root_path);

        attachMovie();

        playAction();
    }

    private void attachMovie()
    {
        if (lwf != null)
        {
            // The instance name appends the current count, e.g. bonus_30 for the first, keeping
            // attached names distinct.
            Movie movie = lwf.rootMovie.AttachMovie(linkage_name, linkage_name + attached_movies.Count.ToString());
            if (movie != null)
                attached_movies.Add(movie);
        }
    }

    public void play(float delay)
    {
        // Invoke looks the method up by its string name, so renaming playAction breaks this call.
        Invoke("playAction", delay);
    }

    public void playAction()
    {
       foreach(Movie movie in attached_movies)
        {
            movie.GotoLabel("action");
            movie.Play();
        }
    }

    private void deleteSelf()
    {
        Destroy(gameObject);
    }
}
