/*
 * Drives whole levels through the Play harness with scripted swipes, clicks and frame steps, then
 * checks the game's singletons and which named objects are shown. Each test builds its own Play in
 * a using block, so whatever it sets up is disposed before the next test. Win is shared by the win
 * tests: it makes one fixed swipe, then calls Play.Swap up to six times and stops as soon as
 * levelCompletedDialog is shown. Boards built from Cascade are created under their own level
 * numbers with play.Level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Shared 5x5 board, given row by row as space-separated values, used by the failing and
    /// announcing levels below.
    /// </summary>
    static readonly string[] Cascade = { "3 4 1 4 3", "4 3 2 3 4", "1 1 4 3 1", "3 4 1 2 3", "4 2 1 2 4" };

    static Play Win(Play play)
    {
        play.Do("swipe 2 3 up");
        // The dialog check runs before each swap, so no swap is made once the level is complete;
        // six is only an upper bound, and a level that is not won by then fails the caller's
        // assertions.
        for (int i = 0; i < 6 && !Play.Shown("levelCompletedDialog"); i++) play.Do(Play.Swap());
        return play;
    }

    [Fact]
    public void TheTutorialAllowsOnlyItsMoveAndEndsAfterIt()
    {
        using var play = new Play();
        play.PlayLevel(1);
        Assert.Equal("Swap the strawberry up to make three in a row!", Play.Find<tk2dTextMesh>("description").text);
        Assert.True(Play.Shown("tutorialHand") && Play.Shown("modal"));
        // Only the two cells the tutorial names accept input; sorting makes the check independent
        // of element order.
        Assert.Equal(new[] { 14, 15 }, MatrixController.instance.editor_getElements().Where(e => e.enableOnTutorial).Select(e => e.matrixCellIndex).OrderBy(i => i));

        // Swipes away from those two cells are expected to be ignored, leaving the move counter at
        // zero.
        play.Do("swipe 0 0 right", "swipe 3 3 up");
        Assert.Equal(0, MatrixController.instance.makedMovesCount);
        play.Do("swipe 2 3 up");
        Assert.Equal(1, MatrixController.instance.makedMovesCount);
        Assert.False(TutorialController.instance.tutorialEnable);
        Assert.False(Play.Shown("tutorialBee") || Play.Shown("tutorialHand") || Play.Shown("modal"));
        // Once the tutorial ends, every element is enabled again, not just the tutorial pair.
        Assert.All(MatrixController.instance.editor_getElements(), e => Assert.True(e.enableOnTutorial));
    }

    [Fact]
    public void GoalsMetTurnToHeroModeThenTheWinIsShownSavedAndReplayedOrLeftForTheNext()
    {
        using var play = new Play();
        play.PlayLevel(1);
        Win(play);
        Assert.True(MatrixController.instance._heromode);
        Assert.True(play.Printed("[audio] play fireworkFly_3"));
        Assert.Equal("Level 1", Play.Find<tk2dTextMesh>("titleLabel").text);
        Assert.Equal(UpperPanelController.instance.score.ToString(), Play.Find<tk2dTextMesh>("scoreCountLabel").text);
        int stars = UpperPanelController.instance.previewStarsCount;
        Assert.InRange(stars, 1, 3);
        // The dialog marks earned stars by scaling them above 1.1, so the scaled stars must match
        // the preview count.
        Assert.Equal(stars, Play.Find<LevelCompletedDialog>("levelCompletedDialog").stars.Count(s => s.transform.localScale.x > 1.1f));
        // One win both moves the current level on to 2 and stores the star count against level 1.
        Assert.Equal(2, GameDataController.instance.curLevel);
        Assert.Equal(stars, GameDataController.instance.getStarsCountForLevel(1));

        // Replay reloads the gameplay scene; winning again and choosing next returns to the map,
        // where level 2's selector is clickable.
        play.Do("click replayButton");
        Assert.Equal("GamePlayScene", Application.loadedLevelName);
        Win(play).Do("click nextLevelButton");
        Assert.Equal("MapMenu", Application.loadedLevelName);
        Assert.True(Play.All<LevelSelector>().First(s => s.getLevelNumber() == 2).GetComponent<Collider>().enabled);
    }

    [Fact]
    public void OutOfMovesTheLevelFailsShowsWhatWasMissingAndCostsAHeart()
    {
        using var play = new Play();
        // One swipe on this board is expected to end the level in failure.
        play.Board(play.Level(911, 1, "1:9", Cascade)).Do("swipe 1 2 right");
        Assert.True(play.Printed("[audio] play levelFailedTheme"));
        // The failure dialog's goal entry is picked by its parent's name and shows the goal as not
        // done, with the count reached against the target.
        ElementToGoal missing = Play.All<ElementToGoal>().Single(e => e.transform.parent.name == "levelFailedDilaog");
        Assert.Equal("uncompleted", missing.doneSprite.spriteName);
        Assert.Equal("3 / 9", missing.goalText.text);
        Assert.Equal(4, GameDataController.instance.getHeartsCount());

        play.Do("click restartButton");
        Assert.Equal(0, MatrixController.instance.makedMovesCount);
        play.Do("swipe 1 2 right", "click exitButton");
        Assert.Equal("MapMenu", Application.loadedLevelName);
        // After one failure the count is 4; restarting, failing again and leaving brings it to 3.
        Assert.Equal(3, GameDataController.instance.getHeartsCount());
    }

    [Fact]
    public void AnnouncementsAppearAndGoAwayByThemselves()
    {
        using var play = new Play();
        // The level is selected, parsed and its scene loaded directly, so the test controls every
        // frame from the load onward.
        play.Level(912, 3, "1:3", Cascade);
        GameDataController.instance.selectedLevel = 912;
        LevelParser.readLevel(912);
        Application.LoadLevel("GamePlayScene");
        play.Frames(10);
        Assert.Equal("3", Play.Find<GoalElement>("goalElement").countLabel.text);
        // Without any input, the goals announcement must have removed itself within these 200
        // frames.
        play.Frames(200);
        Assert.False(Play.Shown("goalsAnnounce"));

        // The second of two taps, then frame by frame.
        play.Tap(MatrixController.instance.getElemetWithIndex(7));
        Input.mousePosition = Camera.main.WorldToScreenPoint(MatrixController.instance.getElemetWithIndex(12).transform.position);
        Input.SetButtonDown("Fire1");
        var seen = new System.Collections.Generic.HashSet<string>();
        for (int i = 0; i < 600; i++)
        {
            play.Frames(1);
            // Names are gathered every frame because the announcers may exist only briefly; the
            // set keeps any name seen at least once.
            seen.UnionWith(Engine.Objects.Select(o => o.name));
        }
        Assert.Contains("elementCountAnnouncer", seen);
        Assert.Contains("heroModeAnnounce", seen);
        Assert.True(MatrixController.instance._heromode);
        // After 600 frames both announcers are gone again while hero mode stays on.
        Assert.False(Play.Shown("heroModeAnnounce") || Play.Shown("elementCountAnnouncer"));
    }
}
