/*
 * Exercises the Game scene through Play's text commands. Each test opens a level with Level, which
 * restarts the host at Menu and then sets MApplication.instance.currentLevel, Levels.car and
 * Levels.choose before loading Game, so those statics are in place when the scene starts. Tests
 * then build bridges by dragging between world points or named nails, start the ride, and send
 * trigger messages to Car to force a win or a loss. Assertions find scene objects by name, so they
 * depend on the exact names the scene gives its clones and children.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Drags from the bank nail at world point (-2,-1) to (1.4,-1); the snap test shows the drag
    /// ends on connector1, so the last desk hinges there.
    /// </summary>
    const string Bridge = "drag -2,-1 1.4 -1";

    // The Game scene at a level with a car and a world, as Levels would open it.
    public static Game Level(int level, string car = "Retro", string world = "Retro")
    {
        Play.Start("Menu");
        return Load(level, car, world);
    }

    /// <summary>
    /// Unlike Level this does not restart the host, so the profile, preferences and statics from
    /// earlier steps survive; StarsOnlyRise relies on that to compare a second run against stars
    /// already stored.
    /// </summary>
    static Game Load(int level, string car, string world = "Retro")
    {
        MApplication.instance.currentLevel = level;
        Levels.car = car;
        Levels.choose = world;
        EngineHost.LoadScene("Game");
        // The short wait lets the scene's start-up run before the Game component is read from the
        // camera.
        Play.Do("wait 0.1");
        return Camera.main.GetComponent<Game>();
    }

    /// <summary>
    /// Matches exact names across all host objects, so clones need their full name such as
    /// "explosion(Clone)"; Play.Find returns only one match, this returns all of them.
    /// </summary>
    public static GameObject[] Named(string name) { return EngineHost.Objects.Where(g => g.name == name).ToArray(); }

    /// <summary>
    /// An earned star is marked by the enabled renderer of each star's first child, not by the
    /// star's own renderer, which the loss case checks separately.
    /// </summary>
    static bool[] Stars()
    {
        return Enumerable.Range(1, 3).Select(i => Play.Find("star" + i).transform.GetChild(0).GetComponent<SpriteRenderer>().enabled).ToArray();
    }

    [Fact]
    public void GamePlacesTheLevelTheCarAndTheWorldsBackground()
    {
        Game game = null;
        // Logged redirects the console around the load so the analytics line emitted when the
        // level starts can be checked.
        string log = Play.Logged(() => game = Level(3, "Truck", "Desert"));
        Assert.Equal(new Vector3(0, 0, -0.1f), Play.Find("lvl3(Clone)").transform.position);
        Assert.Equal(new Vector3(-6, 0, 0), Play.Find("Truck(Clone)").transform.position);
        Assert.NotNull(Play.Find("wheel (1)"));
        Assert.Equal("desert", game.levelback.sprite.name);
        Assert.Equal((-6f, 9f), (Scroll.min, Scroll.max));
        Assert.Contains("generateStartLevelEvent(Game/lvl3, classic)", log);
    }

    [Fact]
    public void ADragFromANailGrowsDesksOfTheChosenKind()
    {
        Level(2);
        Play.Do("click desk1", "drag connector1 1.4 2");
        // Clicking desk1 first selects the desk kind; the drag from connector1 to (1.4,2) then
        // yields two trigger desks with a new connector at each end point, (1.4,1) and (1.4,2),
        // and the outline stays shown.
        Assert.True(Play.Get<SpriteRenderer>("kontur").enabled);
        Assert.Equal(2, Named("desk").Length);
        Assert.All(Named("desk"), d => Assert.True(d.GetComponent<BoxCollider2D>().isTrigger));
        Assert.Equal(new[] { new Vector3(1.4f, 1, -0.2f), new Vector3(1.4f, 2, -0.2f) }, Named("connector").Select(n => n.transform.position));
        Assert.Equal("nail_trigger", Play.Get<SpriteRenderer>("connector").sprite.name);

        // desk2 is another kind: this vertical drag from the bank spans 1.6 units, ends in the
        // air, and gives a solid, non-trigger desk whose expected value is 0.8.
        Play.Do("click desk2", "drag -2,-1 -2 0.6");
        // Index 2 assumes Named returns objects in creation order, after the two desks from the
        // first drag.
        GameObject solid = Named("desk")[2];
        Assert.False(solid.GetComponent<BoxCollider2D>().isTrigger);
        Assert.Equal("desk", solid.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(0.8f, solid.GetComponent<DeskC>().value, 3);
    }

    [Fact]
    public void EachChainSnappedFromOneNailIsStretchedToReachItsNail()
    {
        Level(2);
        // Builds two chains from connector1 and then two from the bank nail at (-2,-1) to the same
        // end points; the expected bank desk scales equal the nail-to-end distances, 2.1 to
        // (0.1,-1) and sqrt(2² + 0.7²) ≈ 2.12 to (0,-0.3).
        Play.Do("drag connector1 0.1 -1", "drag 1.4,-1 0 -0.3", "drag -2,-1 0.1 -1", "drag -2,-1 0 -0.3");
        GameObject[] fromBank = Named("desk").Where(d => d.transform.position.x == -2).ToArray();
        Assert.Equal(new[] { 2.1f, 2.12f }, fromBank.Select(d => (float)Math.Round(d.transform.localScale.x, 2)));
    }

    [Fact]
    public void AShortDeskIsDroppedAndADragEndingOnANailSnapsToIt()
    {
        Level(2);
        // This short drag from connector1 leaves no desk at all.
        Play.Do("drag connector1 1.4 -0.6");
        Assert.Empty(Named("desk"));
        Play.Do(Bridge);
        GameObject last = Named("desk")[1];
        Assert.Equal(0.7f, last.GetComponent<DeskC>().value, 3);
        // The last desk's second hinge is the one tied to connector1, with its anchor at x 0.7,
        // the same as the desk's value.
        Assert.Equal(Play.Get<Rigidbody2D>("connector1"), last.GetComponents<HingeJoint2D>()[1].connectedBody);
        Assert.Equal(0.7f, last.GetComponents<HingeJoint2D>()[1].anchor.x, 3);
    }

    [Fact]
    public void ADragIntoTheAirOnTheNextLevelEndsWithItsNail()
    {
        Level(2);
        // Wins level 2 and resumes into level 3, so the later drag runs against the newly loaded
        // level; the desk it makes carries a Relative component and a loose connector at (0,-1).
        Play.Do(Bridge, "click start", "send Car OnTriggerEnter2D winArea", "click resumeBtn");
        Assert.NotNull(Play.Find("lvl3(Clone)"));
        Play.Do("drag -2,-1 0 -1");
        Assert.Equal(new Vector3(0, -1, -0.2f), Play.Find("connector").transform.position);
        Assert.NotNull(Play.Get<Relative>("desk"));
    }

    [Fact]
    public void DestroyModeRemovesTappedPartsButSparesTheBankNails()
    {
        Level(2);
        // Destroy mode swaps the button sprite; taps then remove desks and loose connectors, but
        // connector1 on the bank survives its tap.
        Play.Do(Bridge, "click destroy");
        Assert.Equal("destroy_on", Play.Get<SpriteRenderer>("destroy").sprite.name);
        // Removing one desk of the bridge leaves the other desk and the connector between them at
        // (0,-1).
        Play.Do("click desk");
        Assert.Single(Named("desk"));
        Assert.Equal(new Vector3(0, -1, -0.2f), Play.Find("connector").transform.position);
        Play.Do("click connector", "click connector1");
        Assert.Empty(Named("connector"));
        Assert.Single(Named("desk"));
        Assert.NotNull(Play.Find("connector1"));
        Play.Do("click destroy");
        Assert.Equal("destroy", Play.Get<SpriteRenderer>("destroy").sprite.name);
    }

    [Fact]
    public void ATappedDeskKeepsEveryChainHangingFromIt()
    {
        Level(2);
        // Hangs two chains from the first desk's end at (0,-1) and taps that point in destroy
        // mode, which leaves the first desk with both chains as children; tapping that desk at
        // (-1,-1) then removes it while both chains and their end connectors stay.
        Play.Do("drag -2,-1 0 -1", "drag 0,-1 0 1", "drag 0,-1 1 0.5", "click destroy", "click 0,-1");
        Assert.Equal(2, Play.Find("desk").transform.childCount);
        Play.Do("click -1,-1");
        Assert.Equal(new[] { new Vector3(0, 1, -0.2f), new Vector3(1, 0.5f, -0.2f) }, Named("connector").Select(n => n.transform.position));
        Assert.Equal(2, Named("desk").Length);
    }

    [Fact]
    public void BridgeResetPutsAFreshLevelInPlace()
    {
        Game game = Level(2);
        Play.Do(Bridge);
        GameObject old = Play.Find("lvl2(Clone)");
        // Reset destroys the built level clone and every desk, then places a new lvl2 clone that
        // game.lvl now points to.
        Play.Do("click reset");
        // Uses == rather than Assert.Null because a destroyed Unity object compares equal to null
        // only through Unity's overloaded operator.
        Assert.True(old == null);
        Assert.Empty(Named("desk"));
        Assert.Same(Play.Find("lvl2(Clone)"), game.lvl);
        Assert.Equal(new Vector3(0, 0, -0.1f), game.lvl.transform.position);
        Assert.False(game.flag.enabled);
    }

    [Fact]
    public void TheRideFreesThePartsZoomsOutAndDrivesTheWheels()
    {
        Level(2, "Nature");
        Play.Do(Bridge, "click start");
        // Starting the ride hides the stored level copy, makes every desk and the car dynamic,
        // widens the camera from 3.6 to 5.4, swaps the start and desk buttons for Replay, and
        // starts the engine sound.
        Assert.False(SaveLvl.instance.oldLVL.activeSelf);
        Assert.All(Named("desk"), d => Assert.False(d.GetComponent<Rigidbody2D>().isKinematic));
        Assert.False(Play.Get<Rigidbody2D>("Car").isKinematic);
        Assert.Equal(5.4f, Camera.main.orthographicSize);
        Assert.False(Play.Get<Renderer>("start").enabled || Play.Get<Renderer>("desk1").enabled);
        Assert.True(Play.Get<Renderer>("Replay").enabled);
        Assert.True(Play.Get<AudioSource>("engine").isPlaying);
        float spin = Play.Get<Rigidbody2D>("wheel").angularVelocity;
        Play.Do("wait 0.1");
        // Over the 0.1 s wait the wheel's angular velocity is expected to fall by 2000, within one
        // decimal place.
        Assert.Equal(spin - 2000, Play.Get<Rigidbody2D>("wheel").angularVelocity, 1);
    }

    [Fact]
    public void ALoadReddensADeskAndFullLoadBreaksAJointWithAnExplosion()
    {
        Level(2);
        // A 500 load sets the desk's green channel to sqrt(0.5) ≈ 0.707; a 1000 load then breaks
        // one of its two hinges and spawns an explosion at that joint, (-2,-1).
        Play.Do(Bridge, "click start", "load desk 500");
        Assert.Equal(Math.Sqrt(0.5), Play.Get<SpriteRenderer>("desk").color.g, 3);
        Play.Do("load desk 1000");
        Assert.Single(Play.Find("desk").GetComponents<HingeJoint2D>());
        Assert.Equal(new Vector3(-2, -1, -0.2f), Play.Find("explosion(Clone)").transform.position);
        Play.Do("send explosion(Clone) DestroyExplode");
        Assert.Null(Play.Find("explosion(Clone)"));
    }

    [Fact]
    public void FullLoadOnEveryJointBreaksEachJointOnce()
    {
        Level(2);
        // A 2000 load is over the limit at both joints; after the wait both hinges are gone and
        // there is exactly one explosion at each joint, not repeated ones.
        Play.Do(Bridge, "click start", "load desk 2000", "wait 0.1");
        Assert.Empty(Play.Find("desk").GetComponents<HingeJoint2D>());
        Assert.Equal(new[] { new Vector3(-2, -1, -0.2f), new Vector3(0, -1, -0.2f) }, Named("explosion(Clone)").Select(e => e.transform.position));
    }

    [Fact]
    public void WinShowsTheCarsStarsAndLossOrOverturnShowsNone()
    {
        Level(2, "Nature");
        Play.Do(Bridge, "click start", "send Car OnTriggerEnter2D winArea");
        // On a win the popup shows cars[1], the stars for level 2 are stored at profile index 1,
        // and time is frozen at a scale of 0.
        Assert.True(Play.Get<MFinish>("finish(Clone)").cars[1].enabled);
        Assert.Equal(new[] { true, true, false }, Stars());
        Assert.Equal(2, MApplication.instance.profile.getStars(1));
        Assert.Equal(0, Time.timeScale);

        // A loss shows cars[0], hides every star, offers no resume button, and stores zero stars
        // for level 3 at index 2.
        Level(3, "Truck");
        Play.Do("click start", "send Car OnTriggerEnter2D loseArea");
        Assert.True(Play.Get<MFinish>("finish(Clone)").cars[0].enabled);
        Assert.Null(Play.Find("resumeBtn"));
        Assert.All(Enumerable.Range(1, 3), i => Assert.False(Play.Get<SpriteRenderer>("star" + i).enabled));
        Assert.Equal(0, MApplication.instance.profile.getStars(2));

        Level(4);
        Play.Do("click start");
        // Turning the car upside down and then sending it the startArea trigger counts as
        // overturning and gives the loss popup.
        Play.Find("Car").transform.eulerAngles = new Vector3(0, 0, 180);
        Play.Do("send Car OnTriggerEnter2D startArea");
        Assert.True(Play.Get<MFinish>("finish(Clone)").cars[0].enabled);
    }

    [Fact]
    public void StarsOnlyRise()
    {
        Level(2, "Truck");
        // Truck wins three stars first; after returning to the menu, Load keeps that profile, and
        // a later Retro win shows one star while the stored count stays 3.
        Play.Do("click start", "send Car OnTriggerEnter2D winArea", "click menuBtn");
        Load(2, "Retro");
        Play.Do("click start", "send Car OnTriggerEnter2D winArea");
        Assert.Equal(new[] { true, false, false }, Stars());
        Assert.Equal(3, MApplication.instance.profile.getStars(1));
    }

    [Fact]
    public void TheFinishPopupLeadsToTheNextLevelOrTheMenu()
    {
        Level(2);
        // resumeBtn advances currentLevel, loads the next level in place and sets time back to
        // normal.
        Play.Do("click start", "send Car OnTriggerEnter2D winArea", "click resumeBtn");
        Assert.Equal(3, MApplication.instance.currentLevel);
        Assert.NotNull(Play.Find("lvl3(Clone)"));
        Assert.Equal(1, Time.timeScale);
        Play.Do("click start", "send Car OnTriggerEnter2D winArea", "click menuBtn");
        Assert.Equal("Menu", EngineHost.SceneName);
    }

    [Fact]
    public void AfterAnEighthLevelNextGoesToChooseAndAfterTheFortiethToLevels()
    {
        // After level 8, resume opens the Choose scene and after level 40 the Levels scene,
        // leaving currentLevel unchanged in both cases.
        foreach (var (level, scene) in new[] { (8, "Choose"), (40, "Levels") })
        {
            Level(level);
            Play.Do("click start", "send Car OnTriggerEnter2D winArea");
            Play.Do("click resumeBtn");
            Assert.Equal(scene, EngineHost.SceneName);
            Assert.Equal(level, MApplication.instance.currentLevel);
        }
    }

    [Fact]
    public void ReplayRebuildsTheLevelAsBuiltWithTheCarAtTheStart()
    {
        Level(2);
        Play.Do(Bridge);
        Vector3[] built = Named("desk").Select(d => d.transform.position).ToArray();
        Play.Do("click start");
        // Shifts a desk and the car's parent during the ride so that Replay has something to undo.
        Play.Find("desk").transform.position += new Vector3(0, -1, 0);
        Play.Find("Car").transform.parent.position = new Vector3(3, -2, 0);
        // Replay closes the popup, puts each desk back where it was built, kinematic and still
        // hinged to connector1, returns the car to (-6,0,0), restores the 3.6 camera and the start
        // button, and unfreezes time.
        Play.Do("send Car OnTriggerEnter2D loseArea", "click replayBtn");
        Assert.Null(Play.Find("finish(Clone)"));
        Assert.Equal(built, Named("desk").Select(d => d.transform.position));
        Assert.All(Named("desk"), d => Assert.True(d.GetComponent<Rigidbody2D>().isKinematic));
        Assert.Equal(Play.Get<Rigidbody2D>("connector1"), Named("desk")[1].GetComponents<HingeJoint2D>()[1].connectedBody);
        Assert.Equal(new Vector3(-6, 0, 0), Play.Find("Car").transform.position);
        Assert.Equal(3.6f, Camera.main.orthographicSize);
        Assert.True(Play.Get<Renderer>("start").enabled);
        Assert.Equal(1, Time.timeScale);
    }
}
