/*
 * Each test begins from the base fixture's fresh engine with the main scene already open, then
 * acts as a player would: it clicks buttons, sends touches or calls the few helpers that set up a
 * round, and it steps frames or game time. It then asserts on scene objects, texts, the saved
 * values and the lines the engine writes to the shared log. Saved values outlive Restart within
 * one test, so several tests check that a choice survives a relaunch. Tests that need a different
 * save reopen the scene through a setup callback, because values are read when the scene starts.
 */
using System.Collections.Generic;
using System.Linq;
using EasyMobile;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>One test per job, driving the real scenes as a player would.</summary>
public class Jobs : Game
{
    [Fact]
    public void SplashAppliesASavedMuteThenOpensTheMainSceneAfterFiveSeconds()
    {
        // The setup runs before the scene loads, so the splash reads the saved -80 at start;
        // checking the mixer after only the first two frames shows it was applied straight away.
        Open(Scenes.Splash, () => PlayerPrefs.SetFloat("Volume", -80));
        Resources.Load<AudioMixer>("Audio/MainMixer").GetFloat("Volume", out float volume);
        Assert.Equal(-80, volume);
        // The two runs bracket the switch: after 4.9 s no Game Manager exists yet, and by 5.1 s
        // the main scene has loaded it.
        Run(4.9f);
        Assert.Null(Find("Game Manager"));
        Run(0.2f);
        Assert.NotNull(Find("Game Manager"));
    }

    [Fact]
    public void MainMenuShowsSavedCoinsBestScoreNoAdsAndTheTwoStartingChallenges()
    {
        // The base constructor already opened the scene with an empty save, so it is opened again
        // after these values are written.
        Open(setup: () =>
        {
            PlayerPrefsElite.SetInt("Coins", 42);
            PlayerPrefsElite.SetInt("HighScore", 77);
            PlayerPrefsElite.SetInt("NoAdsBought", 1);
        });
        Assert.False(Shown("End_Menu"));
        var start = Get<ParticleSystem>("Background_PS").main.startColor;
        // Each entry of the manager's colors is a "min;max" pair of hex colours, and Html turns
        // each channel into two hex digits, so a channel of 1 becomes FF.
        Assert.Contains(Manager.colors, pair => pair == Html(start.colorMin) + ";" + Html(start.colorMax));
        Assert.False(Get<Button>("NoAds_Btn").interactable);
        Assert.Equal("42", Text("Coins_Txt"));
        // The best score sits on a second line under the word BEST.
        Assert.Equal("BEST\n77", Text("HighScore_Txt"));
        Assert.Equal(new[] { "Kill 10 creeps", "Play 3 games" }, Challenges());
    }

    [Fact]
    public void PlayStartsWaveOneWithItsBannerTutorialAndFormulaCreepsInPacks()
    {
        Play(w => w.speed = 0);   // creeps stay where they drop, so the whole wave can be counted
        Assert.True(Shown("Wave_Txt"));
        Assert.Equal("WAVE 1", Text("Wave_Txt"));
        Assert.True(Shown("Tutorial(Clone)"));
        // Packs steps 600 frames and counts each creep only the first time it appears, so creeps
        // that stay put are not counted twice.
        var packs = Packs(10);
        // Within ten seconds the wave banner has gone again.
        Assert.False(Shown("Wave_Txt"));
        // round(0.8 * 1 + 6) USB creeps, no iPods or computers yet: in packs of 3 to 5, leftovers alone.
        Assert.Equal(7, packs.Sum(p => p.size));
        Assert.All(packs, p => Assert.Equal("Mp3_Creep", p.name));
        // Packs hold 1, 3, 4 or 5 creeps, never 2, and at least one pack holds three or more, so
        // the wave is not dropped one creep at a time.
        Assert.All(packs, p => Assert.Contains(p.size, new[] { 1, 3, 4, 5 }));
        Assert.Contains(packs, p => p.size >= 3);
    }

    [Fact]
    public void SwipeThrowsVinylsThatKillACreepAfterItsLifeAndAChargedOneHitsHarder()
    {
        LoneComputer();
        Resources.Load<GameObject>("Prefabs/Creeps/Computer_Creep").GetComponent<PathFindingCreep>().life = 1;   // the type sets 5
        Play();
        // The lone creep takes some frames to drop in, so the test waits before picking it.
        Assert.True(Until(() => Creeps().Count == 1));
        var creep = Creeps("Computer_Creep").Single();
        var bar = creep.transform.Find("HealthBar");
        Throw(creep, charged: true);
        // If the bar is read as life over the type's 5, the charged vinyl takes 3 and a plain one
        // takes 1. That gives 0.4, then 0.2, and the third throw ends the creep.
        Assert.Equal(0.4f, bar.localScale.x, 3);
        Throw(creep);
        Assert.Equal(0.2f, bar.localScale.x, 3);
        // A hit that does not kill saves nothing.
        Assert.Equal(0, Saved("nbCreepKills"));
        // The last vinyl gets a full second so the kill and its score land before the checks.
        Throw(creep, seconds: 1);
        Assert.False(creep);
        // The score of 3 is the computer creep's worth.
        Assert.Equal("3", Text("Score_txt"));
        Assert.Equal(1, Saved("nbCreepKills"));
        // One kill raises both the per-round challenge counter and the lifetime counter.
        Assert.Equal(1, Saved("totalCreepKills"));
    }

    [Fact]
    public void CreepReachingThePlaygroundEdgeCostsAHeart()
    {
        Play();
        // A round starts with three of the five hearts. Nothing is thrown here, so the first creep
        // through takes one heart.
        Assert.Equal("FFFEE", Hearts());
        Assert.True(Until(() => Player.myHealth < 3));
        Assert.Equal(2, Player.myHealth);
        Assert.Equal("FFEEE", Hearts());
    }

    [Fact]
    public void ShowListsEachCreepAtItsPixelAndTheHeartsLeft()
    {
        Play();
        Assert.True(Until(() => Creeps().Any()));
        var creep = Lowest();
        var at = Pixel(creep.transform.position);
        // The command writes its lines through Engine.Log, which the base fixture points at this
        // test's log.
        Commands.Run("show");
        // Positions use Pixel, rounded: a creep at world (1, 2) is listed at 732 1344.
        Assert.Contains($"Mp3_Creep at {Mathf.Round(at.x)} {Mathf.Round(at.y)}", log);
        // The heart count is always the last line the command writes.
        Assert.Equal("hearts: 3", log.Last());
        Assert.True(Until(() => Player.myHealth < 3));
        Commands.Run("show");
        Assert.Equal("hearts: 2", log.Last());
    }

    [Fact]
    public void HitsInARowThenTheTimeoutAddTheComboBonusAndShowIt()
    {
        LoneComputer();
        Play();
        Assert.True(Until(() => Creeps().Count == 1));
        var creep = Creeps().Single();
        Throw(creep);
        Run(1);
        // A single hit earns nothing once the timeout passes.
        Assert.Equal("", Text("Combo_Txt"));
        Assert.Equal("0", Text("Score_txt"));
        // Four hits in all stay under the creep's life of 5, so the creep survives and only the
        // combo can change the score.
        for (int i = 0; i < 3; i++) Throw(creep);
        Assert.Equal("", Text("Combo_Txt"));
        Run(1.5f);
        // The combo shows nothing while hits keep coming; after the timeout a combo of 2 and a
        // bonus of 1 land together.
        Assert.Equal("COMBO: 2", Text("Combo_Txt"));
        Assert.True(Shown("AddScore_Txt"));
        Assert.Equal("+1", Text("AddScore_Txt"));
        Assert.Equal("1", Text("Score_txt"));
    }

    [Fact]
    public void BossComesOnItsWaveAndKillingItCountsItAndStartsTheNextWave()
    {
        BossAlone();
        Play();
        Assert.True(Until(() => Creeps().Count == 1));
        var boss = Creeps().Single();
        // The boss creep is a child of the object tagged Boss.
        Assert.Equal("Boss", boss.transform.parent.tag);
        // The name is read now, while the boss still exists, because it picks the achievement at
        // the end.
        string name = boss.GetComponent<PathFindingCreep>().name;
        // A very long timeout keeps the combo running, so no combo bonus is added to the score
        // checked below.
        Get<ComboController>("Score_Panel").comboTimeOut = 1000;
        // It sidesteps, so some vinyls miss: throw until it is down, breaking its lasers first.
        for (int i = 0; i < 100 && boss.GetComponent<Collider2D>().enabled; i++) Throw(Lasers().FirstOrDefault() ?? boss, seconds: 0.3f);
        // 10 for the boss, counted once as a boss kill and once as a creep kill.
        Assert.Equal("20", Text("Score_txt"));
        // The next wave's banner must appear within five seconds of the kill.
        Assert.True(Until(() => Shown("Wave_Txt") && Text("Wave_Txt") == "WAVE 2", 5));
        Assert.Equal(1, Saved("nbBossKills"));
        // The two arrays run in parallel, so the boss's position in the first picks its
        // achievement in the second. A name not in the list gives -1, and the lookup then throws
        // and fails the test.
        var achievement = new[] { "Smartphone", "Hifi", "Dancer", "Guetta" }.ToList().IndexOf(name);
        Assert.True(GameServiceManager.IsUnlocked(new[] { "Who You Gonna Call?", "Easy HiFi", "Earth Shaker", "Play Hard" }[achievement]));
    }

    [Fact]
    public void BossLasersGoOnAfterAHitCostAHeartAtThePlayerAndBreakOnAVinyl()
    {
        BossAlone();
        Play();
        Assert.True(Until(() => Creeps().Count == 1));
        var boss = Creeps().Single().GetComponent<PathFindingCreep>();
        var bar = boss.transform.Find("HealthBar").gameObject;   // shown from the first hit on
        // The bar stays hidden until the first hit, and the boss may sidestep, so the test allows
        // up to ten throws.
        for (int i = 0; i < 10 && !bar.activeSelf; i++) Throw(boss.gameObject);
        Assert.True(bar.activeSelf);
        // An attack begun before the hit still fires: break what is left, then only new attacks fire.
        Run(boss.attackWaitTime / boss.GetComponent<Animator>().speed);
        // Waiting the attack time divided by the animator speed (2 s at speed 2 is 1 s) lets any
        // attack begun before the hit fire.
        var old = Lasers();
        // Throwing with no wait sends a vinyl at every old laser before any of them lands.
        foreach (var laser in old) Throw(laser, seconds: 0);
        Assert.True(Until(() => Lasers().Except(old).Any(), 5));
        var first = Lasers().Except(old).First();
        int health = Player.myHealth;
        Assert.True(Until(() => !first, 5));
        // A laser left alone costs exactly one heart when it reaches the player.
        Assert.Equal(health - 1, Player.myHealth);
        Assert.True(Until(() => Lasers().Any()));
        var second = Lasers().First();
        health = Player.myHealth;
        Throw(second, seconds: 0);
        Assert.True(Until(() => !second, 0.5f));
        Assert.NotNull(Find("LazerDestroyedParticles(Clone)"));
        Assert.Null(Find("vinyl(Clone)"));
        // A laser broken by a vinyl leaves its particles, takes the vinyl with it and costs no
        // heart.
        Assert.Equal(health, Player.myHealth);
    }

    [Fact]
    public void BombAndFreezeFillTheSlotsThenHitEveryCreepOrStopThemForThreeSeconds()
    {
        Play();
        Tap(Drop("Bomb"));
        Tap(Drop("Freeze"));
        // Tapping a drop fills a slot: the bomb goes to the left slot and the freeze to the right.
        Assert.Equal("nuke_noframe", Get<Image>("Slot_Left_Img").sprite.name);
        Assert.Equal("freeze_noframe", Get<Image>("Slot_Right_Img").sprite.name);
        Assert.True(Until(() => Creeps().Any()));
        var creeps = Creeps();
        var at = creeps.Select(c => c.transform.position).ToList();
        Assert.True(Click("PowerUp_Right"));
        Run(2.9f);
        // Frozen creeps keep their exact positions for just under three seconds and show the
        // frozen sprite.
        Assert.Equal(at, creeps.Select(c => c.transform.position));
        Assert.Equal("frozen", creeps[0].transform.Find("Mp3_Sprite").GetComponent<SpriteRenderer>().sprite.name);
        Run(0.2f);
        // By 3.1 s they move again.
        Assert.NotEqual(at, creeps.Select(c => c.transform.position));
        // The list is taken again, because new creeps may have dropped while the others were
        // frozen.
        creeps = Creeps();
        Assert.True(Click("PowerUp_Left"));
        Run(0.7f);
        Assert.All(creeps, c => Assert.False(c));
        // The bomb kills every creep on screen, and the score rises by one for each, all of them
        // USB creeps in wave 1.
        Assert.Equal(creeps.Count, Waves.scoreCount);
        Assert.False(Get<Image>("Slot_Left_Img").enabled);
        Assert.False(Get<Button>("PowerUp_Left").enabled);
        // After use the slot's image and button are switched off, so a second click finds no
        // active button.
        Assert.False(Click("PowerUp_Left"));
    }

    [Fact]
    public void LifeCoinGivesBackAHeartUpToFive()
    {
        LoneComputer();
        Play();
        // With wave 1 a single creep, health settles at two before the coins are tapped.
        Assert.True(Until(() => Player.myHealth == 2));
        Tap(Drop("Life"));
        Assert.Equal(3, Player.myHealth);
        Assert.Equal("FFFEE", Hearts());
        for (int i = 0; i < 3; i++) Tap(Drop("Life"));
        // Three more coins would make 6, but health stops at five.
        Assert.Equal(5, Player.myHealth);
        Assert.Equal("FFFFF", Hearts());
    }

    [Fact]
    public void RunningOutOrClosingTheSecondChanceEndsTheRoundWithBestScoreAndCoins()
    {
        Play();
        Waves.scoreCount = 57;   // a score worth 5 coins, without playing it out
        Assert.True(Until(() => Shown("SecondChance_Menu")));
        Assert.False(Player.coin_Btn.interactable);   // no coins for the price of 50
        // The offer lasts about three seconds: the round has not ended at 2.9 s, and it ends
        // within two more.
        Run(2.9f);
        Assert.False(Shown("End_Menu"));
        Assert.True(Until(() => Shown("End_Menu"), 2));
        Run(1.2f);
        Assert.Equal("57", Text("End_Score_Txt"));
        Assert.Equal("BEST\n57", Text("HighScore_Txt"));
        Assert.Equal(57, Saved("HighScore"));
        // A score of 57 pays 5 coins, which are both saved and shown.
        Assert.Equal("5", Text("Coins_Txt"));
        Assert.Equal(5, Saved("Coins"));
        Assert.Equal(57, GameServiceManager.BestScore("Best Score"));
        // Normal speed is back once the round has ended.
        Assert.Equal(1, Time.timeScale);
        // A second round: no new tutorial; closing the offer ends it; a lower score keeps the best.
        Play();
        // Only one tutorial exists after two rounds, since the second round adds none.
        Assert.Single(Engine.SceneObjects(), g => g.name == "Tutorial(Clone)");
        Assert.True(Until(() => Shown("SecondChance_Menu")));
        Assert.True(Click("Close_SecondChance_Btn"));
        Assert.True(Until(() => Shown("End_Menu"), 1.5f));
        Assert.Equal("BEST\n57", Text("HighScore_Txt"));
        Assert.Equal(57, Saved("HighScore"));
    }

    [Fact]
    public void PayingCoinsContinuesTheWaveWithOneHeart()
    {
        // 60 coins less the price of 50 leaves the 10 checked below.
        Open(setup: () => PlayerPrefsElite.SetInt("Coins", 60));
        Play();
        Assert.True(Until(() => Shown("SecondChance_Menu")));
        Assert.True(Click("Coin_Btn"));
        Run(0.1f);
        Assert.False(Shown("SecondChance_Menu"));
        Assert.Equal(1, Player.myHealth);
        Assert.Equal("FEEEE", Hearts());
        Assert.Equal(10, Saved("Coins"));
        Assert.Equal("10", Text("Coins_Txt"));
        Assert.Equal(1, Time.timeScale);
        // Paying continues the same wave; it does not start a new one.
        Assert.Equal("WAVE 1", Text("Wave_Txt"));
        Assert.True(Until(() => Creeps().Any(), 4));
    }

    [Fact]
    public void WatchingAnAdWaitsForReplayThenContinues()
    {
        Play();
        Assert.True(Until(() => Shown("SecondChance_Menu")));
        Assert.True(Click("WatchAds_Btn"));
        Assert.Contains("[Ads] rewarded video shown", log);
        Assert.True(Shown("Replay_Panel"));
        // While the replay panel is up the round waits: after three seconds there is no end menu
        // and no creep.
        Run(3);
        Assert.False(Shown("End_Menu"));
        Assert.Empty(Creeps());
        Assert.True(Click("Replay_Btn"));
        Run(0.1f);
        Assert.False(Shown("Replay_Panel"));
        Assert.Equal(1, Player.myHealth);
        // Replay continues the round with one heart, and creeps come back within four seconds.
        Assert.True(Until(() => Creeps().Any(), 4));
    }

    [Fact]
    public void ChallengeProgressIsCountedAtTheEndOfARound()
    {
        Get<ChallengesManager>("Game Manager").AddGameCount();   // nothing in the scene calls it
        Play();
        Assert.True(Until(() => Creeps().Any()));
        Throw(Lowest());
        Assert.Equal(1, Saved("nbCreepKills"));
        // The kill is saved at once, but challenge progress stays at zero until the round ends.
        Assert.Equal(new[] { "0", "0" }, Progress());
        Assert.True(Until(() => Shown("End_Menu")));
        // The games count is 2: the call above plus the end of this round. The kill bar shows 1 of
        // 10, so its size is 0.1.
        Assert.Equal(new[] { "1", "2" }, Progress());
        Assert.Equal(0.1f, Item(0).transform.Find("ProgressBar").GetComponent<Scrollbar>().size, 3);
    }

    [Fact]
    public void FinishedChallengeNotifiesAndClickingItPaysItsGiftAndBringsTheNextForGood()
    {
        // The cheat button completes the first challenge.
        Assert.True(Click("Cheat1_Btn"));
        Assert.Null(Item(0).transform.Find("ProgressBar"));
        // A completed item loses its progress bar and takes the completed background.
        Assert.Equal("complete_challenge_bg", Item(0).GetComponent<Image>().sprite.name);
        Run(1.1f);
        // The notification carries the challenge's own text and appears about a second later.
        Assert.Equal("Kill 10 creeps", Find("Notification(Clone)").transform.Find("Text").GetComponent<Text>().text);
        Assert.True(Shown("Challenge_Badge"));
        Assert.True(Engine.Click(Item(0)));
        Frames(1);
        // Clicking the completed item pays its gift of 20 coins.
        Assert.Equal(20, Saved("Coins"));
        Assert.Equal("20", Text("Coins_Txt"));
        Assert.False(Shown("Challenge_Badge"));
        // The next challenge joins the end of the list.
        Assert.Equal(new[] { "Play 3 games", "Score 50 in one game" }, Challenges());
        Restart();
        // After a relaunch both challenges are kept, and this test pins the order in which they
        // load.
        Assert.Equal(new[] { "Score 50 in one game", "Play 3 games" }, Challenges());
        Assert.Equal("20", Text("Coins_Txt"));
    }

    [Fact]
    public void AdButtonPaysItsRewardThenCoolsDownEvenAfterARestart()
    {
        Assert.Equal("Watch Ads", Text("Ad_Timer_Txt"));
        Assert.True(Click("Ad_Btn"));
        Assert.Contains("[Ads] video shown", log);
        Assert.Equal(20, Saved("Coins"));
        Assert.Equal("20", Text("Coins_Txt"));
        // The countdown reads hours, minutes and seconds with a trailing space. It may show 4 or 5
        // minutes, depending on when the frame falls.
        Assert.Matches(@"^0h 0[45]m \d+s $", Text("Ad_Timer_Txt"));
        Assert.False(Click("Ad_Btn"));
        Restart();
        // The cooldown is saved, so after a relaunch the button is still off and pays nothing.
        Assert.False(Click("Ad_Btn"));
        Assert.Equal(20, Saved("Coins"));
        Assert.Matches(@"^0h 0[45]m \d+s $", Text("Ad_Timer_Txt"));
    }

    [Fact]
    public void SignInGiftPaysOnceAndShowsTheCoins()
    {
        Assert.True(Click("FbGift_Btn"));
        Assert.Equal(100, Saved("Coins"));
        // The gift button hides itself once it has paid, and stays hidden after a relaunch.
        Assert.False(Shown("FbGift_Btn"));
        Assert.Equal("100", Text("Coins_Txt"));
        Restart();
        Assert.False(Shown("FbGift_Btn"));
        Assert.Equal(100, Saved("Coins"));
    }

    [Fact]
    public void MuteButtonSwitchesTheMixerAndSpriteAndTheChoiceIsKept()
    {
        Assert.True(Click("SoundOn_Btn"));
        // Muting sets the mixer to -80 and switches both the normal and the pressed sprites.
        Assert.Equal(-80, Volume());
        Assert.Equal("sound_off_btn", Get<Image>("SoundOn_Btn").sprite.name);
        Assert.Equal("sound_off_btn_pressed", Get<Button>("SoundOn_Btn").spriteState.pressedSprite.name);
        Restart();
        Assert.Equal(-80, Volume());
        Assert.Equal("sound_off_btn", Get<Image>("SoundOn_Btn").sprite.name);
        Assert.True(Click("SoundOn_Btn"));
        Assert.Equal(0, Volume());
        Assert.Equal("sound_on_btn", Get<Image>("SoundOn_Btn").sprite.name);
        Assert.Equal("sound_on_btn_pressed", Get<Button>("SoundOn_Btn").spriteState.pressedSprite.name);
        // The default of 1 tells a saved 0 apart from a missing key, so this proves unmuting saved
        // its choice.
        Assert.Equal(0, PlayerPrefs.GetFloat("Volume", 1));
    }

    [Fact]
    public void WebAndMusicLinksOpenTheirAddresses()
    {
        Assert.True(Click("Web_Btn"));
        Assert.True(Click("Music_Btn"));
        // Each link click writes one OpenURL line, in click order.
        Assert.Equal(new[] { "OpenURL: http://artist-site.example/", "OpenURL: http://music-page.example/" },
            log.Where(l => l.StartsWith("OpenURL")));
    }

    static string Tab()
    {
        // Exactly one of the three lists may be visible, and the tab strip's sprite must name that
        // same list.
        var shown = new[] { "Coins", "Vinyls", "Musics" }.Where(n => Shown(n + "_List")).ToList();
        Assert.Single(shown);
        Assert.Equal("tabs_" + shown[0].ToLower(), Get<Image>("Shop_Tabs").sprite.name);
        return shown[0].ToLower();
    }

    [Fact]
    public void ShopOpensOnCoinsAndItsTabsSwitchTheList()
    {
        Assert.True(Click("Shop_Btn"));
        Assert.Equal("coins", Tab());
        Assert.True(Click("Vinyls_Tab_Btn"));
        Assert.Equal("vinyls", Tab());
        // The scroll view's content is swapped to the chosen list, so that list is the one that
        // scrolls.
        Assert.Equal("Vinyls_List", Get<ScrollRect>("Shop").content.name);
        Assert.True(Click("Musics_Tab_Btn"));
        Assert.Equal("musics", Tab());
        Assert.Equal("Musics_List", Get<ScrollRect>("Shop").content.name);
        Assert.True(Click("Close_Shop_Btn"));
        Assert.True(Click("Shop_Btn"));
        // Closing and reopening the shop brings back the coins tab whatever tab was left open.
        Assert.Equal("coins", Tab());
    }

    [Fact]
    public void ShopShowsTheStoreProductsAndOnlyPaidPurchasesAddCoinsOrRemoveAds()
    {
        Assert.True(Click("Shop_Btn"));
        Assert.Equal(new[] { "FISTFUL OF COINS", "POUCH OF COINS", "BUCKET OF COINS", "CHEST OF COINS", "WAGON OF COINS" },
            Enumerable.Range(1, 5).Select(i => Text("Pack" + i + "_Name_Txt")));
        Assert.Equal("", Text("Pack1_Price_Txt"));
        Assert.True(Click("Pack1_Btn"));
        // By default payments are declined: the failure is logged and no coins are added.
        Assert.Contains(log, l => l.Contains("OnPurchaseFailed") && l.Contains("PaymentDeclined"));
        Assert.Equal(0, Saved("Coins"));
        UnityPurchasing.PaymentsAccepted = true;
        Assert.True(Click("Pack2_Btn"));
        // With payments accepted, the second pack adds 250 coins.
        Assert.Equal(250, Saved("Coins"));
        Assert.Equal("250", Text("Coins_Txt"));
        Assert.True(Click("NoAds_Btn"));
        Assert.Equal(1, Saved("NoAdsBought"));
        Assert.False(Get<Button>("NoAds_Btn").interactable);
        Assert.True(Click("Restore_Btn"));
        // Restoring is not supported here, and the failure is only logged.
        Assert.Contains(log, l => l.StartsWith("RestorePurchases FAIL. Not supported on this platform"));
        Restart();
        // The no-ads purchase is saved and still disables its button after a relaunch.
        Assert.False(Get<Button>("NoAds_Btn").interactable);
    }

    [Fact]
    public void LikeTilePaysOnceThenBecomesAnAdWithItsRewardAndCooldown()
    {
        Assert.True(Click("Shop_Btn"));
        Assert.Equal("Like", Text("Like_Label"));
        Assert.True(Click("Like_Btn"));
        Assert.Contains("OpenURL: http://social-page.example/game", log);
        // The first click opens the page and pays 10, then turns the tile into an ad tile worth
        // 20.
        Assert.Equal(10, Saved("Coins"));
        Assert.Equal("10", Text("Coins_Txt"));
        Assert.Equal("ad_icon", Get<Image>("Like_Icon").sprite.name);
        Assert.Equal("Watch Ads", Text("Like_Label"));
        Assert.Equal("+ 20", Text("Like_Reward_Txt"));
        // Later clicks pay the tile's 20, then the ad button's reward of 20 as the ad is reported.
        Assert.True(Click("Like_Btn"));
        // 10 + 20 from the tile + 20 from the ad reward = 50.
        Assert.Equal(50, Saved("Coins"));
        Assert.Equal("50", Text("Coins_Txt"));
        Assert.Matches(@"^0h 0[45]m \d+s $", Text("Like_Label"));
        Assert.False(Click("Like_Btn"));
        // The tile and the menu's ad button share one cooldown, so neither can be clicked.
        Assert.False(Click("Ad_Btn"));
    }

    [Fact]
    public void LoginCreatesTheAccountFillsTheShopFromItAndHidesThePopUp()
    {
        Open(setup: () => PlayerPrefsElite.SetInt("Coins", 30));
        Assert.True(Click("Account_Btn"));
        Assert.True(Shown("Not_Connected"));
        Assert.False(Shown("Already_Connected"));
        // Signing in with the 30 local coins creates the account and closes the pop-up.
        Assert.True(Click("Login_Btn"));
        Assert.False(Shown("Login_PopUp"));
        Assert.True(Click("Account_Btn"));
        Assert.True(Shown("Already_Connected"));
        Assert.False(Shown("Not_Connected"));
        // The coins on this device are spent; signing in again brings back the account's.
        PlayerPrefsElite.SetInt("Coins", 0);
        Restart();
        Assert.True(Click("Account_Btn"));
        Assert.True(Click("Login_Btn"));
        Assert.Equal(30, Saved("Coins"));
        // Signing in again restores the account's 30 coins over the local 0.
        Assert.Equal("30", Text("Coins_Txt"));
    }

    [Fact]
    public void FailingLoginShowsTheErrorAndLocalCoinsAndRefusingOffersSignInAgain()
    {
        SystemInfo.deviceUniqueIdentifier = "";   // no device id: the service refuses the sign-in
        Assert.True(Click("Account_Btn"));
        PlayerPrefsElite.SetInt("Coins", 45);      // earned meanwhile
        Assert.True(Click("Login_Btn"));
        Assert.True(Shown("Connection_Error"));
        Assert.False(Shown("Not_Connected"));
        // The error view replaces the not-connected view, and the shown coins stay the local 45.
        Assert.Equal("45", Text("Coins_Txt"));
        Assert.True(Click("Close_Login_Btn"));
        Assert.True(Click("Account_Btn"));
        Assert.True(Click("Refuse_Btn"));
        Assert.False(Shown("Connection_Error"));
        Assert.True(Shown("Not_Connected"));
        // Refusing goes back to the not-connected view and saves that the pop-up has been shown.
        Assert.True(PlayerPrefsElite.GetBoolean("DisplayedLoginPopUp"));
    }

    [Fact]
    public void GameServiceButtonsSignInFirstThenShow()
    {
        Assert.True(Click("Leaderboard_Btn"));
        // The first click only signs in; the second shows the scores.
        Assert.Equal("[GameServices] signed in", log.Last());
        Assert.True(Click("Leaderboard_Btn"));
        Assert.Equal("[GameServices] leaderboards: no scores yet", log.Last());
        Restart();
        Assert.True(Click("Achievements_Btn"));
        // Sign-in does not survive a relaunch, so the first click signs in again.
        Assert.Equal("[GameServices] signed in", log.Last());
        Assert.True(Click("Achievements_Btn"));
        Assert.Equal("[GameServices] achievements unlocked: none", log.Last());
    }

    [Fact]
    public void AchievementsUnlockOnWaveTenKillsGamesAndCoins()
    {
        Open(setup: () =>
        {
            PlayerPrefsElite.SetInt("totalCreepKills", 99);
            PlayerPrefsElite.SetInt("achievementGameCounter", 9);
            PlayerPrefsElite.SetInt("Coins", 90);
        });
        Assert.True(Click("Ad_Btn"));
        // The ad's 20 takes coins from 90 to 110, which unlocks this achievement.
        Assert.True(GameServiceManager.IsUnlocked("Pocket Money"));
        Manager.firstLevelIpod = Manager.firstLevelPC = 20;   // only USB creeps, which one vinyl kills
        Play(w => w.wave = 9);                                   // this round starts at wave 10
        // Setting the wave to 9 before the first frame makes this round start at wave 10.
        Assert.True(GameServiceManager.IsUnlocked("Rookie"));
        Assert.True(Until(() => Creeps("Mp3_Creep").Any(c => c.transform.position.y < 2)));
        Throw(Lowest());
        // One kill takes the lifetime count from 99 to 100.
        Assert.True(GameServiceManager.IsUnlocked("100 Kills"));
        Assert.False(GameServiceManager.IsUnlocked("Addicted"));
        Assert.True(Until(() => Shown("SecondChance_Menu")));
        // The games counter only rises from 9 to 10 when the round ends, which the second-chance
        // offer marks.
        Assert.True(GameServiceManager.IsUnlocked("Addicted"));
    }

    [Fact]
    public void PressedButtonLabelMovesDownAndBack()
    {
        Assert.True(Click("Shop_Btn"));
        var label = Get<Text>("Like_Label").rectTransform;
        var button = Get<ButtonPressedController>("Like_Btn");
        button.OnPointerDown(null);
        // Pressing moves the label 10 down; releasing puts it back.
        Assert.Equal(new Vector2(20, -10), label.anchoredPosition);
        button.OnPointerUp(null);
        Assert.Equal(new Vector2(20, 0), label.anchoredPosition);
        Assert.True(Click("Like_Btn"));   // the label is centred from now on
        button.OnPointerDown(null);
        // Once the tile has become an ad tile, the label's resting x is 0, and a press still moves
        // it 10 down.
        Assert.Equal(new Vector2(0, -10), label.anchoredPosition);
    }

    [Fact]
    public void DebugLabelShowsTheRemoteVersionOrHidesAtZero()
    {
        Assert.False(Shown("Debug_UI"));
        Engine.LoadScene(Scenes.Main);
        // The version is set after the load but before the first frame, so the label reads it on
        // that frame.
        Get<DebugRemotes>("Debug").currentVersionRemote = 3;   // as the remote settings set it at start
        Frames(1);
        Assert.True(Shown("Debug_UI"));
        // At version 0 the label stays hidden; at 3 it shows the number.
        Assert.Equal("version : 3", Text("Debug_Txt"));
    }

    [Fact]
    public void BackgroundFillsTheCameraAndLockedScrollViewDoesNotScroll()
    {
        // With orthographic size 5 the camera shows 10 units high, and 1080/1920 × 10 = 5.625
        // wide.
        Assert.Equal(new Vector3(5.625f, 10, 0), Find("Background").transform.localScale);
        // The locked scroll view is disabled, so it cannot scroll.
        Assert.False(Get<ScrollRect>("Challenges_ScrollView").enabled);
    }

    [Fact]
    public void FinishedParticleSystemRemovesItselfAndALaserFalls()
    {
        var particles = Object.Instantiate(Resources.Load<GameObject>("Prefabs/LazerDestroyedParticles"));
        var lazer = Object.Instantiate(Get<BossController>("Game Manager").allBoss[0].transform.GetChild(0).GetComponent<PathFindingCreep>().lazerPrefab,
            new Vector3(1, 2, 0), Quaternion.identity);
        Run(0.4f);
        Assert.True(particles);
        Run(0.2f);
        // The finished particle system removes itself between 0.4 s and 0.6 s.
        Assert.False(particles);
        // The laser falls 3 units a second: after 0.6 s it is at 2 − 1.8 = 0.2.
        Assert.Equal(2 - 0.6f * 3, lazer.transform.position.y, 3);
    }
}
