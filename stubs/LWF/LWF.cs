/*
 * Stand-in for the LWF vector animation player: LWFObject loads the animation's data as a .bytes
 * resource (an empty placeholder) and keeps a movie tree whose movies go to labels and play.
 * Nothing is drawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LWF
{
    public class Data
    {
        public readonly byte[] bytes;
        public Data(byte[] bytes) { this.bytes = bytes; }
    }

    public class Movie
    {
        public readonly string name;
        public readonly List<Movie> attached = new List<Movie>();
        public string currentLabel { get; private set; }
        public bool playing { get; private set; }

        public Movie(string name) { this.name = name; }

        public Movie AttachMovie(string linkageName, string attachName, int attachDepth = -1, bool reorder = false,
            Action<Movie> load = null, Action<Movie> postLoad = null, Action<Movie> unload = null,
            Action<Movie> enterFrame = null, Action<Movie> update = null, Action<Movie> render = null)
        {
            var movie = new Movie(attachName);
            attached.Add(movie);
            load?.Invoke(movie);
            postLoad?.Invoke(movie);
            return movie;
        }

        public void GotoLabel(string label) => currentLabel = label;
        public void Play() => playing = true;
    }

    public class LWF
    {
        public readonly Data data;
        public readonly Movie rootMovie = new Movie("_root");
        public LWF(Data data) { this.data = data; }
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
        var data = new LWF.Data(asset.bytes);
        if (dataCallback != null && !dataCallback(data)) return;
        lwf = new LWF.LWF(data);
        lwfLoadCallback?.Invoke(this);
    }
}
