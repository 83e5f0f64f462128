/*
 * Checks that progress and stats, whether written through GameDataController or planted as binary
 * files in play.dataDir, come back after play.Start restarts the game. GameDataController.instance
 * is read again after each restart instead of reusing the earlier reference. The planted files are
 * written with BinaryFormatter under the names the loader reads back.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SavedDataTests
{
    [Fact]
    public void StatsAndProgressSurviveARestart()
    {
        using var play = new Play();
        GameDataController data = GameDataController.instance;
        Assert.Equal(1, data.launchesCount);
        data.addCoins(25);
        data.reduceBoosterType(2);
        // Completing level 1 with 2 stars also moves curLevel to 2.
        data.addCompletedLevel(1, 100, 2);
        data.reduceHeart();

        play.Start();
        data = GameDataController.instance;
        Assert.Equal(125, data.getCoinsCount());
        Assert.Equal(4, data.getHeartsCount());
        Assert.Equal(0, data.getCountForBoosterType(2));
        Assert.Equal(1, data.getCountForBoosterType(1));
        Assert.Equal(2, data.curLevel);
        Assert.Equal(2, data.getStarsCountForLevel(1));
        Assert.Equal(2, data.launchesCount);
        // The heart taken before the restart starts a wait of just under 30 minutes for the next
        // one.
        Assert.InRange(data.timeToNextHeart.TotalMinutes, 29, 30);
    }

    [Fact]
    public void AnOldSaveRegainsTheHeartsItsTimeHasEarned()
    {
        using var play = new Play();
        var stats = new StatsData { coinsCount = 7, heartsCount = 1, nextHeartTime = DateTime.Now.AddMinutes(-70) };
        // Six booster counts; the value at position 1 is read back as booster type 2.
        stats.boostersCounts.AddRange(new[] { 0, 3, 0, 0, 0, 0 });
        using (FileStream file = File.Create(Path.Combine(play.dataDir, "st.dat")))
            new BinaryFormatter().Serialize(file, stats);

        play.Start();
        Assert.Equal(7, GameDataController.instance.getCoinsCount());
        Assert.Equal(3, GameDataController.instance.getCountForBoosterType(2));
        // Hearts were due 70, 40 and 10 minutes ago (30 minutes a heart); the next comes in 20.
        Assert.Equal(4, GameDataController.instance.getHeartsCount());
        Assert.InRange(GameDataController.instance.timeToNextHeart.TotalMinutes, 19, 20);

        // The hearts it earned are not given again at the start after.
        play.Start();
        Assert.Equal(4, GameDataController.instance.getHeartsCount());
        Assert.InRange(GameDataController.instance.timeToNextHeart.TotalMinutes, 19, 20);
    }

    [Fact]
    public void ASaveHoldingAnUnexpectedTypeIsRefused()
    {
        using var play = new Play();
        using (FileStream file = File.Create(Path.Combine(play.dataDir, "pld.dat")))
            new BinaryFormatter().Serialize(file, new System.Collections.Generic.List<Version> { new Version(1, 0) });
        play.Start();
        // The bad file is reported through the error log, and Start is expected to finish instead
        // of throwing.
        Assert.Contains(play.log, l => l.StartsWith("error: ") && l.Contains("Unexpected type in save data"));
    }
}
