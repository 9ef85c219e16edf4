/*
 * Exercises the main menu of GameScene: the upgrade shop, the character shop, daily rewards, the
 * settings panel and timeline, the audio mixer, and the scene's start-up state. Each test seeds
 * PlayerPrefs such as TotalCoins, loads GameScene, opens panels directly or through
 * Program.Command, and then checks prefs and UI text. Several tests open one panel, spend coins in
 * another and reopen the first, to check what total each panel shows and charges against. The
 * expected prices come from the coin arithmetic in the assertions.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void TheShopUpgradesWithCoinsAndRefusesWithout()
    {
        PlayerPrefs.SetFloat("TotalCoins", 2600);
        Load("GameScene");
        Program.Command("click MainMenuUIScript.ShowPanel_Shop");
        var shop = Find<ShopManager>();
        shop.BuyMagnet();
        Assert.Equal(2, PlayerPrefs.GetInt("levelMagnet"));
        // The first magnet upgrade costs 500: 2600 − 500 = 2100, and the next price shown is 2000.
        Assert.Equal(2100f, PlayerPrefs.GetFloat("TotalCoins"));
        Assert.Equal(14, PlayerPrefs.GetInt("AimantTime"));
        Assert.Equal("2000", shop.txtMagnet.text);
        Assert.Equal("Votre Aimant est passé au niveau 2 !", shop.DebugText.text);
        shop.CloseDebug();
        // The second magnet upgrade costs 2000 and leaves 100 coins, which is too few for the
        // machete.
        shop.BuyMagnet();
        shop.BuyMachette();
        Assert.Equal(1, PlayerPrefs.GetInt("levelMachette"));
        Assert.Equal(100f, PlayerPrefs.GetFloat("TotalCoins"));
        Assert.Equal("Vous n'avez pas les fonds suffisants pour faire cette amélioration !", shop.DebugText.text);
        // The machete's lock stays shown here at the default level; at level 5 (next test) it is
        // hidden.
        Assert.True(shop.UnlockMachette.activeSelf);
        shop.ShowDebugHint("Machette");
        Assert.Equal("La Machette vous permet de détruire les véhicules et obstacles devant vous.", shop.DebugText.text);
    }

    [Fact]
    public void TheLastLevelShowsMaxTheQuickStartCostsFiveThousandAndLevelFiveUnlocksTheMachete()
    {
        PlayerPrefs.SetFloat("TotalCoins", 40000);
        PlayerPrefs.SetInt("Level", 5);
        Load("GameScene");
        Program.Command("click MainMenuUIScript.ShowPanel_Shop");
        var shop = Find<ShopManager>();
        Assert.False(shop.UnlockMachette.activeSelf);
        // The sixth purchase reaches or hits the maximum. The total taxi spend is 27500, as the
        // coin check below shows.
        for (int i = 0; i < 6; i++) shop.BuyTaxi();
        Assert.Equal("Max", shop.txtTaxi.text);
        Assert.Equal(13, PlayerPrefs.GetInt("TaxiTime"));
        Assert.Equal("Bravo, vous avez atteint le niveau maximum pour votre Taxi !", shop.DebugText.text);
        shop.BuyDepartRapide();
        shop.BuyDepartRapide();
        // The two quick starts cost 10000 together, 5000 each, which leaves 40000 − 27500 − 10000
        // = 2500.
        Assert.Equal(40000f - 27500 - 10000, PlayerPrefs.GetFloat("TotalCoins"));
        Assert.Equal("2500", shop.totalCoins.text);
        Assert.Equal(2, PlayerPrefs.GetInt("DepartRapide"));
    }

    [Fact]
    public void ACharacterIsRefusedWithoutCoinsBoughtWithThemThenSelectedAndSpawned()
    {
        PlayerPrefs.SetFloat("TotalCoins", 3000);
        Load("GameScene");
        Find<MainMenuUIScript>().ShowPanel_Perso();
        Engine.Step();
        var shop = Find<PersoShop>();
        Text message = shop.DebugMessage.GetComponentInChildren<Text>();
        shop.SelectCasePerso("Lya");
        // Lya is refused with 3000 coins, so she costs more than that.
        shop.BuyOrSelect();
        Assert.Equal("Vous n'avez pas les fonds suffisants pour acheter ce Perso !", message.text);
        shop.SelectCasePerso("Oroboy");
        Assert.Equal("Spécial", shop.buyOrSelect.text);
        shop.BuyOrSelect();
        Assert.Equal("Connectez-vous à Facebook pour débloquer OroBoy !", message.text);
        shop.SelectCasePerso("SKelly");
        // SKelly costs 2500 (3000 → 500), and the button then offers Select.
        shop.BuyOrSelect();
        Assert.Equal(500f, PlayerPrefs.GetFloat("TotalCoins"));
        Assert.Equal("Select", shop.buyOrSelect.text);
        shop.BuyOrSelect();
        // A frame must pass after selecting before the new character prefab and avatar are
        // spawned.
        Engine.Step();
        Assert.Equal("SKelly", PlayerPrefs.GetString("ActualPerso"));
        var persos = Find<PersoManager>();
        Assert.Equal("SKelly(Clone)", persos.currentPerso.PersoPrefab.name);
        Assert.Equal("SKelly", persos.currentAvatar.sprite.name);
    }

    [Fact]
    public void ACharacterBoughtWhileTheShopIsClosedLeavesTheShopRefusingWhatOnlyTheOldTotalPaid()
    {
        PlayerPrefs.SetFloat("TotalCoins", 2600);
        Load("GameScene");
        var menu = Find<MainMenuUIScript>();
        menu.ShowPanel_Perso();
        Engine.Step();
        Find<PersoShop>().SelectCasePerso("SKelly");
        Find<PersoShop>().BuyOrSelect();
        menu.Close_Panel("Panel_Perso");
        Program.Command("click MainMenuUIScript.ShowPanel_Shop");
        var shop = Find<ShopManager>();
        // The upgrade shop shows the total left after SKelly's 2500 (2600 → 100), and the 500
        // magnet upgrade is refused.
        Assert.Equal("100", shop.totalCoins.text);
        shop.BuyMagnet();
        Assert.Equal(1, PlayerPrefs.GetInt("levelMagnet"));
        Assert.Equal(100f, PlayerPrefs.GetFloat("TotalCoins"));
        Assert.Equal("Vous n'avez pas les fonds suffisants pour faire cette amélioration !", shop.DebugText.text);
    }

    [Fact]
    public void CoinsSpentInTheShopWhileTheCharacterPanelIsHiddenLeaveItRefusingWhatOnlyTheOldTotalPaid()
    {
        PlayerPrefs.SetFloat("TotalCoins", 2600);
        Load("GameScene");
        var menu = Find<MainMenuUIScript>();
        menu.ShowPanel_Perso();
        menu.Close_Panel("Panel_Perso");
        Program.Command("click MainMenuUIScript.ShowPanel_Shop");
        Find<ShopManager>().BuyMagnet();
        menu.Close_Panel("Panel_Shop");
        menu.ShowPanel_Perso();
        var shop = Find<PersoShop>();
        // The character shop shows the total after the 500 magnet upgrade (2600 → 2100), so
        // SKelly's 2500 is refused and nothing is unlocked.
        Assert.Equal("2100", shop.totalCoins.text);
        shop.SelectCasePerso("SKelly");
        shop.BuyOrSelect();
        Assert.Equal("Vous n'avez pas les fonds suffisants pour acheter ce Perso !", shop.DebugMessage.GetComponentInChildren<Text>().text);
        Assert.Equal(2100f, PlayerPrefs.GetFloat("TotalCoins"));
        Assert.Equal(0, PlayerPrefs.GetInt("SKelly_unlock"));
    }

    [Fact]
    public void TheFirstLaunchOpensDayOneWhoseClaimPaysOnce()
    {
        Load("GameScene");
        var daily = Find<DailyQuest>();
        Assert.True(daily.PanelDailyReward.activeSelf);
        Assert.True(daily.collecter01.interactable);
        daily.GetReward01();
        // Day one pays 500 coins, once; afterwards its button is no longer interactable.
        Assert.Equal(500f, PlayerPrefs.GetFloat("TotalCoins"));
        Assert.False(daily.collecter01.interactable);
    }

    [Fact]
    public void TheNextDayGoesOnDayFiveWrapsAndAGapStartsAgain()
    {
        // Builds a date in the same Convert.ToString form of a DateTime that the tests store as
        // LastPlayDate.
        string daysAgo(int n) => Convert.ToString(DateTime.Now.Date.AddDays(-n));
        PlayerPrefs.SetString("LastPlayDate", daysAgo(1));
        PlayerPrefs.SetInt("LastPlayDay", 1);
        PlayerPrefs.SetInt("CumulDay", 4);
        Load("GameScene");
        var daily = Find<DailyQuest>();
        // A play yesterday with CumulDay 4 moves the streak on to day 5.
        Assert.Equal(5, daily.cumulDay);
        Assert.True(daily.collecter05.interactable);
        daily.GetReward05();
        // The day-five reward is 3000 coins, 3 Alloco and 1 DepartRapide.
        Assert.Equal(3000f, PlayerPrefs.GetFloat("TotalCoins"));
        Assert.Equal(3, PlayerPrefs.GetInt("Alloco"));
        Assert.Equal(1, PlayerPrefs.GetInt("DepartRapide"));
        daily.Close_Daily();
        Load("GameScene");
        // Reloading on the same day does not reopen the panel.
        Assert.False(Find<DailyQuest>().PanelDailyReward.activeSelf);
        PlayerPrefs.SetString("LastPlayDate", daysAgo(1));
        Load("GameScene");
        Assert.True(Find<DailyQuest>().collecter01.interactable);
        PlayerPrefs.SetString("LastPlayDate", daysAgo(1));
        PlayerPrefs.SetInt("CumulDay", 5);
        Load("GameScene");
        // Yesterday's play after day 5 wraps the streak back to day 1.
        Assert.Equal(1, Find<DailyQuest>().cumulDay);
        PlayerPrefs.SetString("LastPlayDate", daysAgo(3));
        PlayerPrefs.SetInt("CumulDay", 3);
        Load("GameScene");
        // A three-day gap restarts the streak at 1 whatever CumulDay held.
        Assert.Equal(1, Find<DailyQuest>().cumulDay);
    }

    [Fact]
    public void PanelsPauseTheTimelineAndThePortraitOrientationMovesTheCamera()
    {
        Load("GameScene");
        var menu = Find<MainMenuUIScript>();
        var timeline = GameManager.Instance.Timeline.GetComponent<PlayableDirector>();
        menu.ShowPanel_Settings();
        Assert.Equal(PlayState.Paused, timeline.state);
        // The command sets a dropdown's value to 1, which fires its listeners and saves portrait
        // orientation.
        Program.Command("click CourirDropDown.value 1");
        Assert.Equal(1, PlayerPrefs.GetInt("OrientationType"));
        Assert.Equal(new Vector3(0, 3.25f, -2.25f), GameManager.Instance.camstart.offset);
        menu.Close_Panel("Panel_Settings");
        Assert.False(menu.Panel_Settings.activeSelf);
        Assert.Equal(PlayState.Playing, timeline.state);
    }

    [Fact]
    public void VolumesReachTheMixerInDecibelsAndLastAndNamedSoundsPlay()
    {
        Load("GameScene");
        var mix = Find<MixManager>();
        mix.SetVolumeSound(0.5f);
        mix.DisabeSound(false);
        Scenes.Mixer.GetFloat("VolumeSounds", out float sounds);
        // A volume of 0.5 reaches the mixer as 20 · log10(0.5) ≈ −6.02 dB.
        Assert.Equal(-6.02f, sounds, 2);
        Load("GameScene");
        Scenes.Mixer.GetFloat("VolumeMaster", out float master);
        // After a reload, the muted master and the 0.5 slider come back from what the scripts
        // saved.
        Assert.Equal(-77.08f, master, 2);
        Assert.False(Find<MixManager>().masterToogle.isOn);
        Assert.Equal(0.5f, Find<MixManager>().volumeSlider.value);
        var audio = Find<AudioManager>();
        audio.Play("Coin");
        Assert.True(Array.Find(audio.sounds, s => s.name == "Coin").source.isPlaying);
        // An unknown name prints "Sound: " + name + "not found", with no space before "not".
        Assert.Contains("Sound: Nopenot found", Output(() => audio.Play("Nope")));
    }

    [Fact]
    public void TheSceneStartSetsIdleSkyParticlesAndFrameRateAndADanceIsAPulse()
    {
        PlayerPrefs.SetInt("FirstPlayPerso", 1);
        PlayerPrefs.SetString("ActualPerso", "Oroboy");
        Load("GameScene");
        var anim = Runner.GetComponent<Animator>();
        // Oroboy is character number 4, and RandomizeIdle falls in 0..3.
        Assert.Equal(4, anim.GetInteger("NumeroPerso"));
        Assert.InRange(anim.GetInteger("RandomizeIdle"), 0, 3);
        var sky = Find<SkyboxManager>();
        // The first reflection probe is active only when the first skybox is chosen, and exactly
        // one probe is active.
        Assert.Equal(RenderSettings.skybox == sky.sky01, sky.refProb01.activeSelf);
        Assert.NotEqual(sky.refProb01.activeSelf, sky.refProb02.activeSelf);
        Assert.All(Find<ParticleManager>().Particles, p => Assert.False(p.activeSelf));
        Assert.Equal(60, Application.targetFrameRate);
        Find<DanseManager>().Danse2();
        Assert.Equal(2, anim.GetInteger("DanseNum"));
        Engine.Run(0.2f);
        // Danse2 sets DanseNum to 2, and within 0.2 s it is back to 0, so the value acts as a
        // one-off pulse.
        Assert.Equal(0, anim.GetInteger("DanseNum"));
    }
}
