using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.main;
using UnityEngine;
using UnityPlayer;
using Xunit;

namespace Zenmeria.Tests;

// The start, in this process, as the UnityPlayer does it: the start scene with Startup, then frames of game time.
// Unity's singletons are static, so this is the one test that starts the program here.
[Collection("program")]
public class StartTests
{
    [Fact]
    public void Start_shows_the_game_loader_and_loads_the_common_assets()
    {
        var prefs = Directory.CreateTempSubdirectory().FullName;
        // This is set before Player.Start, so the prefs are read from an empty directory.
        Environment.SetEnvironmentVariable("ZENMERIA_PREFS", prefs); // a device with nothing stored
        Player.Start();
        // Three frames of game time are enough here for the loader to show and the common assets
        // to be ready.
        PlayerLoop.Run(3);
        Directory.Delete(prefs, true);
        Assert.True(CommonAssetController.ME.ready);
        Assert.True(ZENMERIAMain.ME.commonAssetsLoaded);
        Assert.NotNull(GameObject.Find("NavigatorContainer/frontCanvas/GAME_LOADER(Clone)"));
    }
}
