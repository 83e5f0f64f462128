using System.Linq;
using UnityEngine;
using Xunit;

public class BoosterTests
{
    static readonly string[] Board = { "3 4 1 4 3", "4 3 2 3 4", "1 1 4 3 1", "3 4 1 2 3", "4 2 1 2 4" };
    static int Count(int type) => GameDataController.instance.getCountForBoosterType(type);

    [Fact]
    public void EachBoosterWorksOnceThenOffersToBuyMore()
    {
        using var play = new Play();
        play.Board(play.Level(921, 10, "1:20", Board));
        Assert.Equal("1", Play.Find<Booster>("booster").countLabel.text);

        play.Do("click booster#1");
        Assert.NotEqual(string.Join("/", Board), Play.Rows());
        Assert.Equal(0, Count(1));
        Assert.False(Play.Find<Booster>("booster").countLabel.gameObject.activeSelf);

        var ones = MatrixController.instance.editor_getElements().Where(e => e.type == 1).ToDictionary(e => e, e => e.multiplier);
        play.Do("click booster#3");
        Assert.All(ones, p => Assert.Equal(p.Value + 1, p.Key.multiplier));

        // An element selected before a booster is let go, so the next tap selects anew.
        Element first = MatrixController.instance.getElemetWithIndex(0), second = MatrixController.instance.getElemetWithIndex(5);
        play.Tap(first).Do("click booster#4");
        Assert.True(Play.Shown("boostersPanel") && Play.Shown("boosterArrow"));
        play.Do("click cancelButton");
        Assert.False(Play.Shown("boostersPanel") || Play.Shown("boosterArrow"));
        Assert.Equal(1, Count(4));
        play.Tap(second);
        Assert.True(second.isSelected && !first.isSelected);

        play.Do("click booster#2");
        Element target = MatrixController.instance.editor_getElements().Find(e => e.rowId == 4 && e.columnId == 0);
        Element[] row = MatrixController.instance.editor_getElements().Where(e => e.rowId == 4).ToArray();
        play.Tap(target);
        Assert.Equal(target.transform.position.x + 0.3f, Play.Find<BoosterArrow>("boosterArrow").transform.position.x, 2);
        play.Do("click okButton");
        Assert.True(play.Printed("[audio] play laserEffect"));
        Assert.All(row, e => Assert.True(e == null));
        Assert.Equal(0, Count(2));

        play.Do("click booster#4");
        int colour = MatrixController.instance.editor_getElements().Find(e => e.brackets.gameObject.activeSelf).type;
        Element[] chosen = MatrixController.instance.editor_getElements().Where(e => e.type == colour).ToArray();
        play.Do("click okButton");
        Assert.All(chosen, e => Assert.True(e == null));
        Assert.Equal(0, Count(4));
        Assert.Equal(0, Count(3));

        play.Do("click booster#2");
        Assert.Equal("booster_2", Play.Find<BuyBoosterDialog>("buyBoosterDialog").boosterSprite.spriteName);
    }

    [Theory]
    [InlineData(3, "60", "Add +1 for all elements")]
    [InlineData(5, "40", "")]
    public void TheBuyDialogShowsTheBoosterAndBuyingAddsOneAfterAnAd(int type, string cost, string description)
    {
        using var play = new Play();
        play.Do("click playButton").Tap(Play.All<LevelSelector>().First(s => s.getLevelNumber() == 1)).Do("click booster_" + type);
        BuyBoosterDialog dialog = Play.Find<BuyBoosterDialog>("buyBoosterDialog");
        Assert.Equal("booster_" + type, dialog.boosterSprite.spriteName);
        Assert.Equal(cost, dialog.costLabel.text);
        Assert.Equal(description, dialog.descriptionLabel.text);

        play.Do("click buyNowButton");
        Assert.True(play.Printed("[ads] show interstitial interstitial-unit"));
        Assert.Equal(2, Count(type));
        Assert.False(Play.Shown("buyBoosterDialog"));
        Assert.True(Play.Shown("levelSelectDialog"));
        play.Do("click booster_" + type, "click closeButton");
        Assert.Equal(2, Count(type));
        Assert.True(Play.Shown("levelSelectDialog"));
    }
}
