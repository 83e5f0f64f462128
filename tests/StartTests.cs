/*
 * Starts the game through the Play harness and checks the first scenes, the loaded map and
 * tutorial data, the launch counter and the flags that open the editors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashLoadsTheDataAndOpensTheMainMenu()
    {
        using var play = new Play();
        Assert.Equal(new[] { "[scene] Splash", "[scene] MainMenu" }, play.log.Where(l => l.StartsWith("[scene]")));
        Assert.Equal(3, MapData.instance.getSelectors(1).Count);
        Assert.Equal(2, MapData.instance.getTileForLevel(4));
        Assert.Equal(new[] { 15, 14 }, TutorialParser.instance.getDataForLevel(1).stages[0].indexes);
        Assert.True(play.Printed("[ads] load interstitial interstitial-unit"));
        // Each Start adds one to this PlayerPrefs counter, read under the key spelling the game
        // uses.
        Assert.Equal(1, PlayerPrefs.GetInt("lauchesCount"));
        play.Start();
        Assert.Equal(2, PlayerPrefs.GetInt("lauchesCount"));
    }

    [Theory]
    [InlineData("--level-editor", "LevelEditor")]
    [InlineData("--map-editor", "MapEditor")]
    public void TheEditorFlagsOpenTheEditors(string flag, string scene)
    {
        // The flag passed to Play opens its editor scene instead of the main menu.
        using var play = new Play(flag);
        Assert.Equal(scene, Application.loadedLevelName);
    }

    [Fact]
    public void TheMainMenuPlaysItsBeeAndLeadsToTheMapAndSettings()
    {
        using var play = new Play();
        // The main menu bee's first attached movie should be playing its "action" label.
        Assert.Equal("action", Play.Find<SuperbeeMainMenu>("superbee").lwf.rootMovie.attached[0].currentLabel);

        play.Do("click settingsButton");
        Assert.True(Play.Shown("settingsDialogMainMenu"));
        play.Do("click closeButton", "click playButton");
        Assert.Equal("MapMenu", Application.loadedLevelName);
    }
}
