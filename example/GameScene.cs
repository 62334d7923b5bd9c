// The example host's Game scene and the prefabs it loads: the 40 levels, the four cars, the pause
// and finish popups, the explosion, the help overlays and the desk and nail art.
using System.Linq;
using UnityEngine;

/// <summary>
/// Register runs once at startup. It builds every prefab under the inactive Art.Prefabs holder and
/// registers the levels, cars, help overlays and material and nail sprites with EngineHost under
/// their paths. It also makes the pause and finish popups and the explosion, and keeps them in
/// static fields. Build runs each time the Game scene loads: it passes those three to the Game
/// script and builds the camera, backgrounds, GUI buttons, linked desks, sounds and tutorial. Popup
/// names its children, and Part and Buttons look them up by those same names.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Set in Register and read by Build, so Register must run before the Game scene loads or Build
    /// dereferences null.
    /// </summary>
    static MPause pause;
    static MFinish finish;
    static GameObject explosion;

    public static void Register()
    {
        EngineHost.RegisterScene("Game", Build);
        // In each pair, index 0 is the trigger sprite and index 1 the plain one. Nail starts every
        // connector on nails[1]. A pivot x of 0 anchors the desk sprites at their left edge.
        Sprite[] desks = { Art.Blank("desk_trigger", 100, 20, 0), Art.Blank("desk", 100, 20, 0) };
        Sprite[] nails = { Art.Blank("nail_trigger", 40, 40), Art.Blank("nail", 40, 40) };
        Sprite flag = Art.Blank("flag", 40, 80);
        // Makes lvl1 to lvl40 under "component/lvl1" to "component/lvl40", all with one layout.
        // The flag and win area are at x 9 and the start area at x -6. The lose area is 30 wide at
        // y -3.5, and the two connectors are at x -2 and 1.4.
        for (int n = 1; n <= 40; n++)
        {
            GameObject lvl = Prefab("lvl" + n, "component/lvl" + n);
            lvl.tag = "level";
            // One flag sprite object is shared by all forty levels.
            Art.Obj("flag", lvl.transform, 9, 0.8f).AddComponent<SpriteRenderer>().sprite = flag;
            Area(lvl, "startArea", -6, 0, 2);
            Area(lvl, "winArea", 9, 0, 2);
            Area(lvl, "loseArea", 0, -3.5f, 30);
            Nail(lvl, "connector", -2, desks, nails);
            Nail(lvl, "connector1", 1.4f, desks, nails);
        }
        foreach (string car in new[] { "RetroCar", "Jipp", "Sedan", "Truck" }) Car(car);
        // help1 to help5 are registered at "help/help1" to "help/help5", with z -1.5 putting them
        // in front.
        for (int n = 1; n <= 5; n++) Art.Sprite(Prefab("help" + n, "help/help" + n, -1.5f), "help" + n, 800, 500);
        foreach (string s in new[] { "mat_1", "mat_2" }) EngineHost.RegisterAsset("img/" + s, Art.Blank(s, 100, 20, 0));
        foreach (string s in new[] { "jungle_nail", "desert_nail" }) EngineHost.RegisterAsset("img/" + s, Art.Blank(s, 40, 40));
        // Popup names the children "label", "menuBtn", "resumeBtn" and "replayBtn", which Part and
        // Buttons then find.
        pause = Popup<MPause>("pause");
        pause.label = Part<MLabel>(pause, "label");
        Buttons(pause, out pause.menuBtn, out pause.resumeBtn, out pause.replayBtn);
        finish = Popup<MFinish>("finish");
        finish.label = Part<MLabel>(finish, "label");
        Buttons(finish, out finish.menuBtn, out finish.resumeBtn, out finish.replayBtn);
        // Index 0 is the lose sprite and index 1 the win sprite, and both start hidden.
        finish.cars = new[] { Hidden(Art.Sprite(Art.Obj("lose", finish.transform, 0, 0.5f, -0.1f), "lose", 200, 100)),
                              Hidden(Art.Sprite(Art.Obj("win", finish.transform, 0, 0.5f, -0.1f), "win", 200, 100)) };
        for (int i = 1; i <= 3; i++)
        {
            // i - 2 puts the stars at x = -1, 0 and 1. Each star shows "star_off" and has a hidden
            // "on" child 0.01 in front.
            GameObject star = Art.Obj("star" + i, finish.transform, i - 2, 1.2f, -0.1f);
            Art.Sprite(star, "star_off", 60, 60);
            Hidden(Art.Sprite(Art.Obj("on", star.transform, 0, 0, -0.01f), "star_on", 60, 60));
        }
        // With a null path the explosion is not registered, so it reaches the scene only through
        // game.explosion in Build.
        explosion = Prefab("explosion", null);
        Art.Sprite(explosion, "explosion", 100, 100);
        explosion.AddComponent<Animator>();
        explosion.AddComponent<Explode>();
    }

    // A prefab root under the inactive holder, registered under its Resources path if it has one.
    static GameObject Prefab(string name, string path, float z = 0)
    {
        // The root is a child of the inactive holder, so it stays inactive in the hierarchy until
        // it is instantiated elsewhere.
        GameObject g = Art.Obj(name, Art.Prefabs.transform, 0, 0, z);
        if (path != null) EngineHost.RegisterAsset(path, g);
        return g;
    }

    static SpriteRenderer Hidden(SpriteRenderer r)
    {
        r.enabled = false;
        return r;
    }

    /// <summary>
    /// If the child is missing, Find returns null and the GetComponent call throws.
    /// </summary>
    static T Part<T>(Component popup, string name) { return popup.transform.Find(name).GetComponent<T>(); }

    static void Buttons(Component popup, out MButton menu, out MButton resume, out MButton replay)
    {
        (menu, resume, replay) = (Part<MButton>(popup, "menuBtn"), Part<MButton>(popup, "resumeBtn"), Part<MButton>(popup, "replayBtn"));
    }

    static void Area(GameObject lvl, string name, float x, float y, float width)
    {
        // Each area is a trigger 2 units tall, placed at z 0.5, which is behind the level's other
        // parts.
        BoxCollider2D c = Art.Obj(name, lvl.transform, x, y, 0.5f).AddComponent<BoxCollider2D>();
        c.size = new Vector2(width, 2);
        c.isTrigger = true;
    }

    static void Nail(GameObject lvl, string name, float x, Sprite[] desks, Sprite[] nails)
    {
        GameObject g = Art.Obj(name, lvl.transform, x, -1, -0.1f);
        g.AddComponent<SpriteRenderer>().sprite = nails[1];
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<CircleCollider2D>().isTrigger = true;
        CreateDesk c = g.AddComponent<CreateDesk>();
        c.deskSprite = desks;
        c.nailSprite = nails;
    }

    static void Car(string name)
    {
        GameObject root = Prefab(name, "component/" + name);
        GameObject car = Art.Obj("Car", root.transform, 0, 0, 0, "Car");
        Art.Sprite(car, name, 160, 60);
        car.AddComponent<Rigidbody2D>();
        car.AddComponent<BoxCollider2D>();
        car.AddComponent<WinCheck>();
        car.AddComponent<DetectOverturn>();
        if (name == "Sedan") car.AddComponent<Animator>();
        string[] wheels = { "wheel", "backwheel", "wheel (1)" };
        // Truck gets three wheels and the others get two. The names and x offsets come from the
        // arrays by index: 0.6, -0.6 and 0.
        for (int i = 0; i < (name == "Truck" ? 3 : 2); i++)
        {
            GameObject w = Art.Obj(wheels[i], root.transform, new[] { 0.6f, -0.6f, 0 }[i], -0.35f, 0, "Car");
            Art.Sprite(w, "wheel", 40, 40);
            w.AddComponent<CircleCollider2D>();
            HingeJoint2D joint = w.AddComponent<HingeJoint2D>();
            joint.connectedBody = car.GetComponent<Rigidbody2D>();
            // The body and the wheels are siblings, and the body sits at the root's origin. So the
            // wheel's local position is also its point in the body's space: the front wheel
            // anchors at (0.6, -0.35).
            joint.connectedAnchor = w.transform.localPosition;
        }
    }

    // A popup: a full-screen box in front of the game, its backdrop, a label and three buttons.
    static T Popup<T>(string name) where T : MScene
    {
        // With no path, the popup is not registered and is reachable only through the static
        // fields.
        GameObject p = Prefab(name, null);
        p.AddComponent<BoxCollider2D>();
        // The backdrop uses a sprite named after the popup and sits 0.1 behind it. The "back" name
        // must match the Find call below.
        Art.Sprite(Art.Obj("back", p.transform, 0, 0, 0.1f), name, 800, 500);
        GameObject label = Art.Obj("label", p.transform, 0, 2, -0.1f);
        label.AddComponent<TextMesh>();
        label.AddComponent<MeshRenderer>();
        label.AddComponent<MLabel>();
        Art.Button("menuBtn", p.transform, -2, -1.5f);
        Art.Button("replayBtn", p.transform, 0, -1.5f);
        Art.Button("resumeBtn", p.transform, 2, -1.5f);
        T popup = p.AddComponent<T>();
        popup.back = p.transform.Find("back").gameObject;
        return popup;
    }

    // A camera child in front of the level, tagged GUI.
    static GameObject Gui(string name, Transform parent, float x, float y, int size = 100, float z = 8)
    {
        // GUI parts are children of the given transform, usually the camera, so they move with it.
        // z 8 puts them in front of the level backdrop at 15.
        GameObject g = Art.Obj(name, parent, x, y, z, "GUI");
        Art.Sprite(g, name, size, size);
        g.AddComponent<BoxCollider2D>();
        return g;
    }

    static MButton Button(string name, Transform cam, float x, float y, int size = 100)
    {
        return Gui(name, cam, x, y, size).AddComponent<MButton>();
    }

    static ChooseDesk Desk(string name, Transform cam, float x)
    {
        GameObject g = Gui(name, cam, x, -2.9f);
        // The "kontur" outline is 110 pixels, slightly larger than its 100-pixel desk, and sits
        // 0.1 behind it with its own GUI tag and collider.
        Gui("kontur", g.transform, 0, 0, 110, 0.1f);
        return g.AddComponent<ChooseDesk>();
    }

    static GameObject Step(Tutorial tut, string name, float x, float y)
    {
        // A tutorial step starts with its sprite hidden and its collider off. It refers back to
        // its Tutorial through myTut.
        GameObject g = Art.Obj(name, tut.transform, x, y);
        Hidden(Art.Sprite(g, name, 100, 100));
        g.AddComponent<BoxCollider2D>().enabled = false;
        TutorialStepBtn b = g.AddComponent<TutorialStepBtn>();
        b.myTut = tut;
        b.btns = false;
        return g;
    }

    static void Build()
    {
        Game game = Art.Camera<Game>();
        Transform cam = game.transform;
        cam.gameObject.AddComponent<SaveLvl>();
        (game.pause, game.finish, game.explosion) = (pause.gameObject, finish.gameObject, explosion);
        // Builds five blank 1280x720 world backgrounds in the order retro, nature, city, desert,
        // jungle. levelback gets its own separate blank "retro" sprite.
        Sprite[] worlds = new[] { "retro", "nature", "city", "desert", "jungle" }.Select(w => Art.Blank(w, 1280, 720)).ToArray();
        (game.retro, game.nature, game.city, game.desert, game.jungle) = (worlds[0], worlds[1], worlds[2], worlds[3], worlds[4]);
        game.levelback = Art.Sprite(Art.Obj("levelback", cam, 0, 0, 15), "retro", 1280, 720);
        game.back = Art.Obj("back", cam, 0, 0, 8);
        // The scroll strip is not a camera child, so it stays put in the world. It has a 100x20
        // collider and k = 0.01.
        GameObject scroll = Art.Obj("scroll", null, 0, 0, -0.1f);
        scroll.AddComponent<BoxCollider2D>().size = new Vector2(100, 20);
        scroll.AddComponent<Scroll>().k = 0.01f;

        // A 200-pixel button scaled by 0.5.
        Button("PauseBtn", cam, -5.8f, 3, 200).transform.localScale = Vector3.one * 0.5f;
        // Untagged, so that the ride, which hides the GUI-tagged buttons, leaves Replay shown.
        MButton replay = Button("Replay", cam, -4.6f, 3, 200);
        replay.tag = "Untagged";
        replay.transform.localScale = Vector3.one * 0.5f;
        Hidden(replay.GetComponent<SpriteRenderer>());
        replay.GetComponent<Collider2D>().enabled = false;
        Button("start", cam, 5.6f, -2.9f).gameObject.AddComponent<CarMove>();
        DestroyParts destroy = Gui("destroy", cam, -5.6f, -2.9f).AddComponent<DestroyParts>();
        // states[0] is the button's own sprite and states[1] a separate "destroy_on" sprite.
        destroy.states = new[] { destroy.GetComponent<SpriteRenderer>().sprite, Art.Blank("destroy_on", 100, 100) };
        destroy.scroll = scroll.transform;
        // "DownSnd" exists because Art.Camera made it above, so the camera has to be built first.
        destroy.down = GameObject.Find("DownSnd").GetComponent<MSound>();
        ChooseDesk desk1 = Desk("desk1", cam, -4.4f), desk2 = Desk("desk2", cam, -3.2f);
        (desk1.anotherDesk, desk2.anotherDesk) = (desk2, desk1);
        Gui("reset", cam, -2, -2.9f).AddComponent<DestroyBridge>();
        // Built by hand with a CircleCollider2D and a HelpBtn rather than an MButton.
        GameObject help = Art.Obj("help", cam, 5.6f, 3, 8, "GUI");
        Art.Sprite(help, "help", 100, 100);
        help.AddComponent<CircleCollider2D>();
        help.AddComponent<HelpBtn>();
        foreach (string s in new[] { "engine", "crash", "brake" }) Art.Sound(s);

        Tutorial tut = Art.Obj("tutorial", null, 0, 0, -1).AddComponent<Tutorial>();
        tut.arrow = Hidden(Art.Sprite(Art.Obj("arrow", tut.transform), "arrow", 80, 40)).gameObject;
        GameObject bridge = Art.Obj("tutBridge", tut.transform);
        // Four tutDesk pieces at x = -1.5, -0.5, 0.5 and 1.5, each holding the tutorial. The whole
        // bridge then starts inactive.
        for (int i = 0; i < 4; i++)
        {
            GameObject piece = Art.Obj("tutDesk", bridge.transform, i - 1.5f, 0);
            Art.Sprite(piece, "tutDesk", 80, 20);
            piece.AddComponent<BoxCollider2D>();
            piece.AddComponent<DestroyTutBridge>().myTut = tut;
        }
        bridge.SetActive(false);
        GameObject hint = Art.Obj("tutHint", tut.transform, 0, 1.5f);
        Art.Sprite(hint, "tutHint", 400, 80);
        GameObject hint2 = Hidden(Art.Sprite(Art.Obj("tutHint2", tut.transform, 0, 1.5f), "tutHint2", 400, 80)).gameObject;
        // The tutorial's parts, in order: the first hint, the "next" step, the bridge, the "go"
        // step and the second hint.
        tut.tutorials = new[] { hint, Step(tut, "next", 4, 2), bridge, Step(tut, "go", 5.6f, -2.9f), hint2 };
        Art.Obj("uiTest").AddComponent<AMEvents.UITest.UITestMenu>();
    }
}
