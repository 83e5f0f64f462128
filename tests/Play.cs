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

    public Play Frames(int count)
    {
        player.RunFrames(count);
        return this;
    }

    public bool Printed(string line) => log.Contains(line);
    public int Count(string line) => log.Count(l => l == line);
    public void Clear() => log.Clear();

    public static T Find<T>(string name) where T : Component =>
        Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    public static IEnumerable<T> All<T>() => Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>());

    public static bool Shown(string name) => Engine.Objects.Any(o => o.name == name && o.activeInHierarchy);

    public Play Tap(Component c) => Do(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", c.transform.position.x, c.transform.position.y));

    // From the main menu: the map, then the level's selector and its dialog's play button.
    public Play PlayLevel(int level)
    {
        if (Application.loadedLevelName == "MainMenu") Do("click playButton");
        Tap(Engine.Objects.Select(o => o.GetComponent<LevelSelector>()).First(s => s != null && s.getLevelNumber() == level));
        return Do("click playButton");
    }

    // Writes a level of fixed elements, rows top to bottom: a type, "x" an inactive cell, a suffix
    // "i" for ice, "g" for a grass cover. The types under 100 on it are the ones that fall in.
    public int Level(int index, int moves, string goals, params string[] rows)
    {
        string[][] cells = rows.Select(r => r.Split(' ')).ToArray();
        int height = rows.Length;
        var all = Enumerable.Range(0, cells[0].Length * height).Select(i => (i, cell: cells[i % height][i / height], type: cells[i % height][i / height].TrimEnd('i', 'g'))).ToList();
        string List(string tag, IEnumerable<string> items) => "<" + tag + ">" + string.Concat(items) + "</" + tag + ">";
        string xml = "<document><settings width=\"" + cells[0].Length + "\" height=\"" + height + "\" movesCount=\"" + moves
            + "\" oneStarCount=\"3\" twoStarCount=\"6\" threeStarCount=\"9\" isBoss=\"0\" />"
            + List("activeElements", all.Where(c => c.type != "x" && int.Parse(c.type) < 100).Select(c => c.type).Distinct().Select(t => "<element><type>" + t + "</type><chance>25</chance></element>"))
            + List("goalElements", goals.Split(' ').Select(g => "<element><type>" + g.Split(':')[0] + "</type><goalCount>" + g.Split(':')[1] + "</goalCount></element>"))
            + List("inactiveCells", all.Where(c => c.type == "x").Select(c => "<cell><index>" + c.i + "</index></cell>"))
            + List("cellsCover", all.Where(c => c.cell.EndsWith("g")).Select(c => "<cover><index>" + c.i + "</index><coverType>1</coverType></cover>"))
            + List("elementsOnMatrix", all.Where(c => c.type != "x").Select(c => "<element><type>" + c.type + "</type><index>" + c.i + "</index></element>"))
            + List("elementsHolders", all.Where(c => c.cell.EndsWith("i")).Select(c => "<holder><index>" + c.i + "</index><holderType>1</holderType></holder>"))
            + "</document>";
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", "level_" + index + ".xml");
        File.WriteAllText(file, xml);
        files.Add(file);
        return index;
    }

    // Plays a written level straight away, as the level selector and its dialog do.
    public Play Board(int level)
    {
        GameDataController.instance.selectedLevel = level;
        LevelParser.readLevel(level);
        Application.LoadLevel("GamePlayScene");
        player.RunUntilIdle();
        return this;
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
