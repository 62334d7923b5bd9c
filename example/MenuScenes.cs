// The example host's Menu and Settings scenes: the objects that Menu and Settings look up.
using UnityEngine;

/// <summary>
/// Registers builders for the Menu and Settings scenes. Each builds a camera carrying its scene
/// script, then the buttons that script looks up. Settings also gets its toggle sprites, a title
/// label and two sliders.
/// </summary>
public static class MenuScenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("Menu", Menu);
        EngineHost.RegisterScene("Settings", Settings);
    }

    static void Menu()
    {
        Art.Camera<Menu>();
        Art.Button("PlayBtn", null, 0, 0, 400, 200).gameObject.AddComponent<AnimatePlayBtn>();
        Art.Button("SettingsBtn", null, 5, -2.5f);
    }

    static void Settings()
    {
        Settings settings = Art.Camera<Settings>();
        // Four blank sprites in order: sound off, sound on, music off, music on.
        settings.btns = new[] { Art.Blank("sound_off", 120, 120), Art.Blank("sound_on", 120, 120), Art.Blank("music_off", 120, 120), Art.Blank("music_on", 120, 120) };
        settings.Title = Art.Obj("Title", null, 0, 2.5f);
        settings.Title.AddComponent<TextMesh>();
        settings.Title.AddComponent<MeshRenderer>();
        settings.Title.AddComponent<MLabel>();
        Art.Button("SoundBtn", null, -2, 1);
        Art.Button("MusicBtn", null, -2, -0.5f);
        Art.Button("BackBtn", null, -5, 2.8f);
        // The sliders sit at x 1, on the same rows as SoundBtn at y 1 and MusicBtn at y -0.5.
        Slider("SoundSlider", 1);
        Slider("MusicSlider", -0.5f);
    }

    static void Slider(string name, float y)
    {
        GameObject g = Art.Obj(name, null, 1, y, -1);
        Art.Sprite(g, "slider", 200, 20);
        g.AddComponent<BoxCollider2D>();
        MSlider slider = g.AddComponent<MSlider>();
        // The fill is a child the same size as the slider, 0.1 in front of it, and is stored in
        // slider.fill.
        slider.fill = Art.Sprite(Art.Obj("fill", g.transform, 0, 0, -0.1f), "fill", 200, 20);
    }
}
