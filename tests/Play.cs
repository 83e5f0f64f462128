/*
 * Test helper: a session of the player's own command reader, run in-process with its own save
 * folder and a fixed seed, collecting what the game prints. Tests run one at a time (the game's
 * singletons are static).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    public readonly List<string> log = new List<string>();
    public readonly string dataDir;
    readonly List<string> files = new List<string>();
    CommandReader player;

    public Play(params string[] args) : this(Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")), args) { }

    Play(string dataDir, string[] args)
    {
        this.dataDir = dataDir;
        Start(args);
    }

    // A new start of the game on the same saves.
    public Play Start(params string[] args)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        Engine.Print = log.Add;
        player = new CommandReader(args.Concat(new[] { "--seed", "7" }).ToArray());
        return this;
    }

    public Play Do(params string[] commands)
    {
        foreach (string c in commands) player.Execute(c);
        return this;
    }

    public bool Printed(string line) => log.Contains(line);
    public int Count(string line) => log.Count(l => l == line);
    public void Clear() => log.Clear();

    public static T Find<T>(string name) where T : Component =>
        Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    public static bool Shown(string name) => Engine.Objects.Any(o => o.name == name && o.activeInHierarchy);

    public Play Tap(Component c) => Do(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", c.transform.position.x, c.transform.position.y));

    // From the main menu: the map, then the level's selector and its dialog's play button.
    public Play PlayLevel(int level)
    {
        if (Application.loadedLevelName == "MainMenu") Do("click playButton");
        Tap(Engine.Objects.Select(o => o.GetComponent<LevelSelector>()).First(s => s != null && s.getLevelNumber() == level));
        return Do("click playButton");
    }

    // Writes a level of fixed elements, rows top to bottom ("x" an inactive cell), that the game then reads.
    public int Level(int index, int moves, string goals, params string[] rows)
    {
        int width = rows[0].Split(' ').Length, height = rows.Length;
        string[,] cells = new string[width, height];
        for (int r = 0; r < height; r++)
            for (int c = 0; c < width; c++) cells[c, r] = rows[r].Split(' ')[c];
        var xml = new System.Text.StringBuilder("<document><settings width=\"" + width + "\" height=\"" + height + "\" movesCount=\"" + moves
            + "\" oneStarCount=\"3\" twoStarCount=\"6\" threeStarCount=\"9\" isBoss=\"0\" /><activeElements>");
        foreach (string t in new[] { "1", "2", "3", "4" }) xml.Append("<element><type>" + t + "</type><chance>25</chance></element>");
        xml.Append("</activeElements><goalElements>");
        foreach (string g in goals.Split(' ')) xml.Append("<element><type>" + g.Split(':')[0] + "</type><goalCount>" + g.Split(':')[1] + "</goalCount></element>");
        xml.Append("</goalElements><inactiveCells>");
        for (int i = 0; i < width * height; i++) if (cells[i / height, i % height] == "x") xml.Append("<cell><index>" + i + "</index></cell>");
        xml.Append("</inactiveCells><elementsOnMatrix>");
        for (int i = 0; i < width * height; i++)
            if (cells[i / height, i % height] != "x") xml.Append("<element><type>" + cells[i / height, i % height].TrimEnd('i') + "</type><index>" + i + "</index></element>");
        xml.Append("</elementsOnMatrix><elementsHolders>");
        for (int i = 0; i < width * height; i++) if (cells[i / height, i % height].EndsWith("i")) xml.Append("<holder><index>" + i + "</index><holderType>1</holderType></holder>");
        xml.Append("</elementsHolders></document>");
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", "level_" + index + ".xml");
        File.WriteAllText(file, xml.ToString());
        files.Add(file);
        return index;
    }

    // Plays a written level straight away, as the level selector and its dialog do.
    public Play Board(int level)
    {
        GameDataController.instance.selectedLevel = level;
        LevelParser.readLevel(level);
        Application.LoadLevel("GamePlayScene");
        return Do("wait 0");
    }

    // The board as rows of element types, "." where a cell has none.
    public static string Rows()
    {
        List<Element> els = MatrixController.instance.editor_getElements();
        int columns = MatrixController.instance.columnsCount, rows = MatrixController.instance.rowsCount;
        return string.Join("/", Enumerable.Range(0, rows).Select(r => string.Join(" ", Enumerable.Range(0, columns).Select(c =>
            els.Find(e => e.columnId == c && e.rowId == r)?.type.ToString() ?? "."))));
    }

    // A swipe that makes three in a row, as a player would look for one.
    public static string Swap()
    {
        List<Element> all = MatrixController.instance.editor_getElements();
        var at = all.Where(e => e.canBeMoved && e.enableOnTutorial).ToDictionary(e => (e.columnId, e.rowId));
        int Type(Dictionary<(int, int), int> t, int c, int r) => t.TryGetValue((c, r), out int v) ? v : -1;
        bool Line(Dictionary<(int, int), int> t, int c, int r)
        {
            int v = Type(t, c, r), h = 1, w = 1;
            for (int i = c - 1; Type(t, i, r) == v; i--) h++;
            for (int i = c + 1; Type(t, i, r) == v; i++) h++;
            for (int i = r - 1; Type(t, c, i) == v; i--) w++;
            for (int i = r + 1; Type(t, c, i) == v; i++) w++;
            return v > 0 && (h >= 3 || w >= 3);
        }
        foreach (var ((c, r), e) in at)
            foreach (var (dc, dr, dir) in new[] { (1, 0, "right"), (0, 1, "down") })
            {
                if (!at.ContainsKey((c + dc, r + dr))) continue;
                var t = all.Where(x => x.isMatched).ToDictionary(x => (x.columnId, x.rowId), x => x.type);
                (t[(c, r)], t[(c + dc, r + dr)]) = (at[(c + dc, r + dr)].type, e.type);
                if (Line(t, c, r) || Line(t, c + dc, r + dr)) return "swipe " + c + " " + r + " " + dir;
            }
        return null;
    }

    public void Dispose()
    {
        Engine.Reset();
        Engine.Print = Console.WriteLine;
        foreach (string f in files) File.Delete(f);
        if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
    }
}
