/*
 * Plays the mill LWF animation. Start loads the data, attachMovie attaches one movie by its
 * linkage name, and playAction starts it at the action label.
 */
using System.Collections.Generic;
using LWF;
using UnityEngine;

public class MIllAnim : LWFObject {
    string linkage_name= string.Empty;
    string fileName= string.Empty;

    List<LWF.Movie> attached_movies = new List<LWF.Movie>();

    void Start ()
    {
       setAnimation();
    }

    void setAnimation ()
    {
        linkage_name = "mill";
        fileName = "mill";

        // With fileName mill, this gives the prefix Animations/mill.swf/ and the resource path
        // Animations/mill.swf/mill.
        var prefix = string.Format("Animations/{0}.swf/", fileName);
        var resourceFile = prefix + fileName;
        Load(resourceFile, prefix, string.Empty, 0, 1, 0, null, true, null, null, null, null, null, null);

        attachMovie();
    }

    void attachMovie()
    {
        if (lwf != null)
        {
            // The instance name appends the list count, so the first attached movie is named
            // mill0.
            var movie = lwf.rootMovie.AttachMovie(linkage_name, linkage_name + attached_movies.Count.ToString());

            if (movie != null)
            {
                attached_movies.Add(movie);
            }
        }

        // playAction runs even when nothing was attached, and then its loop simply has no movies
        // to play.
        playAction();
    }

    void playAction()
    {
        foreach (Movie movie in attached_movies)
        {
            movie.GotoLabel("action");
            movie.Play();
        }
    }
    
    void destroySelf()
    {
        Destroy(gameObject);
    }
}
