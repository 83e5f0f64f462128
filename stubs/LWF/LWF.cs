/*
 * Stand-in for the LWF vector animation player: LWFObject checks that the animation's .bytes
 * resource (an empty placeholder) is there and keeps a movie tree whose movies go to labels.
 * Nothing is drawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LWF
{
    public class Data { }

    public class Movie
    {
        public readonly List<Movie> attached = new List<Movie>();
        public string currentLabel { get; private set; }

        // Every caller passes null callbacks, so none is kept.
        public Movie AttachMovie(string linkageName, string attachName, int attachDepth = -1, bool reorder = false,
            Action<Movie> load = null, Action<Movie> postLoad = null, Action<Movie> unload = null,
            Action<Movie> enterFrame = null, Action<Movie> update = null, Action<Movie> render = null)
        {
            var movie = new Movie();
            attached.Add(movie);
            return movie;
        }

        public void GotoLabel(string label) => currentLabel = label;
        public void Play() { }
    }

    public class LWF
    {
        public readonly Movie rootMovie = new Movie();
    }
}

public class LWFObject : MonoBehaviour
{
    public LWF.LWF lwf;

    public void Load(string path, string texturePrefix = "", string fontPrefix = "", float zOffset = 0, float zRate = 1,
        int renderQueueOffset = 0, Camera renderCamera = null, bool autoUpdate = true,
        Func<LWF.Data, bool> dataCallback = null, Action<LWFObject> lwfLoadCallback = null,
        Action<LWFObject> lwfDestroyCallback = null, Func<string, byte[]> getBytesCallback = null,
        Func<string, Texture2D> getTextureCallback = null, Action<Texture2D> releaseTextureCallback = null)
    {
        TextAsset asset = Resources.Load(path) as TextAsset;
        if (asset == null)
        {
            Debug.LogError("LWF: no animation data at " + path);
            return;
        }
        lwf = new LWF.LWF();
    }
}
