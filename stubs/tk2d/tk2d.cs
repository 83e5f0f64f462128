/*
 * Stand-in for 2D Toolkit: sprites that keep their sprite name and size, text meshes, UI items
 * that the player clicks, text input, toggle button, the 2D camera, collections and the static batcher.
 * Nothing is drawn.
 */
using System;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public string spriteName;
    // In world units before scaling; a BoxCollider left without a size takes it.
    public Vector2 size;
    public tk2dSpriteCollectionData collection;

    public void SetSprite(string name) => spriteName = name;
    public void SetSprite(tk2dSpriteCollectionData newCollection, string name)
    {
        collection = newCollection;
        spriteName = name;
    }
    public Bounds GetBounds() => new Bounds(Vector3.zero, size);
    public Bounds GetUntrimmedBounds() => GetBounds();
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSpriteCollectionData : MonoBehaviour { }

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnClick;
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = "";

    // A press and release on the item, as the player's tap and click make it; a handler's exception is logged.
    public void Click()
    {
        try { OnClick?.Invoke(); }
        catch (Exception e) { Debug.LogError(e.ToString()); }
        if (sendMessageTarget != null && SendMessageOnClickMethodName != "") sendMessageTarget.SendMessage(SendMessageOnClickMethodName);
    }
}

public class tk2dUITextInput : MonoBehaviour
{
    public string Text = "";
}

public class tk2dUIToggleButton : MonoBehaviour
{
    public bool IsOn;

    void OnEnable() => GetComponent<tk2dUIItem>().OnClick += Toggle;
    void OnDisable() => GetComponent<tk2dUIItem>().OnClick -= Toggle;
    void Toggle() => IsOn = !IsOn;
}

public class tk2dCamera : MonoBehaviour
{
    public static tk2dCamera Instance => FindObjectOfType<tk2dCamera>();

    public Rect ScreenExtents
    {
        get
        {
            float h = GetComponent<Camera>().orthographicSize * 2, w = h * Screen.width / Screen.height;
            return new Rect(-w / 2, -h / 2, w, h);
        }
    }
}

public class tk2dBatchedSprite { }

public class tk2dStaticSpriteBatcher : MonoBehaviour
{
    public tk2dBatchedSprite[] batchedSprites;
}
