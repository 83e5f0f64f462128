using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
    static LevelSelector Selector(int level) => Play.All<LevelSelector>().First(s => s.getLevelNumber() == level);

    [Fact]
    public void TheMapShowsProgressTheCurrentLevelThePanelAndScrolls()
    {
        // The map's positions are read alike where the decimal separator is a comma.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        using var play = new Play();
        CultureInfo.CurrentCulture = culture;
        GameDataController.instance.addCompletedLevel(1, 100, 3);
        GameDataController.instance.reduceHeart();
        play.Do("click playButton");
        Assert.Equal(new Vector3(-1.5f, -2.2f, -3f), Selector(1).transform.localPosition);

        Assert.Equal(6, Play.All<LevelSelector>().Count());
        Assert.Equal(3, Play.All<MapTile>().Count());
        Assert.Equal("3_star", Selector(1).starsSprite.spriteName);
        Assert.Equal("success_level", Selector(2).selectorSprite.spriteName);
        Assert.NotNull(Selector(2).transform.Find("circleAnim"));
        Assert.False(Selector(2).starsSprite.gameObject.activeSelf);
        Assert.False(Selector(3).levelText.gameObject.activeSelf);
        Assert.False(Selector(3).GetComponent<Collider>().enabled);
        Assert.Equal("bossLevel", Selector(6).selectorSprite.spriteName);
        // The user image moved from the level just won to the new one.
        Vector3 image = Play.Find<Transform>("userImage").position, current = Selector(2).transform.position;
        Assert.Equal(current.x, image.x, 2);
        Assert.Equal(current.y + 0.8f, image.y, 2);
        Assert.Equal("4", Play.Find<tk2dTextMesh>("heartsCountLabel").text);
        Assert.Equal("100", Play.Find<tk2dTextMesh>("coinsCountLabel").text);
        Assert.Matches("^(29|30):[0-5][0-9]$", Play.Find<tk2dTextMesh>("heartsTimeLabel").text);

        float y = Selector(1).transform.position.y;
        play.Do("drag 0 0 0 -3");
        Assert.True(Selector(1).transform.position.y < y - 1);
        play.Do("drag 0 -2 0 6");
        Assert.Equal(y, Selector(1).transform.position.y, 2);
    }

    [Fact]
    public void TheRateDialogOpensOnceOnTheSecondLaunch()
    {
        using var play = new Play();
        play.Do("click playButton");
        Assert.False(Play.Shown("rateDialog"));

        play.Start().Do("click playButton");
        Assert.True(Play.Shown("rateDialog"));
        Assert.Equal(5, Play.All<RateStar>().Count());
        play.Do("click closeButton");
        Assert.False(Play.Shown("rateDialog"));
        play.Do("key escape", "click playButton");
        Assert.False(Play.Shown("rateDialog"));
        play.Start().Do("click playButton");
        Assert.False(Play.Shown("rateDialog"));
    }

    [Fact]
    public void AnOpenLevelShowsItsGoalsAndPlaysWhileHeartsLast()
    {
        using var play = new Play();
        play.Do("click playButton").Tap(Selector(2));
        Assert.False(Play.Shown("levelSelectDialog"));

        play.Tap(Selector(1));
        Assert.Equal("Level 1", Play.Find<tk2dTextMesh>("title").text);
        Assert.Equal("type_1", Play.Find<RequiredElement>("requiredElement").sprite.spriteName);
        Assert.True(Play.Shown("booster_5"));
        play.Do("click playButton");
        Assert.Equal("GamePlayScene", Application.loadedLevelName);
        Assert.Equal(6, MatrixController.instance.columnsCount);

        play.Do("key escape", "click okButton");
        Assert.Equal(4, GameDataController.instance.getHeartsCount());
        for (int i = 0; i < 4; i++) GameDataController.instance.reduceHeart();
        play.Tap(Selector(1)).Do("click playButton");
        Assert.Equal("MapMenu", Application.loadedLevelName);
        Assert.True(Play.Shown("noHeartsDialog"));
    }
}
