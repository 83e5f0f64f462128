using System.Linq;
using UnityEngine;
using Xunit;

public class DialogTests
{
    static int Hearts => GameDataController.instance.getHeartsCount();
    static int Coins => GameDataController.instance.getCoinsCount();

    // From the map into level 1 and back through the back key's loose-life dialog: a heart lost.
    static Play LoseALife(Play play) => play.PlayLevel(1).Do("key escape", "click okButton");

    [Fact]
    public void HeartsAreLostComeBackInTimeAndAreBoughtWithCoins()
    {
        using var play = new Play();
        play.Do("click playButton");
        Assert.Equal("Full", Play.Find<tk2dTextMesh>("heartsTimeLabel").text);
        Assert.False(Play.Shown("addHeartsButton"));

        LoseALife(play);
        Assert.Equal(4, Hearts);
        Assert.Equal("4", Play.Find<tk2dTextMesh>("heartsCountLabel").text);
        Assert.Matches("^(29:5[0-9]|30:00)$", Play.Find<tk2dTextMesh>("heartsTimeLabel").text);
        play.Do("click addHeartsButton", "click buyButton");
        Assert.Equal((5, 30), (Hearts, Coins));
        Assert.False(Play.Shown("buyHeartDialog"));

        LoseALife(play).Do("click addHeartsButton", "click buyButton");
        Assert.Equal((4, 30), (Hearts, Coins));
        Assert.True(Play.Shown("rewardCoins"));
        play.Do("click playButton");
        Assert.Equal(40, Coins);
        play.Do("click closeButton");
        Assert.True(Play.Shown("buyHeartDialog"));
        play.Do("click closeButton");

        // With no heart left a level does not start; the dialog counts down to the next.
        GameDataController.instance.addCoins(60);
        for (int i = 0; i < 4; i++) GameDataController.instance.reduceHeart();
        play.Tap(Play.All<LevelSelector>().First(s => s.getLevelNumber() == 1)).Do("click playButton", "wait 1");
        Assert.Matches("^[0-9]+:[0-5][0-9]$", Play.Find<NoHeartsDialog>("noHeartsDialog").timeText.text);
        play.Do("click buyButton");
        Assert.Equal((1, 30), (Hearts, Coins));
        Assert.False(Play.Shown("noHeartsDialog"));

        using var later = new Play();
        GameDataController.instance.heartsSpawnMinutes = 0;
        LoseALife(later.Do("click playButton")).Do("wait 1");
        Assert.Equal(5, Hearts);
        Assert.Equal("Full", Play.Find<tk2dTextMesh>("heartsTimeLabel").text);
    }

    [Fact]
    public void TheGameplayMenuResumesTogglesSoundAndQuitsAtTheCostOfAHeart()
    {
        using var play = new Play();
        play.PlayLevel(1).Do("click menuButton");
        Assert.True(Play.Shown("gameplayMenuDialog"));
        play.Do("click resumeButton");
        Assert.False(Play.Shown("gameplayMenuDialog"));

        play.Do("click menuButton", "click musicOffButton", "click soundsOffButton");
        Assert.Equal("musicOff", Play.Find<tk2dSprite>("musicOffButton").spriteName);
        Assert.Equal("volumeOff", Play.Find<tk2dSprite>("soundsOffButton").spriteName);
        Assert.True(GameDataController.instance.musicOff && GameDataController.instance.soundsOff);
        play.Clear();
        play.Do("click quitLevelButton", "click okButton");
        Assert.Equal("MapMenu", Application.loadedLevelName);
        Assert.Equal(4, Hearts);
        Assert.Equal(new[] { "[audio] play mainMenuTheme (muted)" }, play.log.Where(l => l.StartsWith("[audio]")));
    }

    [Fact]
    public void SettingsToggleSoundAndAreKeptTheMainMenuOnesCloseTheMapOnesLeadToTheMainMenu()
    {
        using var play = new Play();
        play.Do("click settingsButton", "click musicOffButton", "click closeButton");
        Assert.True(GameDataController.instance.musicOff);
        Assert.Equal("MainMenu", Application.loadedLevelName);

        play.Do("click playButton", "click settingsButton");
        Assert.Equal("musicOff", Play.Find<tk2dSprite>("musicOffButton").spriteName);
        play.Do("click musicOffButton");
        Assert.False(GameDataController.instance.musicOff);
        play.Do("click mainMenuButton");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void TheCoinsShopSellsAThousandCoinsAndItsOtherBuyButtonsDoNothing()
    {
        using var play = new Play();
        play.Do("click playButton");
        DialogsController.instance.showCoinsShopDialog();
        play.Do("click buySecondButton", "click buyFifthButton");
        Assert.True(Play.Shown("shopDialog"));
        Assert.Equal(100, Coins);
        play.Do("click buyFirtsButton");
        Assert.Equal(1100, Coins);
        Assert.False(Play.Shown("shopDialog"));
    }
}
