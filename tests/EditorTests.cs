using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests
{
    static string Saved(string name) => Path.Combine(Application.dataPath, "Resources", "Levels", name + ".xml");

    [Fact]
    public void TheLevelEditorBuildsALevelThatTheGameThenPlays()
    {
        using var play = new Play("--level-editor");
        try
        {
            play.Do("type widthInput 5", "type heightInput 4", "click createButton");
            Assert.Equal(20, MatrixController.instance.editor_getCells().Count);
            foreach (int i in new[] { 1, 2, 3 })
                play.Do("click selectButton#" + i, "click bType_" + i, "type percentsInput#" + i + " 30", "type goalInput#" + i + " " + (i == 1 ? "6" : ""));
            // Column 0 row 0 a stone, column 1 row 0 grass, column 2 row 0 a strawberry in ice, column 3 row 0 inactive.
            play.Do("click elementType_501", "tap -6.2 -0.82", "click b_cover1", "tap -5.35 -0.82", "click elementType_1", "tap -4.5 -0.82",
                "click b_holder1", "tap -4.5 -0.82", "rtap -3.65 -0.82", "click fillMatrixButton");
            Assert.Equal(19, MatrixController.instance.editor_getElements().Count);
            play.Do("rtap -6.2 -1.67");
            Assert.Equal(18, MatrixController.instance.editor_getElements().Count);
            play.Do("type moveCountInput 12", "type star_1Input 2", "type star_2Input 4", "type star_3Input 6", "click bossCheckBox", "type levelIndexInput 950", "click saveButton");
            Assert.Contains("isBoss=\"1\"", File.ReadAllText(Saved("level_950")));

            play.Start().Board(950);
            Assert.Equal((5, 4, 12), (LevelData.instance.matrixWidth, LevelData.instance.matrixHeight, LevelData.instance.movesCount));
            Assert.Equal(1, LevelData.instance.getGoalElementsCount());
            Assert.Equal(new[] { 1, 2, 3 }, LevelData.instance.getActiveElementsTypeList());
            Assert.Equal(501, MatrixController.instance.getElemetWithIndex(0).type);
            Assert.Equal(1, MatrixController.instance.getCellWithIndex(4).coverType);
            Assert.True(MatrixController.instance.getElemetWithIndex(8).holderActive);
            Assert.False(MatrixController.instance.getCellWithIndex(12).isActive);
        }
        finally { File.Delete(Saved("level_950")); }
    }

    [Fact]
    public void AnEmptySizeMakesAnEightByEightMatrixAndResetStartsAgain()
    {
        using var play = new Play("--level-editor");
        play.Do("click createButton");
        Assert.Equal(64, MatrixController.instance.editor_getCells().Count);
        Assert.False(Play.Shown("createButton"));
        play.Do("click resetButton");
        Assert.Empty(MatrixController.instance.editor_getCells());
        Assert.True(Play.Shown("createButton"));
    }

    [Fact]
    public void TheMapEditorPlacesAndRemovesSelectorsAndSavesTheTile()
    {
        using var play = new Play("--map-editor");
        try
        {
            play.Do("type tileInput 9", "click loadButton");
            Assert.Equal("9", Play.Find<tk2dSprite>("tile").spriteName);
            play.Do("tap -1 -2");
            Assert.Equal("-1 / -2", Play.Find<tk2dTextMesh>("coords").text);
            play.Do("click bossButton", "tap 1 0", "rtap -1 -2");
            Assert.Equal(new[] { 1 }, Play.All<LevelSelector>().Select(s => s.selectorType));
            play.Do("click saveButton");
            Assert.Equal("<tile_9><l_selector><type>1</type><xPos>1</xPos><yPos>0</yPos></l_selector></tile_9>",
                string.Concat(File.ReadAllLines(Saved("tile_9")).Select(l => l.Trim())));
        }
        finally { File.Delete(Saved("tile_9")); }
    }

    [Fact]
    public void TheDemoButtonsSpinTheTileAndReloadTheLevel()
    {
        using var play = new Play("--map-editor");
        Transform tile = Play.Find<Transform>("tile");
        play.Do("click spinLeftButton", "wait 1");
        Assert.InRange(tile.eulerAngles.y, 3.5f, 4.5f);
        play.Do("click stopButton", "wait 1");
        Assert.InRange(tile.eulerAngles.y, 3.5f, 4.5f);
        play.Do("click spinRightButton", "wait 2");
        Assert.InRange(tile.eulerAngles.y, 355.5f, 356.5f);

        play.Clear();
        play.Do("click reloadButton");
        Assert.Equal(new[] { "[scene] MapEditor" }, play.log);
        Assert.True(tile == null);
    }
}
