/*
 * Plays the Game scene through the host to check the pause, the back key, the tutorial, the help
 * overlay, camera panning and the UI test menu's ad buttons. Each test opens a level with
 * GameTests.Level and drives it with Play.Do commands (click, drag, back, send, gui, wait, show),
 * then checks the objects, Time.timeScale and the scene name. The last test draws a TestFolder
 * from a component's OnGUI and checks the grid layout that EngineHost.DrawGui records.
 */
using System.Linq;
using AMEvents.UITest;
using UnityEngine;
using Xunit;

public class GameFlowTests
{
    /// <summary>
    /// The component shows its folder from OnGUI, so the folder's buttons are drawn and clicked
    /// when EngineHost.DrawGui runs.
    /// </summary>
    class FolderHost : MonoBehaviour
    {
        internal TestFolder folder;
        void OnGUI() { folder.Show(); }
    }

    /// <summary>
    /// Paused needs both a pause popup and a stopped clock; either one alone does not count.
    /// </summary>
    static bool Paused() { return Play.Find("pause(Clone)") != null && Time.timeScale == 0; }

    static float CameraX() { return Camera.main.transform.position.x; }

    [Fact]
    public void ThePauseOpensFromItsButtonBackFocusLossAndAdsPausingEverySound()
    {
        GameTests.Level(2, "Nature");
        Play.Do("drag -2,-1 1.4 -1", "click start");
        // gui 700 120 falls in the Banner click button (x 640 to 853, y 90 to 180) and gui 900 120
        // in Interstitial impression (x 853 to 1066), the ad buttons checked in
        // TheUiTestMenuShowsALabelledGridOfAdButtons.
        foreach (string open in new[] { "click PauseBtn", "back", "send \"Main Camera\" OnApplicationFocus false", "gui 700 120", "gui 900 120" })
        {
            Play.Do(open);
            Assert.True(Paused(), open);
            Assert.True(Play.Get<AudioSource>("engine").isPaused);
            // A pause opened by back is closed by back; every other way closes it with resumeBtn.
            Play.Do(open == "back" ? "back" : "click resumeBtn");
            Assert.False(Paused(), open);
            Assert.True(Play.Get<AudioSource>("engine").isPlaying);
        }
        // Replay from the pause reloads Game, shows the start button again and restores
        // Time.timeScale to 1.
        Assert.Contains("scene Game", Play.Logged(() => Play.Do("click PauseBtn", "click replayBtn")));
        Assert.True(Play.Get<Renderer>("start").enabled);
        Assert.Equal(1, Time.timeScale);
        Play.Do("click PauseBtn");
        Play.Do("click menuBtn");
        Assert.Equal("Levels", EngineHost.SceneName);
    }

    [Fact]
    public void NoPauseOpensOverAPauseOrAFinishPopup()
    {
        GameTests.Level(2);
        // With a pause already open, an ad click and a focus loss add no second pause popup.
        Play.Do("click PauseBtn", "gui 700 120", "send \"Main Camera\" OnApplicationFocus false");
        Assert.Single(GameTests.Named("pause(Clone)"));
        // The winArea trigger ends the ride with the finish popup, after which an ad click and a
        // focus loss open no pause at all.
        Play.Do("click resumeBtn", "click start", "send Car OnTriggerEnter2D winArea");
        Play.Do("gui 900 120", "send \"Main Camera\" OnApplicationFocus false");
        Assert.Empty(GameTests.Named("pause(Clone)"));
    }

    [Fact]
    public void BackWithNoPauseOutsideARideLeavesForLevels()
    {
        GameTests.Level(2);
        // Once the ride has ended at loseArea, back leaves for Levels instead of pausing; level 1,
        // the tutorial, does the same before any ride.
        Play.Do("click start", "send Car OnTriggerEnter2D loseArea");
        Play.Do("back");
        Assert.Equal("Levels", EngineHost.SceneName);
        GameTests.Level(1);
        Play.Do("back");
        Assert.Equal("Levels", EngineHost.SceneName);
    }

    [Fact]
    public void TheTutorialLeadsFromTheBridgeToTheRide()
    {
        GameTests.Level(1);
        // After a second in the tutorial the car weighs 10 and the start button stays hidden until
        // the tutorial's go.
        Play.Do("wait 1");
        Assert.Equal(10, Play.Get<Rigidbody2D>("Car").mass);
        Assert.False(Play.Get<Renderer>("start").enabled);
        // A bridge laid to 1.4,-1 reaches the nail and moves the tutorial to step 1; four clicks
        // on tutDesk then reach step 3.
        Play.Do("drag -2,-1 1.4 -1");
        Assert.Equal(1, Tutorial.curStep);
        Play.Do("click next");
        Assert.Equal(2, Tutorial.curStep);
        Play.Do("click tutDesk", "click tutDesk", "click tutDesk", "click tutDesk");
        Assert.Equal(3, Tutorial.curStep);
        // Go starts the ride, removes the tutorial, clears Tutorial.shown and ends the first
        // launch.
        Play.Do("click go");
        Assert.True(WinCheck.start);
        Assert.Null(Play.Find("tutorial"));
        Assert.False(Tutorial.shown);
        Assert.False(MApplication.instance.profile.isFirstLaunch);
    }

    [Fact]
    public void TheTutorialWaitsForABridgeToTheOneNail()
    {
        GameTests.Level(1);
        // A piece dragged to 3,-1 misses the nail, so the tutorial stays at step 0, keeps its hint
        // and builds no desk.
        Play.Do("drag -2,-1 3 -1");
        Assert.Equal(0, Tutorial.curStep);
        Assert.NotNull(Play.Find("tutHint"));
        Assert.Empty(GameTests.Named("desk"));
    }

    [Fact]
    public void HelpShowsTheLevelsOverlayUntilTheRide()
    {
        GameTests.Level(3);
        // Help on level 3 opens the help3 overlay and hides and disables the help button; starting
        // the ride removes the overlay, and level 6 has no help button at all.
        Play.Do("click help");
        Assert.NotNull(Play.Find("help3(Clone)"));
        Assert.False(Play.Get<Renderer>("help").enabled || Play.Get<Collider2D>("help").enabled);
        Play.Do("click start");
        Assert.Null(Play.Find("help3(Clone)"));
        GameTests.Level(6);
        Assert.Null(Play.Find("help"));
    }

    [Fact]
    public void DraggingTheEmptyLevelPansTheCameraButNotInTheTutorialOrTheRide()
    {
        GameTests.Level(2);
        // Dragging left by 1 pans the camera right; the same drag leaves it at 0 in the tutorial
        // and during a ride.
        Play.Do("drag 0,2 -1 2");
        Assert.InRange(CameraX(), 0.5f, 2.6f);
        GameTests.Level(1);
        Play.Do("drag 0,2 -1 2");
        Assert.Equal(0, CameraX());
        GameTests.Level(2);
        Play.Do("click start", "drag 0,2 -1 2");
        Assert.Equal(0, CameraX());
    }

    [Fact]
    public void ThePanStopsAtTheLevelsBounds()
    {
        GameTests.Level(2);
        Play.Do("drag 0,2 -12 2");
        // CameraX + 6.4 is the right edge of a 12.8-wide view, so a 12-unit drag has to stop that
        // edge between 8 and Scroll.max; the opposite drag stops the left edge between Scroll.min
        // and -5.
        Assert.InRange(CameraX() + 6.4f, 8, Scroll.max);
        Play.Do("drag 0,2 12 2");
        Assert.InRange(CameraX() - 6.4f, Scroll.min, -5);
    }

    [Fact]
    public void TheUiTestMenuShowsALabelledGridOfAdButtons()
    {
        GameTests.Level(2);
        string shown = Play.Logged(() => Play.Do("show"));
        Assert.Contains("GUI label \"Current : Ads\"", shown);
        // The two buttons are adjacent cells of one row: 640 + 213 = 853.
        Assert.Contains("GUI button \"Banner click\" at 640,90 size 213x90", shown);
        Assert.Contains("GUI button \"Interstitial impression\" at 853,90 size 213x90", shown);
    }

    [Fact]
    public void AFoldersFifthButtonSitsAtColumnOneRowOneAndRunsItsAction()
    {
        Play.Start("Menu");
        int clicked = -1;
        // Each folder's action records its own index, so the value left in clicked shows which
        // button the click hit.
        var folders = Enumerable.Range(0, 5).Select(i => new TestFolder("f" + i, null) { click = () => clicked = i }).ToList();
        new GameObject("tests").AddComponent<FolderHost>().folder = new TestFolder("grid", folders);
        // f4, the fifth button, is drawn at column 1, row 1 (853 = 640 + 213, 180 = 90 + 90); the
        // click at 900,200 falls inside that cell (x 853 to 1066, y 180 to 270), so action 4 runs.
        Assert.Contains("button \"f4\" at 853,180 size 213x90", EngineHost.DrawGui(new Vector2(900, 200)));
        Assert.Equal(4, clicked);
    }
}
