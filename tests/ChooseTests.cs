// The world and car choice, the level grid and the test scene, played through the host.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ChooseTests
{
    static BaseProfile Profile => MApplication.instance.profile;

    /// <summary>
    /// The level tiles are found by their clone name, in EngineHost.Objects order, which the tests
    /// read as level order: the label check below expects 1 to 16 in this order, so tiles[2] is
    /// level 3.
    /// </summary>
    static GameObject[] Tiles => EngineHost.Objects.Where(g => g.name == "tile(Clone)").ToArray();

    /// <summary>
    /// Invariant formatting keeps the decimal point a dot, so a culture with decimal commas cannot
    /// turn 1.5,2 into 1,5,2 and break the x,y split of the command.
    /// </summary>
    static string ClickOn(GameObject g) => FormattableString.Invariant($"click {g.transform.position.x},{g.transform.position.y}");

    /// <summary>
    /// The first-launch flag is cleared before PlayBtn is pressed because on a first launch picking
    /// a car goes straight to Game rather than to Levels, as
    /// FirstLaunchPreselectsRetroAndGoesStraightToGame shows.
    /// </summary>
    static void ToChoose()
    {
        Play.Start("Menu");
        Profile.isFirstLaunch = false;
        Play.Do("click PlayBtn");
    }

    /// <summary>
    /// Whatever the world, RetroCar is the car pressed to reach the Levels scene.
    /// </summary>
    static void ToLevels(string world)
    {
        ToChoose();
        Play.Do("click " + world, "click RetroCar");
    }

    [Fact]
    public void WorldShowsCarsAndCarOpensLevels()
    {
        ToChoose();
        // A world's car button stays disabled until that world has been chosen.
        Assert.False(Play.Get<MButton>("NatureCar").enable);
        Play.Do("click Nature");
        // Choosing Nature stores the world name in the static Levels.choose and sets the group to
        // 1.
        Assert.Equal(("Nature", 1), (Levels.choose, Levels.group));
        // The chosen world's button fades out to alpha 0 while its car button shows at alpha 1.
        Assert.Equal((0f, 1f), (Play.Get<MButton>("Nature").alpha, Play.Get<MButton>("NatureCar").alpha));
        Assert.True(Play.Find("TruckCar").transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
        Play.Do("click TruckCar");
        Assert.Equal(("Levels", "Truck"), (EngineHost.SceneName, Levels.car));
        // Back steps out one scene at a time: Levels to Choose, then Choose to Menu.
        Play.Do("click BackBtn");
        Assert.Equal("Choose", EngineHost.SceneName);
        Play.Do("click BackBtn");
        Assert.Equal("Menu", EngineHost.SceneName);
    }

    [Fact]
    public void OpenTileStartsGameAtItsLevel()
    {
        ToChoose();
        // The tile at index 1, labelled 2, is expected to light two of its three stars after this
        // call.
        Profile.setStars(1, 2);
        Play.Do("click Retro", "click RetroCar");
        GameObject[] tiles = Tiles;
        Assert.Equal(Enumerable.Range(1, 16).Select(n => n.ToString()), tiles.Select(t => t.GetComponentInChildren<TextMesh>().text));
        // Five of the sixteen Retro tiles take clicks; the sixth onwards carry the lock sprite, as
        // the next test checks.
        Assert.Equal(5, tiles.Count(t => t.GetComponent<Collider2D>().enabled));
        Assert.Equal(new[] { true, true, false }, Enumerable.Range(1, 3).Select(i => tiles[1].transform.Find("star" + i).GetComponent<SpriteRenderer>().enabled));
        // The level is set to 1 first, so the 3 checked afterwards can only come from clicking
        // tiles[2], labelled 3.
        MApplication.instance.currentLevel = 1;
        Play.Do(ClickOn(tiles[2]));
        Assert.Equal(3, MApplication.instance.currentLevel);
        Assert.Equal("Game", EngineHost.SceneName);
    }

    [Fact]
    public void TilesPastTheFifthLevelAreLocked()
    {
        ToLevels("Retro");
        GameObject sixth = Tiles[5];
        Assert.Equal(Camera.main.GetComponent<Levels>().lockLvl, sixth.GetComponent<SpriteRenderer>().sprite);
        MApplication.instance.currentLevel = 1;
        // A click on a locked tile changes nothing: the scene stays Levels and the current level
        // stays 1.
        Play.Do(ClickOn(sixth));
        Assert.Equal(("Levels", 1), (EngineHost.SceneName, MApplication.instance.currentLevel));
        // The back key leaves Levels for Choose, where Nature and its car are then picked.
        Play.Do("back", "click Nature", "click NatureCar");
        // Nature's first tile reads 17, so its numbering runs on from Retro's sixteen, and none of
        // its tiles take clicks.
        Assert.Equal("17", Tiles[0].GetComponentInChildren<TextMesh>().text);
        Assert.DoesNotContain(Tiles, t => t.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void PageButtonsEnableEachOtherAndBackReturnsToChoose()
    {
        ToLevels("Retro");
        float x = Tiles[4].transform.position.x;
        Vector3[] grid = Tiles.Select(t => t.transform.position).ToArray();
        Assert.Equal((true, false), (Play.Get<MButton>("Right").enable, Play.Get<MButton>("Left").enable));
        // Right and Left switch each other on and off, since there are only two pages.
        Play.Do("click Right");
        Assert.Equal((false, true), (Play.Get<MButton>("Right").enable, Play.Get<MButton>("Left").enable));
        // One page shifts the grid left by 12.8, the width of the view in world units that the
        // Test scene's camera check also uses.
        Assert.Equal(x - 12.8f, Tiles[4].transform.position.x, 0.01f);
        Play.Do("click Left");
        Assert.Equal((true, false), (Play.Get<MButton>("Right").enable, Play.Get<MButton>("Left").enable));
        Assert.Equal(x, Tiles[4].transform.position.x, 0.01f);
        // Paging moves tiles only along x; every tile keeps its y.
        Assert.Equal(grid.Select(p => p.y), Tiles.Select(t => t.transform.position.y));
        Play.Do("back");
        Assert.Equal("Choose", EngineHost.SceneName);
    }

    [Fact]
    public void BackKeyInChooseReturnsToWorldsThenMenu()
    {
        ToChoose();
        // After a world has been chosen, back returns to the world list inside Choose (City back
        // at alpha 1); a second back leaves for Menu.
        Play.Do("click City", "back");
        Assert.Equal(("Choose", 1f), (EngineHost.SceneName, Play.Get<MButton>("City").alpha));
        Play.Do("back");
        Assert.Equal("Menu", EngineHost.SceneName);
    }

    [Fact]
    public void FirstLaunchPreselectsRetroAndGoesStraightToGame()
    {
        Play.Start("Menu");
        // choose and group are static and outlive scene loads, so they are set to City and 2 to
        // show that PlayBtn on a first launch replaces them with Retro and 0.
        Levels.choose = "City";
        Levels.group = 2;
        Play.Do("click PlayBtn");
        Assert.Equal(("Retro", 0), (Levels.choose, Levels.group));
        Assert.Equal(1f, Play.Get<MButton>("CityCar").alpha);
        Play.Do("back");
        Assert.Equal("Menu", EngineHost.SceneName);
        Play.Do("click PlayBtn");
        // With the first-launch flag still set, picking CityCar opens Game directly and stores
        // City as Levels.car.
        Play.Do("click CityCar");
        Assert.Equal("Game", EngineHost.SceneName);
        Assert.Equal("City", Levels.car);
    }

    [Fact]
    public void TestCameraFollowsCarAndRestartReloads()
    {
        Play.Start("Test");
        Transform car = GameObject.FindWithTag("car").transform;
        car.position += new Vector3(1, 0.5f, 0);
        Play.Do("wait 0.1");
        Vector3 cam = Camera.main.transform.position; // the car at 30% of the view's width, 40% of its height
        // Worked numbers: the car at 30% of a 12.8-wide view puts the view's centre 20% further
        // on, car.x + 2.56; at 40% of a 7.2-high view the centre is 10% higher, car.y + 0.72.
        Assert.Equal(car.position.x + 0.2f * 12.8f, cam.x, 0.01f);
        Assert.Equal(car.position.y + 0.1f * 7.2f, cam.y, 0.01f);
        Assert.Equal(-10, cam.z);
        // Restart reloads the scene, so a fresh car stands at its start (-6, -3, 0) and the
        // earlier move is lost.
        Play.Do("click restart");
        Assert.Equal(new Vector3(-6, -3, 0), GameObject.FindWithTag("car").transform.position);
    }

    [Fact]
    public void TestPlayButtonEndsTheFirstLaunch()
    {
        // On a first launch the Test scene's PlayBtn goes straight to Game and clears the flag;
        // once the flag is cleared, the same button opens Choose.
        Play.Start("Test");
        Play.Do("click PlayBtn");
        Assert.Equal("Game", EngineHost.SceneName);
        Assert.False(Profile.isFirstLaunch);
        Play.Start("Test");
        Profile.isFirstLaunch = false;
        Play.Do("click PlayBtn");
        Assert.Equal("Choose", EngineHost.SceneName);
    }
}
