/*
 * Runs the whole program on a typed script fed to Console.SetIn and checks its console output. The
 * script goes from the loader through a shop purchase, a run with a lane change and a death, then
 * back to the menu, and ends by dumping the prefs.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class HostTests : Play
{
    [Fact]
    public void TypedLinesWalkFromTheLoaderIntoTheShopARunAndBackToTheMenu()
    {
        PlayerPrefs.SetInt("FirstPlay", 1);
        PlayerPrefs.SetFloat("TotalCoins", 1000);
        System.Console.SetIn(new StringReader(string.Join("\n", "wait 4.5", "click MainMenuUIScript.ShowPanel_Shop",
            "click ShopManager.BuyMagnet", "click MainMenuUIScript.Close_Panel Panel_Shop", "click GameManager.TapToStart",
            "swipe left", "wait 2", "RightArrow", "wait 12", "click DeathMenuManager.BackToMenu", "prefs")));
        string output = Output(() => Program.Main(new string[0]));
        Assert.Contains("== scene GameScene", output);
        Assert.Contains("[ShopDebugText] Votre Aimant est passé au niveau 2 !", output);
        // The lane-1 line must come after the first lane-0 line, which proves the lane change
        // happened during the run.
        Assert.True(output.IndexOf("runner lane 1 z", output.IndexOf("runner lane 0 z")) > 0);
        Assert.Contains("== scene DeathMenu", output);
        // The last scene header printed before the prefs dump must be GameScene, showing that
        // BackToMenu returned there.
        Assert.EndsWith("== scene GameScene", output.Substring(0, output.IndexOf("FirstPlay\t")).TrimEnd());
        Assert.Contains("levelMagnet\tint\t2", output);
    }
}
