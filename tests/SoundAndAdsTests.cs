/*
 * Follows the [audio] and [ads] lines the game writes to play.log to check music, effects, ad
 * calls and the back key. play.Clear empties the log, so later assertions see only the lines from
 * the steps after it. Board is the same 5x5 layout as in the play tests; levels 931 and 932 are
 * created once with play.Level and later loaded again by number alone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundAndAdsTests
{
    static readonly string[] Board = { "3 4 1 4 3", "4 3 2 3 4", "1 1 4 3 1", "3 4 1 2 3", "4 2 1 2 4" };

    [Fact]
    public void ThemesFollowTheScenesAndEffectsTheEventsUnlessTurnedOff()
    {
        using var play = new Play();
        Assert.Equal("[audio] play mainMenuTheme", play.log.Last(l => l.StartsWith("[audio]")));
        play.Clear();
        play.Board(play.Level(931, 1, "1:9", Board)).Do("swipe 1 2 right");
        // Substring(13) drops the "[audio] play " prefix, leaving the clip name; Distinct keeps
        // each clip at its first occurrence, so order is preserved.
        string[] heard = play.log.Where(l => l.StartsWith("[audio]")).Select(l => l.Substring(13)).Distinct().ToArray();
        // Except leaves whatever expected effect was never heard, so an empty result means all six
        // played.
        Assert.Empty(new[] { "showWindow", "swipe_1", "plusOne", "bubble", "effect_1", "chain_1" }.Except(heard));
        // The clip list starts with the gameplay theme and ends with the failure theme.
        Assert.Equal(("gameplayTheme", "levelFailedTheme"), (heard.First(), heard.Last()));
        play.Do("click exitButton");
        Assert.Equal("[audio] play mainMenuTheme", play.log.Last(l => l.StartsWith("[audio]")));

        // With the music off, the themes that follow a level's end are muted too.
        play.Do("click settingsButton", "click musicOffButton", "click closeButton");
        play.Board(931).Do("swipe 1 2 right");
        Assert.True(play.Printed("[audio] play levelFailedTheme (muted)"));
        // The extra wait gives the hero mode theme time to start after the win before it is
        // checked.
        play.Board(play.Level(932, 3, "1:3", Board)).Do("swipe 1 2 right", "wait 1.5");
        Assert.True(play.Printed("[audio] play heromodeTheme (muted)"));

        play.Do("click menuButton", "click soundsOffButton", "click resumeButton");
        play.Clear();
        play.Board(931).Do("swipe 1 2 right");
        // With sounds off as well, the muted theme is the only audio line; the effects are not
        // logged at all.
        Assert.Equal(new[] { "[audio] play gameplayTheme (muted)" }, play.log.Where(l => l.StartsWith("[audio]")));
    }

    [Fact]
    public void TheBannerIsHiddenOnTheMapAndInterstitialsShowOnBackAndRewards()
    {
        using var play = new Play();
        // At startup one banner and one interstitial are each created and then loaded, in this
        // order.
        Assert.Equal(new[] { "[ads] create banner banner-unit Bottom", "[ads] load banner banner-unit", "[ads] create interstitial interstitial-unit", "[ads] load interstitial interstitial-unit" },
            play.log.Where(l => l.StartsWith("[ads]")));
        play.Clear();
        play.Do("click playButton", "click addCoinsButton", "click playButton");
        // On the map the banner is hidden; once the interstitial has been shown, a new one is
        // created and loaded to replace it.
        Assert.Equal(new[] { "[ads] hide banner banner-unit", "[ads] show interstitial interstitial-unit", "[ads] create interstitial interstitial-unit", "[ads] load interstitial interstitial-unit" },
            play.log.Where(l => l.StartsWith("[ads]")));
    }

    [Fact]
    public void TheBackKeyClosesTheTopDialogLeavesTheMapAndOffersToQuitALevel()
    {
        using var play = new Play();
        play.Do("click playButton", "click addHeartsButton", "click settingsButton");
        Assert.Equal(1, DialogsController.instance.getOpenedDialogsCount());
        // Escape closes the open dialog but stays on the map; a second escape leaves the map for
        // the main menu and shows an interstitial.
        play.Do("key escape");
        Assert.Equal(0, DialogsController.instance.getOpenedDialogsCount());
        Assert.Equal("MapMenu", Application.loadedLevelName);

        play.Clear();
        play.Do("key escape");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(play.Printed("[ads] show interstitial interstitial-unit"));

        // Inside a level, escape does not leave but opens the dialog about losing a life.
        play.PlayLevel(1).Do("key escape");
        Assert.True(Play.Shown("looseLifeDialog"));
    }

    [Fact]
    public void TheEffectsPlayOnCallAndCleanUp()
    {
        using var play = new Play();
        // The effects are started directly on FXManager without any swipe, so only their own
        // results are checked.
        play.Board(play.Level(932, 10, "1:20", Board));
        Element el = MatrixController.instance.getElemetWithIndex(12);
        FXManager.instance.playFourInRow(0.1f, el, true);
        FXManager.instance.playFiveInRow(0.1f, el, false);
        FXManager.instance.playAngle(0.1f, el);
        // Multipliers are summed before the rockets so the total can be compared afterwards; the
        // rockets are expected to add exactly 3.
        int[] before = MatrixController.instance.editor_getElements().Select(e => e.multiplier).ToArray();
        FXManager.instance.addRockets();
        // Moves are blocked as soon as the rockets are added and allowed again only after they
        // finish.
        Assert.False(MatrixController.instance.canMakeMove);
        play.Frames(30);
        Assert.True(Play.Shown("4_InRow") && Play.Shown("5_InRow") && Play.Shown("angleFX") && Play.Shown("rocket"));
        // The four-in-a-row effect sits 0.3 below its element, at z -10.
        Assert.Equal(new Vector3(el.transform.localPosition.x, el.transform.localPosition.y - 0.3f, -10), Play.Find<Transform>("4_InRow").localPosition);
        Assert.True(play.Printed("[audio] play match_4") && play.Printed("[audio] play match_5") && play.Printed("[audio] play match_0"));

        play.Do("wait 3");
        Assert.False(Play.Shown("4_InRow") || Play.Shown("5_InRow") || Play.Shown("angleFX") || Play.Shown("rocket"));
        Assert.True(play.Printed("[audio] play firework_3"));
        Assert.True(MatrixController.instance.canMakeMove);
        Assert.Equal(before.Sum() + 3, MatrixController.instance.editor_getElements().Sum(e => e.multiplier));
    }
}
