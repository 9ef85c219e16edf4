/*
 * Drives the DeathMenu scene through its mystery boxes, the XP level-up, the replay and menu
 * buttons, the character shown and the ads. Each test seeds PlayerPrefs, loads a scene through the
 * Play base class, calls the scripts' public methods or advances frames, and then asserts on
 * prefs, UI text and active objects. Scene changes only happen when a frame ends
 * (SceneManager.EndFrame), so tests step the engine after any call that loads a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DeathMenuTests : Play
{
    /// <summary>
    /// Turns one reward into 1: tirages 0 to 2 divide TotalCoins by 200, 500 or 1000, tirage 3
    /// reads Alloco, and any other value reads DepartRapide. For example, tirage 1 with 500 coins
    /// gives 1.
    /// </summary>
    private static float Wealth(int tirage) => tirage < 3
        ? PlayerPrefs.GetFloat("TotalCoins") / new[] { 200, 500, 1000 }[tirage]
        : PlayerPrefs.GetInt(tirage == 3 ? "Alloco" : "DepartRapide");

    [Fact]
    public void TwoBoxesOpenWithTheirRewardsSavedThenBothButtonsHide()
    {
        PlayerPrefs.SetInt("MysteryBox", 2);
        Load("DeathMenu");
        var boxes = Find<MysteryBoxManager>();
        Text text = Find<DeathMenuManager>().mysteryText;
        Assert.Equal("2", text.text);
        Assert.True(boxes.Btn_Mystery.activeSelf);
        // left runs 1 and then 0, the number of boxes still unopened after each click. The three
        // reward prefs are zeroed first, so Wealth measures only the box just opened.
        for (int left = 1; left >= 0; left--)
        {
            PlayerPrefs.SetFloat("TotalCoins", 0);
            PlayerPrefs.SetInt("Alloco", 0);
            PlayerPrefs.SetInt("DepartRapide", 0);
            boxes.OnClickMysteryBox();
            Assert.Equal(left, PlayerPrefs.GetInt("MysteryBox"));
            Assert.Equal(1f, Wealth(boxes.tirage));
            boxes.CloseMystery();
            // The count text is only checked after CloseMystery, so it reflects the remaining
            // boxes at that point.
            Assert.Equal(left.ToString(), text.text);
        }
        Assert.False(boxes.Btn_Mystery.activeSelf);
        Assert.False(boxes.Btn_Mystery2.activeSelf);
    }

    [Fact]
    public void XpPastTheRequirementRaisesTheLevelByOneAndClearsTheFlag()
    {
        PlayerPrefs.SetInt("XP", 130);
        Load("DeathMenu");
        // One second of frames gives the scene time to apply the XP; 130 XP is expected to give
        // level 2, not more.
        Engine.Run(1f);
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.Equal(0, PlayerPrefs.GetInt("isLevelUp"));
    }

    [Fact]
    public void ReplayStartsARunAtOnceWhileTheMenuButtonDoesNot()
    {
        Load("DeathMenu");
        Find<DeathMenuManager>().BackToMenu();
        // LoadScene only records a pending index, which EndFrame applies, so one Step is needed
        // before the active scene is GameScene.
        Engine.Step();
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.False(GameManager.Instance.isGameStarted);
        PlayerPrefs.SetString("LastPlayDate", System.Convert.ToString(System.DateTime.Now.Date));
        Load("DeathMenu");
        Find<DeathMenuManager>().Replay();
        Engine.Step();
        // The second Step is needed because the run is only expected to have started one frame
        // after the scene load.
        Engine.Step();
        Assert.True(GameManager.Instance.isGameStarted);
        Assert.Equal(0, PlayerPrefs.GetInt("RestartBool"));
    }

    [Fact]
    public void TheDeathMenuShowsLeonUntilTheFirstLoadThenTheChosenCharacter()
    {
        PlayerPrefs.SetString("ActualPerso", "Lya");
        Load("DeathMenu");
        // Leon shows although ActualPerso is Lya, because FirstPlay is still unset; the "(Clone)"
        // suffix comes from the prefab being instantiated.
        Assert.Equal("Leon(Clone)", Find<PersoDeathManager>().currentPerso.PersoPrefab.name);
        PlayerPrefs.SetInt("FirstPlay", 1);
        PlayerPrefs.SetString("ActualPerso", "Lya");
        Load("DeathMenu");
        Assert.Equal("Lya(Clone)", Find<PersoDeathManager>().currentPerso.PersoPrefab.name);
    }

    [Fact]
    public void TheRewardedVideoAddsTwoAllocoOnceAndAnInterstitialShowsAfterTwoSeconds()
    {
        Load("GameScene");
        Load("DeathMenu");
        string shown = Output(() =>
        {
            Find<AdScript>().showRewardVideo();
            // 2.1 seconds takes the run just past the two-second delay before the interstitial,
            // whose notice Output captures from the console.
            Engine.Run(2.1f);
        });
        Assert.Equal(2, PlayerPrefs.GetInt("Alloco"));
        // A debug message that has left the origin means the reward notice was moved into view.
        Assert.NotEqual(Vector3.zero, GameObject.Find("DebugMessageRewardVideo").transform.localPosition);
        Assert.Contains("interstitial YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID shown", shown);
    }
}
