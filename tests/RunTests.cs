/*
 * Plays GameScene runs started by the tap, steering with Press, Program.Command and RunTo and
 * letting time pass with Engine.Run. Each test then checks coins, where and when the run ends, the
 * struggle with the chaser held in currentZekino, lane limits or sliding. Lanes run from 0 to 2
 * with lane 1 in the middle, as the edge test shows at x -2 and 2. Saved scores are read straight
 * from PlayerPrefs, which start empty in each test.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RunTests : Play
{
    [Fact]
    public void ATouchedCoinCountsHidesAndIsBackSixAndAHalfSecondsLater()
    {
        StartRun();
        GameObject coin = GameObject.Find("Coin");
        RunTo(10.5f);
        Assert.Equal("1", GameManager.Instance.coinText.text);
        Assert.False(coin.activeSelf);
        // The pickup happened at a step before the one reaching z 10.5, so these 6.4 s plus those
        // steps reach the 6.5 s return.
        Engine.Run(6.4f);
        Assert.True(coin.activeSelf);
    }

    [Fact]
    public void ARunOfCoinsALaneChangeAndAJumpEndsInTheDeathMenuWithItsScoresSaved()
    {
        StartRun();
        RunTo(13);
        Program.Command("LeftArrow");
        RunTo(57.5f);
        Program.Command("UpArrow");
        RunTo(62);
        Assert.False(GameManager.Instance.IsDead);
        RunTo(200);
        Assert.True(GameManager.Instance.IsDead);
        // Without a slide, the run ends just short of the bar centered at z 110.
        Assert.InRange(Runner.transform.position.z, 108, 110);
        int score = int.Parse(GameManager.Instance.scoreText.text);
        // About 3 s after death the DeathMenu scene is active, with the three coins and the final
        // score already stored.
        Engine.Run(3.1f);
        Assert.Equal("DeathMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(3f, PlayerPrefs.GetFloat("TotalCoins"));
        Assert.Equal(score, PlayerPrefs.GetInt("XP"));
        Assert.True(score > 13);
    }

    [Fact]
    public void AStruggleHurtsAndASecondOneWithinFiveSecondsEndsTheRunCarriedAway()
    {
        StartRun();
        RunTo(37);
        Press(KeyCode.RightArrow);
        Engine.Run(0.5f);
        // A right press in the struggle zone counts a struggle but leaves the runner in the middle
        // lane, with the chaser parented to it.
        Assert.Equal(1, Runner.nbStruggles);
        Assert.Equal(1, Runner.desiredLane);
        Assert.False(GameManager.Instance.IsDead);
        Assert.Equal(Runner.transform, Runner.currentZekino.transform.parent);
        // A second press within five seconds ends the run, hanging the runner under the
        // playerRamasse child of the chaser.
        Press(KeyCode.RightArrow);
        Engine.Run(1.5f);
        Assert.True(GameManager.Instance.IsDead);
        Assert.Equal("playerRamasse", Runner.transform.parent.name);
        Assert.Equal(Runner.currentZekino.transform, Runner.transform.parent.parent);
    }

    [Fact]
    public void WithoutASecondStruggleTheCountResetsAfterFiveSecondsAndTheChaserLeaves()
    {
        StartRun();
        RunTo(37);
        Press(KeyCode.RightArrow);
        Engine.Run(0.5f);
        GameObject chaser = Runner.currentZekino;
        Assert.Equal(Runner.transform, chaser.transform.parent);
        RunTo(57.5f);
        Press(KeyCode.UpArrow);
        RunTo(80);
        Assert.Equal(0, Runner.nbStruggles);
        Assert.False(GameManager.Instance.IsDead);
        Assert.Null(chaser.transform.parent);
        Engine.Run(2f);
        // The overloaded == on UnityEngine.Object treats a destroyed object as null, which a plain
        // reference check such as Assert.Null would not.
        Assert.True(chaser == null);
        Engine.Run(3f);
        Assert.False(GameManager.Instance.isGameStarted);
        Assert.True(PlayerPrefs.HasKey("XP"));
    }

    [Fact]
    public void OnceTheChaserLeftTheDecorWallEndsTheRunWithItsScoresSaved()
    {
        StartRun();
        RunTo(37);
        Press(KeyCode.RightArrow);
        RunTo(57.5f);
        Press(KeyCode.UpArrow);
        RunTo(107.5f);
        Press(KeyCode.DownArrow);
        // A lane change at each of these z positions keeps the runner alive until the run stops
        // near z 300.
        foreach (var (z, key) in new[] { (113f, KeyCode.RightArrow), (212f, KeyCode.LeftArrow), (225f, KeyCode.RightArrow), (245f, KeyCode.LeftArrow) })
        {
            RunTo(z);
            Press(key);
        }
        Engine.Run(8f);
        Assert.InRange(Runner.transform.position.z, 298, 300);
        Assert.False(GameManager.Instance.isGameStarted);
        Assert.True(PlayerPrefs.HasKey("XP"));
    }

    [Fact]
    public void LaneChangesByKeyOrSwipeStopAtTheEdges()
    {
        StartRun();
        Press(KeyCode.LeftArrow);
        Program.Command("swipe left");
        Assert.Equal(0, Runner.desiredLane);
        Engine.Run(2f);
        // The last argument rounds to one decimal place. The camera follows to -1.5 while the
        // runner stands at -2.
        Assert.Equal(-2f, Runner.transform.position.x, 1);
        Assert.Equal(-1.5f, GameManager.Instance.camstart.transform.position.x, 1);
        // Three right swipes from lane 0 stop at lane 2.
        for (int i = 0; i < 3; i++) Program.Command("swipe right");
        Engine.Run(1f);
        Assert.Equal(2, Runner.desiredLane);
        Assert.Equal(2f, Runner.transform.position.x, 1);
    }

    [Fact]
    public void ASlidePassesUnderTheBarAndAMovingObstacleThrowsTheRunnerUp()
    {
        StartRun();
        Press(KeyCode.LeftArrow);
        RunTo(57.5f);
        Press(KeyCode.UpArrow);
        RunTo(107.5f);
        Press(KeyCode.DownArrow);
        RunTo(200);
        Assert.True(GameManager.Instance.IsDead);
        Assert.InRange(Runner.transform.position.z, 149, 150);
        Engine.Run(0.4f);
        // The moving obstacle has thrown the runner to a height of 5 within 0.4 s of the death.
        Assert.Equal(5f, Runner.transform.position.y, 2);
    }

    [Fact]
    public void ASlideShrinksTheRunnerForOneSecond()
    {
        StartRun();
        var controller = Runner.GetComponent<CharacterController>();
        Press(KeyCode.DownArrow);
        Assert.True(Runner.isSliding);
        // Sliding divides the controller height by 2.2, so 2 becomes about 0.909.
        Assert.Equal(2f / 2.2f, controller.height, 3);
        Engine.Run(1.05f);
        Assert.False(Runner.isSliding);
        Assert.Equal(2f, controller.height, 3);
    }
}
