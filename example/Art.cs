// Helpers the example host builds its scenes and prefabs with: blank placeholder art and the
// objects that every scene shares.
using UnityEngine;

public static class Art
{
    static GameObject prefabs;

    // The inactive holder, kept across loads, under which prefabs wait to be instantiated.
    public static GameObject Prefabs
    {
        get
        {
            if (prefabs == null)
            {
                prefabs = new GameObject("prefabs");
                prefabs.SetActive(false);
                Object.DontDestroyOnLoad(prefabs);
            }
            return prefabs;
        }
    }

    // A blank sprite of a plausible size, pivot at its centre unless told.
    public static UnityEngine.Sprite Blank(string name, int width, int height, float pivotX = 0.5f)
    {
        return UnityEngine.Sprite.Create(new Texture2D(width, height) { name = name }, new Rect(0, 0, width, height), new Vector2(pivotX, 0.5f));
    }

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        if (tag != null) g.tag = tag;
        return g;
    }

    public static SpriteRenderer Sprite(GameObject g, string sprite, int width, int height)
    {
        SpriteRenderer r = g.AddComponent<SpriteRenderer>();
        r.sprite = Blank(sprite, width, height);
        return r;
    }

    // A button: a sprite, a box fitting it and an MButton, in front of the rest.
    public static MButton Button(string name, Transform parent, float x, float y, int width = 120, int height = 120, string tag = null)
    {
        GameObject g = Obj(name, parent, x, y, -1, tag);
        Sprite(g, name, width, height);
        g.AddComponent<BoxCollider2D>();
        return g.AddComponent<MButton>();
    }

    // The camera with the scene's script, the two click sounds and the music.
    public static T Camera<T>() where T : MonoBehaviour
    {
        GameObject cam = Obj("Main Camera", null, 0, 0, -10, "MainCamera");
        cam.AddComponent<Camera>();
        foreach (string sound in new[] { "DownSnd", "UpSnd" })
            Sound(sound);
        Obj("Music").AddComponent<AudioSource>().gameObject.AddComponent<MMusic>();
        return cam.AddComponent<T>();
    }

    public static MSound Sound(string name)
    {
        GameObject g = Obj(name);
        g.AddComponent<AudioSource>();
        return g.AddComponent<MSound>();
    }
}
