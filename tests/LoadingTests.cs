/*
 * Covers the Loading scene's routing, a slider loader built from an extra build-list entry, and
 * the update check in GameScene. The version check really goes over HTTP: HttpClient.DefaultProxy
 * points at a local UpdateServer, or at a closed port, so the game's fixed URL reaches it. Results
 * arrive asynchronously, so PanelShows steps frames with short real-time sleeps until the expected
 * text is printed.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoadingTests : Play
{
    private static string Active => SceneManager.GetActiveScene().name;

    [Fact]
    public void TheFirstLaunchLandsInTheTutorialAndTheNextInTheGame()
    {
        Load("Loading");
        var circle = Find<LoadingCircle>();
        Assert.False(circle.RadialBar.activeSelf);
        Engine.Run(3.1f);
        Assert.True(circle.RadialBar.activeSelf);
        Engine.Run(1.1f);
        Assert.Equal("TutoScene", Active);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstPlay"));
        Load("Loading");
        Engine.Run(4.1f);
        Assert.Equal("GameScene", Active);
    }

    [Fact]
    public void TheSliderLoaderFillsAndLoadsItsScene()
    {
        Slider slider = null;
        // Registers a scene builder whose lambda wires up the loader and also hands its Slider
        // back to the test.
        SceneManager.buildList.Add(("SliderLoading", () =>
        {
            var loader = new GameObject("Loader").AddComponent<LoadingUI>();
            loader.slider = slider = new GameObject("Slider").AddComponent<Slider>();
            loader.progressText = new GameObject("Progress").AddComponent<Text>();
            loader.sceneIndex = 2;
        }));
        Load("SliderLoading");
        // Steps at most 120 frames until the slider first moves off 0.
        for (int i = 0; i < 120 && slider.value == 0f; i++) Engine.Step();
        Assert.Equal("SliderLoading", Active);
        // The stub's async load adds 0.3 per frame, capped at 0.9, so a first reading of 1/3
        // matches 0.3 / 0.9.
        Assert.Equal(1f / 3f, slider.value, 2);
        Engine.Run(0.1f);
        Assert.Equal("DeathMenu", Active);
    }

    /// <summary>GameScene with the update server on a latest version, or with none: whether the
    /// panel shows once the scripts have printed the words (the reply comes over the network).</summary>
    private static bool PanelShows(float? latest, string printed)
    {
        using UpdateServer server = latest == null ? null : new UpdateServer(latest.Value);
        // Without a server the proxy is port 9 on loopback, so the request fails with "Connection
        // refused".
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + (server?.Port ?? 9));
        var said = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(said);
        try
        {
            Load("GameScene");
            // Runs at least 100 frames, then up to 1000 until the text appears; with an empty
            // printed, Contains is always true, so exactly 100 frames run.
            for (int i = 0; i < 100 || (i < 1000 && !said.ToString().Contains(printed)); i++)
            {
                Engine.Step();
                Thread.Sleep(2);
            }
        }
        finally { Console.SetOut(console); }
        Assert.Contains(printed, said.ToString());
        return Find<CheckGameVersion>().panelUpdateGame.activeSelf;
    }

    [Fact]
    public void TheUpdatePanelShowsOnlyWhenTheServerHasANewerVersion()
    {
        // The server answers "1" only when the posted version is below its latest, so a true
        // result at 1.1 and a false one at 1.0 put the game's version in [1.0, 1.1).
        Assert.True(PanelShows(1.1f, "Vous n'êtes pas à jour"));
        Assert.False(PanelShows(1.0f, "T'es à jour"));
        Assert.False(PanelShows(null, "Error getting HighScore :Connection refused"));
    }

    [Fact]
    public void AClosedPanelSkipsTheCheckUntilTheGamePausesOrQuitsAndTheUpdatePageOpensForThePlatform()
    {
        Assert.True(PanelShows(1.1f, "Vous n'êtes pas à jour"));
        Find<CheckGameVersion>().CloseUpdatePanel();
        Assert.False(PanelShows(1.1f, ""));
        Engine.Pause(true);
        Assert.True(PanelShows(1.1f, "Vous n'êtes pas à jour"));
        Find<CheckGameVersion>().CloseUpdatePanel();
        Engine.Quit();
        // Quitting after a close must not leave reloadingMAJ at 1.
        Assert.False(PlayerPrefs.GetInt("reloadingMAJ") == 1);
        Application.platform = RuntimePlatform.Android;
        string opened = Output(() => Find<CheckGameVersion>().OpenUpdatePage());
        // Restores the platform so later tests are not affected.
        Application.platform = RuntimePlatform.LinuxPlayer;
        Assert.StartsWith("OpenURL http://play.google.com/store/apps/details?id=", opened);
    }
}
