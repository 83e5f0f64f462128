using System.Linq;
using UnityEngine;
using Xunit;

// The board's rules, on levels of fixed elements written for each case.
public class BoardTests
{
    static Element At(int c, int r) => MatrixController.instance.editor_getElements().Find(e => e.columnId == c && e.rowId == r);
    static ElementToGoal Goal(int type) => Play.All<ElementToGoal>().First(g => g.elementType == type);

    [Fact]
    public void EveryShippedLevelBuildsItsBoard()
    {
        using var play = new Play();
        for (int level = 1; level <= 6; level++)
        {
            play.Board(level);
            Assert.Equal(LevelData.instance.matrixWidth * LevelData.instance.matrixHeight, MatrixController.instance.editor_getCells().Count);
            Assert.DoesNotContain(MatrixController.instance.editor_getCells(), c => c.isActive && c.isFree);
            Assert.DoesNotContain(MatrixController.instance.editor_getElements(), e => e.shoudBeRemoved);
        }
        play.Board(2);
        Assert.Equal(new[] { 19, 20, 27, 28, 35, 36 }, MatrixController.instance.editor_getCells().Where(c => c.coverType != -1).Select(c => c.index));
        Assert.Contains(MatrixController.instance.editor_getElements(), e => e.isDirty);
        play.Board(3);
        Assert.Equal(new[] { 7, 15, 55, 63 }, MatrixController.instance.editor_getCells().Where(c => !c.isActive).Select(c => c.index));
        Assert.Equal(new[] { 26, 29, 34, 37 }, MatrixController.instance.editor_getElements().Where(e => e.holderActive).Select(e => e.matrixCellIndex).OrderBy(i => i));
        play.Board(4);
        Assert.Equal(3, MatrixController.instance.editor_getElements().Count(e => e.type == 101));
        play.Board(5);
        Assert.Equal(new[] { 501, 501, 601 }, new[] { 27, 35, 60 }.Select(i => MatrixController.instance.getElemetWithIndex(i).type));
        Assert.Equal(new[] { "type_503", "type_503", "type_601" }, new[] { 27, 35, 60 }.Select(i => MatrixController.instance.getElemetWithIndex(i).testSprite.spriteName));
        // A level wider than the scene's eight columns.
        play.Board(play.Level(909, 10, "1:3", "2 1 3 2 1 3 2 1 1", "1 3 2 1 3 2 1 2 2", "3 2 1 3 2 1 2 3 3")).Do("swipe 6 1 up");
        Assert.Equal(1, MatrixController.instance.makedMovesCount);
        Assert.DoesNotContain(MatrixController.instance.editor_getCells(), c => c.isActive && c.isFree);
    }

    [Fact]
    public void ASwapThatMakesNothingGoesBackAndOneThatMatchesCascades()
    {
        using var play = new Play();
        play.Board(play.Level(901, 10, "1:3 4:9",
            "3 4 1 4 3",
            "4 3 2 3 4",
            "1 1 4 3 1",
            "3 4 1 2 3",
            "4 2 1 2 4"));
        Element a = At(0, 0), b = At(1, 0);
        play.Tap(a).Tap(b);
        Assert.Same(a, At(0, 0));
        Assert.Equal(a.transform.localPosition, MatrixController.instance.getCellWithIndex(0).transform.localPosition + new Vector3(0, 0, -0.99f));
        Assert.Equal(0, MatrixController.instance.makedMovesCount);

        Element two = At(2, 1);
        play.Tap(At(1, 2)).Tap(At(2, 2));
        Assert.Equal(1, MatrixController.instance.makedMovesCount);
        Assert.Equal("9", Play.Find<tk2dTextMesh>("movesCountLabel").text);
        // The three strawberries of column 2 went to the goal; the carrot above fell into row 4,
        // whose three carrots then went in a cascade, with its chain sound.
        Assert.Equal(3, Goal(1).collectedCount);
        Assert.Equal("3 / 3", Goal(1).goalText.text);
        int collected = Goal(1).collectedCount + Goal(4).collectedCount;
        Assert.Equal(70000 / 12 * collected, UpperPanelController.instance.score);
        Assert.Equal(collected >= 9 ? 3 : collected >= 6 ? 2 : 1, UpperPanelController.instance.starsAchiviedCount);
        Assert.True(Play.All<ProgressStar>().First().fullStar.gameObject.activeSelf);
        Assert.True(two == null);
        Assert.True(play.Printed("[audio] play chain_1"));
        Assert.Equal(25, MatrixController.instance.editor_getElements().Count);
    }

    [Theory]
    [InlineData("1 1 2 1 3 4", "2 3 4 2 3 4", 4)]
    [InlineData("1 1 2 1 1 3", "2 3 4 2 3 1", 6)]
    public void FourAndFiveInARowLightUpAndFiveClearsItsType(string row2, string row0, int removed)
    {
        using var play = new Play();
        play.Board(play.Level(902, 10, "1:9", row0, "3 4 2 3 4 2", row2, "4 2 1 3 2 4"));
        Element[] ones = MatrixController.instance.editor_getElements().Where(e => e.type == 1).ToArray();
        play.Do("swipe 2 3 up");
        Assert.True(play.Printed("[audio] play starsEffect"));
        Assert.Equal(removed, ones.Count(e => e == null));
        Assert.Equal(removed, Goal(1).collectedCount);
    }

    [Fact]
    public void AnAngleRemovesBothLines()
    {
        using var play = new Play();
        play.Board(play.Level(903, 10, "1:9", "2 3 1 4 2", "3 4 1 2 3", "1 1 2 3 4", "4 2 1 4 2"));
        Element[] ones = MatrixController.instance.editor_getElements().Where(e => e.type == 1).ToArray();
        play.Do("swipe 2 3 up");
        Assert.Equal(5, ones.Count(e => e == null));
        // Each line's end beside the other line gained a multiplier.
        Assert.Equal(7, Goal(1).collectedCount);
    }

    [Fact]
    public void ThreeNutsCrackIntoOneThatGoesToItsGoal()
    {
        using var play = new Play();
        play.Board(play.Level(904, 10, "102:1 2:20", "2 3 2 3 4", "3 4 3 4 2", "101 101 4 2 3", "4 2 101 3 2"));
        play.Do("swipe 2 3 up");
        Assert.True(play.Printed("[audio] play transform"));
        Assert.True(Goal(102).done);
        Assert.DoesNotContain(MatrixController.instance.editor_getElements(), e => e.type >= 100);
    }

    [Fact]
    public void AStoneBesideAMatchCracksAndStays()
    {
        using var play = new Play();
        play.Board(play.Level(905, 10, "501:1 1:3", "2 3 2 3", "3 501 3 4", "1 1 2 4", "4 2 1 3"));
        Element stone = At(1, 1);
        play.Do("swipe 2 3 up");
        Assert.Same(stone, At(1, 1));
        Assert.Equal("type_502", stone.testSprite.spriteName);
        Assert.False(Goal(501).done);
    }

    [Fact]
    public void IceBreaksAndFreesTheElementItHeld()
    {
        using var play = new Play();
        play.Board(play.Level(906, 10, "1:5", "2 3 2 3", "3 4 3 4", "1i 1 2 4", "4 2 1 3"));
        Element held = At(0, 2);
        Assert.False(held.canBeMoved);
        play.Do("swipe 2 3 up");
        Assert.True(play.Printed("[audio] play iceBreak"));
        Assert.Same(held, At(0, 2));
        Assert.True(held.canBeMoved);
        Assert.Empty(Play.All<Holder>());
    }

    [Fact]
    public void ABeehiveHitThreeTimesTurnsThreeElementsIntoBees()
    {
        using var play = new Play();
        // On grass the hive is hit twice each time the board settles.
        play.Board(play.Level(907, 10, "1:3", "1 1 2 1 3", "2 3 1 2 1", "3 601g 3 1 2", "1 2 1 3 1", "2 3 2 1 3"));
        Assert.DoesNotContain(MatrixController.instance.editor_getElements(), e => e.type == 4);
        play.Do("swipe 2 0 right");
        Assert.Equal(3, MatrixController.instance.editor_getElements().Count(e => e.type == 4));
        Assert.Equal(601, At(1, 2).type);
    }

    [Fact]
    public void ABoardWithoutAPossibleMoveIsShuffled()
    {
        using var play = new Play();
        play.Board(play.Level(908, 10, "1:3", "1 2 1 2", "3 2 3 1", "1 1 3 3", "3 1 2 1"));
        Assert.NotEqual("1 2 1 2/3 2 3 1/1 1 3 3/3 1 2 1", Play.Rows());
        Assert.Equal(16, MatrixController.instance.editor_getElements().Count);
    }

    [Fact]
    public void AMissingLevelIsReportedAndLeavesNoGoals()
    {
        using var play = new Play();
        LevelParser.readLevel(1);
        LevelParser.readLevel(999);
        Assert.True(play.Printed("error: XML load error"));
        Assert.Equal(0, LevelData.instance.getGoalElementsCount());
        Assert.Empty(LevelData.instance.getActiveElementsTypeList());
    }
}
