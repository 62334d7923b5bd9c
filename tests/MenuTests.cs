using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuOpensSettingsAndQuitsOnBack()
    {
        Play.Start("Menu");
        Play.Do("click SettingsBtn");
        Assert.Equal("Settings", EngineHost.SceneName);
        Play.Do("back");
        Assert.Equal("Menu", EngineHost.SceneName);
        Play.Do("back");
        Assert.True(EngineHost.QuitRequested);
    }
}
