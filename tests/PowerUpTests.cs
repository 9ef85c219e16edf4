/*
 * Checks power-ups in a loaded GameScene. One test follows a whole run, stepping the runner to set
 * z positions and reading coin text, jump force, PlayerPrefs counters, the slide bar and the
 * camera offset at each stop. The other starts the slot timers directly and times them with
 * Engine.Run. Values read back come from what each test does, since Play gives every test fresh
 * PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class PowerUpTests : Play
{
    [Fact]
    public void ARunPicksTheMagnetShoesMachetteAllocoAndABoxThenAnObstacleEndsItOnceTheMachetteIsOut()
    {
        Load("GameScene");
        // Opening the shop seeds the power-up durations: the next test reads AimantTime as 12
        // right after it.
        Program.Command("click MainMenuUIScript.ShowPanel_Shop");
        Program.Command("click MainMenuUIScript.Close_Panel Panel_Shop");
        GameManager.Instance.TapToStart();
        GameObject bar = System.Array.Find(Object.FindObjectsOfType<BlockSpawner>(), s => s.type == PieceType.slide).gameObject.GetComponentInChildren<BoxCollider>().gameObject;
        RunTo(30);
        Assert.Equal("4", GameManager.Instance.coinText.text);
        RunTo(57.5f);
        Press(KeyCode.UpArrow);
        RunTo(76);
        Assert.Equal(12f, Runner.jumpForce);
        RunTo(101);
        Assert.Equal(1, PlayerPrefs.GetInt("Alloco"));
        Assert.Equal(1, PlayerPrefs.GetInt("MysteryBox"));
        Assert.Null(GameObject.Find("Test_MysteryBox"));
        RunTo(140);
        Assert.False(GameManager.Instance.IsDead);
        // No slide is pressed, so getting past the bar at z 110 alive relies on it having been
        // switched off.
        Assert.False(bar.activeInHierarchy);
        RunTo(176);
        Assert.Equal(1.5f, GameManager.Instance.camstart.offset.y);
        RunTo(185);
        Assert.Equal(2.5f, GameManager.Instance.camstart.offset.y);
        RunTo(400);
        Assert.True(GameManager.Instance.IsDead);
        Assert.InRange(Runner.transform.position.z, 236, 240);
    }

    [Fact]
    public void EachPowerUpLastsTheTimeThatAFreshInstallSeeds()
    {
        Load("GameScene");
        Program.Command("click MainMenuUIScript.ShowPanel_Shop");
        Assert.Equal(12, PlayerPrefs.GetInt("AimantTime"));
        var slots = GameManager.Instance.GetComponent<SlotPickManager>();
        GameObject coin = GameObject.Find("Coin");
        Vector3 center = Runner.GetComponent<CharacterController>().bounds.center, aside = center + new Vector3(3, 0, 0);
        slots.StartAimant();
        slots.StartLongJump();
        slots.StartMachette();
        coin.transform.position = aside;
        // 0.3 s after StartAimant, the coin three units aside has been pulled onto the runner's
        // center.
        Engine.Run(0.3f);
        Assert.Equal(center, coin.transform.position);
        Assert.Equal(12f, Runner.jumpForce);
        Assert.True(slots.isMachette);
        // At 10.1 s in, jump force and isMachette are back to normal. The coin check below, placed
        // at 12.1 s, shows the pull has ended by then.
        Engine.Run(9.8f);
        Assert.Equal(8.5f, Runner.jumpForce);
        Assert.False(slots.isMachette);
        Engine.Run(2f);
        coin.transform.position = aside;
        Engine.Run(0.3f);
        Assert.Equal(aside, coin.transform.position);
    }
}
