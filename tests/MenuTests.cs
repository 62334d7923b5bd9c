/*
 * Checks the menu and settings scenes: the play button's pulse, scene changes on button clicks and
 * the back key, mute toggles and how they persist through a preferences file, pause, and how the
 * world view rectangle follows the camera size. Each test begins with Play.Start; the settings
 * tests pass their own temp file so that a second start can reload what the first one saved.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuOpensChooseAndSettingsPulsesAndQuitsOnBack()
    {
        Play.Start("Menu");
        // The play button's scale changes over time: 0.45 after one second and 0.4 after two, each
        // within two decimals.
        Play.Do("wait 1");
        Assert.Equal(0.45f, Play.Find("PlayBtn").transform.localScale.x, 2);
        Play.Do("wait 1");
        Assert.Equal(0.4f, Play.Find("PlayBtn").transform.localScale.x, 2);
        Play.Do("click PlayBtn");
        Assert.Equal("Choose", EngineHost.SceneName);
        Play.Start("Menu");
        Play.Do("click SettingsBtn");
        Assert.Equal("Settings", EngineHost.SceneName);
        Play.Start("Menu");
        // On the menu the back key asks the host to quit instead of changing scene.
        Play.Do("back");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void SettingsMuteAndRestoreTheVolumesWhichSurviveARestart()
    {
        string prefs = Path.GetTempFileName();
        // GetTempFileName creates the file, so deleting it gives a run with no stored preferences
        // at that path.
        File.Delete(prefs);
        Play.Start("Settings", prefs);
        // Dragging the slider to x 1.4 sets the sound volume to 0.7; muting drops it to 0 and
        // unmuting restores 0.7, so the previous volume is kept while muted.
        Play.Do("drag SoundSlider 1.4 1");
        Assert.Equal(0.7f, MSound.volume, 3);
        Play.Do("click SoundBtn");
        Assert.Equal(0f, MSound.volume);
        Assert.Equal("sound_off", Play.Get<SpriteRenderer>("SoundBtn").sprite.name);
        Play.Do("click SoundBtn");
        Assert.Equal(0.7f, MSound.volume, 3);
        Assert.Equal("sound_on", Play.Get<SpriteRenderer>("SoundBtn").sprite.name);
        Play.Do("click MusicBtn");
        Assert.Equal(0f, MMusic.volume);
        Play.Do("click BackBtn");
        Assert.Equal("Menu", EngineHost.SceneName);

        // Restarting on the same file reads back the muted music and the 0.7 sound volume; the
        // file is deleted right away and the checks still pass, so the values are loaded at start.
        Play.Start("Settings", prefs);
        File.Delete(prefs);
        Assert.Equal(0f, MMusic.volume);
        Assert.Equal(0.7f, MSound.volume, 3);
        Assert.Equal("music_off", Play.Get<SpriteRenderer>("MusicBtn").sprite.name);
        Assert.False(Play.Get<AudioSource>("Music").isPlaying);
        Play.Do("back");
        Assert.Equal("Menu", EngineHost.SceneName);
    }

    [Fact]
    public void UnmutingAfterAMutedStartPlaysTheMusic()
    {
        string prefs = Path.GetTempFileName();
        // Tab-separated lines of name, type flag and value: the music is stored as muted, with 0.5
        // as the volume to restore.
        File.WriteAllText(prefs, "musicVolume\tf\t0\nmusicVolumeOld\tf\t0.5\n");
        Play.Start("Settings", prefs);
        Play.Do("click MusicBtn");
        File.Delete(prefs);
        Assert.True(Play.Get<AudioSource>("Music").isPlaying);
        Assert.Equal(0.5f, Play.Get<AudioSource>("Music").volume);
    }

    [Fact]
    public void PauseStopsTime()
    {
        Play.Start("Menu");
        // While pause is set, a second of waiting leaves the button at scale 1; clearing the flag
        // lets the pulse move on.
        MApplication.instance.pause = true;
        Play.Do("wait 1");
        Assert.Equal(1f, Play.Find("PlayBtn").transform.localScale.x);
        MApplication.instance.pause = false;
        Play.Do("wait 1");
        Assert.Equal(0.45f, Play.Find("PlayBtn").transform.localScale.x, 2);
    }

    [Fact]
    public void ASoundAtVolumeZeroStaysSilent()
    {
        Play.Start("Settings");
        MSound.volume = 0;
        // The MusicBtn click plays UpSnd at MSound.volume, and not at all when that volume is 0.
        Play.Do("click MusicBtn");
        Assert.False(Play.Get<AudioSource>("UpSnd").isPlaying);
        MSound.volume = 0.5f;
        Play.Do("click MusicBtn");
        Assert.True(Play.Get<AudioSource>("UpSnd").isPlaying);
        Assert.Equal(0.5f, Play.Get<AudioSource>("UpSnd").volume);
    }

    [Fact]
    public void TheViewAreaFollowsTheCameraSize()
    {
        Play.Start("Menu");
        // At camera size 3.6 the area is 7.2 high (twice the size) and 12.8 wide, centred on the
        // origin; at 5.4 it becomes 19.2 by 10.8, the same 16:9 ratio.
        AssertArea(-6.4f, -3.6f, 12.8f, 7.2f);
        MApplication.orthSize = 5.4f;
        // resize copies MApplication.orthSize to the camera and recomputes the area.
        Camera.main.GetComponent<Menu>().resize();
        Assert.Equal(5.4f, Camera.main.orthographicSize);
        AssertArea(-9.6f, -5.4f, 19.2f, 10.8f);
    }

    static void AssertArea(float x, float y, float width, float height)
    {
        Rect r = MApplication.instance.worldViewArea;
        // Compares the four values with a 1e-3 tolerance because the area is computed in floats.
        Assert.Equal(new[] { x, y, width, height }, new[] { r.x, r.y, r.width, r.height }, (a, b) => System.Math.Abs(a - b) < 1e-3);
    }
}
