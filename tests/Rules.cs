/*
 * Each test drives the game through helpers inherited from Game, such as Play, Click, Until,
 * Frames and Saved, then checks scene objects, texts, saved values or the log. Several tests
 * preset saved counters before a round so that one round reaches the case under test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the jobs rest on, one part of the game at a time.</summary>
public class Rules : Game
{
    [Fact]
    public void TapsAndSlotTouchesThrowNothingButAShortSwipeInsideThePlaygroundDoes()
    {
        Play();
        Assert.True(Shown("Tutorial(Clone)"));
        // A tap with equal start and end points dismisses the tutorial but must not throw a vinyl.
        Swipe(540, 300, 540, 300);
        Assert.Null(Find("Tutorial(Clone)"));
        Assert.Null(Find("vinyl(Clone)"));
        var slot = Pixel(Find("PowerUp_Left").transform.position);
        // A swipe starting on the power-up slot throws nothing, even when it ends far up the
        // screen.
        Swipe(slot.x, slot.y, slot.x, 1500);
        Assert.Null(Find("vinyl(Clone)"));
        Swipe(540, 300, 540, 600);
        var vinyl = Find("vinyl(Clone)");
        float y = vinyl.transform.position.y;
        Frames(5);
        // A rise of more than 0.5 units over five frames shows the vinyl is moving, not just
        // spawned.
        Assert.True(vinyl.transform.position.y > y + 0.5f);
    }

    [Fact]
    public void SecondChanceComesOnceARound()
    {
        Play();
        Assert.True(Until(() => Shown("SecondChance_Menu")));
        Assert.True(Click("WatchAds_Btn"));
        Assert.True(Click("Replay_Btn"));
        // The flag gathers every poll, so a second offer that shows and closes between checks is
        // still caught.
        bool offered = false;
        Assert.True(Until(() =>
        {
            offered |= Shown("SecondChance_Menu");
            return Shown("End_Menu");
        }));
        Assert.False(offered);
    }

    [Fact]
    public void TwoHitsInOneFrameAtTheLastHeartEndTheGameOnce()
    {
        Play();
        Assert.True(Until(() => Creeps().Count >= 2));
        int games = Saved("TotalGame");
        Player.myHealth = 1;
        // Moving both creeps to one point lands both hits in the same frame at one heart.
        foreach (var creep in Creeps().Take(2)) creep.transform.position = new Vector3(0, -20, 0);
        Frames(1);
        Assert.Equal(0, Player.myHealth);
        // TotalGame going up by exactly one shows the round ended once, not once per hit.
        Assert.Equal(games + 1, Saved("TotalGame"));
    }

    [Fact]
    public void CoinsBoughtInTheShopAreShownAndKeptThroughTheEndOfARound()
    {
        UnityPurchasing.PaymentsAccepted = true;
        Assert.True(Click("Shop_Btn"));
        Assert.True(Click("Pack1_Btn"));
        Assert.True(Click("Close_Shop_Btn"));
        Assert.Equal("100", Text("Coins_Txt"));
        Play();
        Waves.scoreCount = 20;   // a score worth 2 coins
        Assert.True(Until(() => Shown("End_Menu")));
        Run(1.2f);
        // 100 bought plus 2 earned from the score gives 102.
        Assert.Equal(102, Saved("Coins"));
        Assert.Equal("102", Text("Coins_Txt"));
    }

    [Fact]
    public void EveryFifthGameShowsAnAdTheEighthAsksForARatingAndNoAdsOnceRemoved()
    {
        int Ads() => log.Count(l => l == "[Ads] video shown");
        // A counter of 4 makes the next round the fifth.
        PlayerPrefsElite.SetInt("achievementGameCounter", 4);
        Round();
        Assert.Equal(1, Ads());
        PlayerPrefsElite.SetInt("achievementGameCounter", 7);
        Round();
        // The count stays at 1, so the eighth round asks for a rating but shows no ad.
        Assert.Equal(1, Ads());
        Assert.Contains("[Rating] the player was asked to rate the game", log);
        UnityPurchasing.PaymentsAccepted = true;
        Assert.True(Click("Shop_Btn"));
        Assert.True(Click("NoAds_Btn"));
        Assert.True(Click("Close_Shop_Btn"));
        PlayerPrefsElite.SetInt("achievementGameCounter", 9);
        Round();
        // A counter of 9 makes this the tenth round, yet no ad follows the purchase.
        Assert.Equal(1, Ads());
    }

    static void Round()
    {
        Play();
        Assert.True(Until(() => Shown("End_Menu")));
    }

    [Fact]
    public void ChallengeFinishedOrReachedInAnEarlierSessionIsClaimedOnce()
    {
        Assert.True(Click("Cheat2_Btn"));
        Restart();
        Assert.True(Shown("Challenge_Badge"));
        // The missing progress bar marks this challenge as already done.
        Assert.Null(Item(1).transform.Find("ProgressBar"));
        Assert.True(Engine.Click(Item(1)));
        Frames(1);
        Assert.Equal(20, Saved("Coins"));
        Assert.Equal(new[] { "Kill 10 creeps", "Score 50 in one game" }, Challenges());
        Assert.False(Shown("Challenge_Badge"));
        PlayerPrefsElite.SetInt("nbCreepKills", 10);   // ten kills in a round that was left midway
        Restart();
        Assert.True(Engine.Click(Item(0)));
        Frames(1);
        // A second claim adds another 20, from 20 to 40.
        Assert.Equal(40, Saved("Coins"));
        Assert.Equal(new[] { "Score 50 in one game", "Kill a boss" }, Challenges());
    }
}
