// The example host's Choose, Levels and Test scenes: the objects that Choose, Levels, the level
// tile and the test scene's scripts look up.
using UnityEngine;

/// <summary>
/// Registers builders for the Choose, Levels and Test scenes with EngineHost by name, and each
/// builder creates its scene's objects when that scene loads. Every scene gets a camera carrying
/// its own script, plus the shared sounds and music from Art.Camera. Choose lays out five world
/// buttons tagged "level" and four car buttons tagged "Car". Levels hands its script a lock sprite
/// and a level tile. Test sets up a camera that follows, a car and two hand-built buttons.
/// </summary>
public static class ChooseScenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("Choose", Choose);
        EngineHost.RegisterScene("Levels", Levels);
        EngineHost.RegisterScene("Test", Test);
    }

    static void Choose()
    {
        Art.Camera<Choose>();
        string[] worlds = { "Retro", "Nature", "City", "Desert", "Jungle" };
        // Buttons are spaced 2.5 units apart, so i = 0..4 places them at x = -5, -2.5, 0, 2.5 and
        // 5.
        for (int i = 0; i < worlds.Length; i++) Art.Button(worlds[i], null, -5 + 2.5f * i, 0, 200, 200, "level");
        string[] cars = { "RetroCar", "NatureCar", "CityCar", "TruckCar" };
        // Cars sit at x = -4.5, -1.5, 1.5 and 4.5, and each gets an "image" child 0.1 in front of
        // it whose renderer starts disabled.
        for (int i = 0; i < cars.Length; i++)
            Art.Sprite(Art.Obj("image", Art.Button(cars[i], null, -4.5f + 3 * i, 0, 250, 200, "Car").transform, 0, 0, -0.1f), "image", 200, 100).enabled = false;
        Art.Button("BackBtn", null, -5.6f, 2.9f);
    }

    static void Levels()
    {
        Levels levels = Art.Camera<Levels>();
        levels.lockLvl = Art.Blank("lockLvl", 200, 200);
        Art.Button("BackBtn", null, -5.6f, 2.9f);
        Art.Button("Left", null, 4.2f, 2.9f);
        Art.Button("Right", null, 5.6f, 2.9f);
        // The tile is built in the scene and stored in levels.tile, not placed under Art.Prefabs.
        GameObject tile = levels.tile = Art.Obj("tile");
        Art.Sprite(tile, "tile", 200, 200);
        tile.AddComponent<CircleCollider2D>();
        tile.AddComponent<MLevelButton>();
        GameObject label = Art.Obj("Label", tile.transform, 0, 0.2f, -0.1f);
        label.AddComponent<TextMesh>();
        label.AddComponent<MeshRenderer>();
        label.AddComponent<LabelUpUi>();
        // Stars land at x = -0.45, 0 and 0.45 and start hidden. MLevelButton.SetStars looks up
        // children "star1", "star2" and so on until one is missing, so the names must run from 1
        // with no gaps.
        for (int i = 1; i <= 3; i++) Art.Sprite(Art.Obj("star" + i, tile.transform, -0.9f + 0.45f * i, -0.5f, -0.1f), "star", 40, 40).enabled = false;
    }

    static void Test()
    {
        Art.Camera<Test>().gameObject.AddComponent<SmoothFollow2D>();
        Art.Sprite(Art.Obj("car", null, -6, -3, 0, "car"), "car", 200, 100);
        // Restart and PlayBtn are built by hand rather than with Art.Button, so they carry resTArt
        // and PlayBtn instead of an MButton. z = -1 puts them in front.
        GameObject restart = Art.Obj("restart", null, -4, 2.5f, -1);
        Art.Sprite(restart, "restart", 120, 120);
        restart.AddComponent<BoxCollider2D>();
        restart.AddComponent<resTArt>();
        GameObject play = Art.Obj("PlayBtn", null, 4, 2.5f, -1);
        Art.Sprite(play, "PlayBtn", 200, 120);
        play.AddComponent<BoxCollider2D>();
        play.AddComponent<PlayBtn>();
    }
}
