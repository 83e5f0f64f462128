/*
 * The player: does the engine's part for the game. It registers the scenes, opens Splash, runs
 * 60 frames a second of game time and takes a player's commands, one a line, from stdin.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Turns each stdin line into simulated input and engine frames; acting commands end by running
/// frames until the game is idle, so the next line meets a settled scene.
/// </summary>
public class CommandReader
{
    /// <summary>
    /// Engine.scenes copies this list, so Application.loadedLevel and LoadLevel(int) use these
    /// positions: Splash is 0.
    /// </summary>
    public static readonly string[] Scenes = { "Splash", "MainMenu", "MapMenu", "GamePlayScene", "LevelEditor", "MapEditor" };

    public static void Main(string[] args)
    {
        var reader = new CommandReader(args);
        // Engine.quit is tested before each read, so a quit command ends the program without
        // waiting for more input.
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;) reader.Execute(line);
    }

    // Opens Splash with the editor flags of the command line: --level-editor, --map-editor, --seed N.
    public CommandReader(params string[] args)
    {
        Engine.Reset(typeof(ProjectSettings).Assembly);
        Engine.scenes = Scenes.ToList();
        Engine.sceneFolder = Path.Combine(AppContext.BaseDirectory, "Scenes");
        int seed = Array.IndexOf(args, "--seed");
        // Reseeding before Splash loads makes Random give the same sequence on each run with the
        // same seed.
        if (seed >= 0) UnityEngine.Random.InitState(int.Parse(args[seed + 1]));
        Engine.LoadScene("Splash");
        // Set after LoadScene but before the first Frame, so every Start and Update already sees
        // them.
        ProjectSettings.instance.isEditor = args.Contains("--level-editor");
        ProjectSettings.instance.isMapEditor = args.Contains("--map-editor");
        RunUntilIdle();
    }

    public void Execute(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                case "tap": Tap(World(w[1], w[2]), "Fire1"); break;
                case "rtap": Tap(World(w[1], w[2]), "Fire2"); break;
                case "swipe": Swipe(int.Parse(w[1]), int.Parse(w[2]), w[3]); break;
                case "drag": Drag(World(w[1], w[2]), World(w[3], w[4])); break;
                case "click": Click(w[1]); break;
                // The words after the name are rejoined with single spaces: "type Name a   b" sets
                // "a b". One frame follows.
                case "type": Find<tk2dUITextInput>(w[1]).Text = string.Join(" ", w.Skip(2)); RunFrames(1); break;
                // Any other key falls to the unknown-command message, and "key" alone is a bad
                // command.
                case "key" when w[1] == "escape": Input.SetKeyUp(KeyCode.Escape); RunUntilIdle(); break;
                // Seconds become frames at 60 a second, cut down: "wait 0.5" runs 30 frames, "wait
                // 0.01" none.
                case "wait": RunFrames((int)(F(w[1]) * 60)); break;
                case "show": Show(w.Length > 1 ? w[1] : null); break;
                case "quit": Engine.quit = true; break;
                default: Engine.Print("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            // Missing words, unparsable numbers and the ArgumentExceptions thrown by Swipe, Find
            // and Show end here, and reading goes on.
            Engine.Print("bad command: " + line + " (" + e.Message + ")");
        }
        catch (Exception e)
        {
            // Other exceptions, such as KeyNotFoundException from an unknown swipe direction, are
            // printed in full.
            Engine.Print("error: " + e);
        }
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    static Vector3 World(string x, string y) => new Vector3(F(x), F(y), 0);
    static Vector3 Screen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

    public void RunFrames(int count)
    {
        for (int i = 0; i < count && !Engine.quit; i++) Engine.Frame();
    }

    // Frames until nothing is pending (level load, one-off Invoke, coroutine, tween that ends), at most 30 s.
    public void RunUntilIdle()
    {
        int frames = 0;
        // At least one frame always runs. frames counts the frames run, so the loop stops after
        // 1800 in all. A one-second tween keeps it going for about 60 frames.
        do Engine.Frame(); while ((Engine.Busy || HOTween.TotTweens() > 0) && ++frames < 30 * 60 && !Engine.quit);
    }

    void Tap(Vector3 world, string button)
    {
        Input.mousePosition = Screen(world);
        Input.SetButtonDown(button);
        tk2dUIItem item = null;
        // Only a left tap looks for a tk2dUIItem, raycasting before the press frame runs; a right
        // tap gives button events alone.
        if (button == "Fire1" && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
            item = hit.transform.GetComponent<tk2dUIItem>();
        Engine.Frame();
        Input.SetButtonUp(button);
        // Click is called directly, after the press frame and only if the item is still active;
        // the release is read on the first idle frame.
        if (item != null && item.gameObject.activeInHierarchy) item.Click();
        RunUntilIdle();
    }

    // Press on the element at the board's column and row, move 40 pixels that way, release.
    void Swipe(int column, int row, string direction)
    {
        // column and row are the board's own ids, not screen positions.
        Element el = MatrixController.instance.editor_getElements().Find(e => e.columnId == column && e.rowId == row);
        if (el == null) throw new ArgumentException("no element at " + column + " " + row);
        Vector3 from = Screen(el.transform.position);
        var step = new Dictionary<string, Vector3> { ["left"] = new Vector3(-40, 0), ["right"] = new Vector3(40, 0), ["up"] = new Vector3(0, 40), ["down"] = new Vector3(0, -40) };
        Move(from, from + step[direction], 1);
    }

    void Drag(Vector3 from, Vector3 to) => Move(Screen(from), Screen(to), 10);

    void Move(Vector3 from, Vector3 to, int steps)
    {
        Input.mousePosition = from;
        Input.SetButtonDown("Fire1");
        Engine.Frame();
        // One press frame runs, then steps frames along the line, the last exactly at to. From x 0
        // to 100 in 10 steps gives 10, 20, …, 100; Swipe's single step jumps straight there.
        for (int i = 1; i <= steps; i++)
        {
            Input.mousePosition = Vector3.LerpUnclamped(from, to, (float)i / steps);
            Engine.Frame();
        }
        Input.SetButtonUp("Fire1");
        RunUntilIdle();
    }

    // NAME is the front-most active one of that name; NAME#K the K-th in the order they were made.
    static T Find<T>(string name) where T : Component
    {
        string[] p = name.Split('#');
        // Components whose object has a disabled collider are left out; those with no collider at
        // all count.
        List<T> found = Engine.Objects.Where(o => o.name == p[0] && o.activeInHierarchy).Select(o => o.GetComponent<T>())
            .Where(c => c != null && (c.GetComponent<Collider>() == null || c.GetComponent<Collider>().enabled)).ToList();
        // K counts from 1 in Engine.Objects order, and "#0" or a K past the end finds nothing and
        // throws. Front-most means lowest z.
        T pick = p.Length > 1 ? found.ElementAtOrDefault(int.Parse(p[1]) - 1) : found.OrderBy(c => c.transform.position.z).FirstOrDefault();
        return pick ?? throw new ArgumentException("no active " + typeof(T).Name + " named " + name);
    }

    void Click(string name)
    {
        Find<tk2dUIItem>(name).Click();
        RunUntilIdle();
    }

    void Show(string name)
    {
        if (name == null)
        {
            Engine.Print("[scene] " + Application.loadedLevelName);
            foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null && o.activeInHierarchy)) ShowTree(root.transform, "");
            if (MatrixController.instance != null) ShowBoard();
            return;
        }
        // Unlike Find, this takes the first active match in Engine.Objects order, with no z or #K
        // choice.
        GameObject go = Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? throw new ArgumentException("no active object " + name);
        Engine.Print(go.name + " " + go.transform.position + " rotation " + go.transform.eulerAngles);
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
            Engine.Print("  " + c.GetType().Name + ": " + string.Join(", ", Values(c)));
    }

    // The board's own objects stand in the rows of element types instead.
    static void ShowTree(Transform t, string indent)
    {
        // Returning skips the whole subtree; below it, children are visited only while active
        // themselves.
        if (t.GetComponent<Element>() != null || t.GetComponent<MatrixCell>() != null) return;
        Engine.Print(indent + t.name + " " + t.position);
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) ShowTree(t.GetChild(i), indent + "  ");
    }

    static void ShowBoard()
    {
        MatrixController m = MatrixController.instance;
        List<MatrixCell> cells = m.editor_getCells();
        List<Element> elements = m.editor_getElements();
        // Sizes are the largest ids plus one, so an empty board prints no rows.
        int columns = cells.Count == 0 ? 0 : cells.Max(c => c.columnId) + 1, rows = cells.Count == 0 ? 0 : cells.Max(c => c.rowId) + 1;
        if (columns > 1 && rows > 1)
            Engine.Print("board from " + cells[0].transform.position + ", next column +" + (cells[rows].transform.position - cells[0].transform.position)
                + ", next row +" + (cells[1].transform.position - cells[0].transform.position));
        for (int r = 0; r < rows; r++)
            Engine.Print("board " + string.Join(" ", Enumerable.Range(0, columns).Select(c =>
            {
                Element e = elements.Find(x => x.columnId == c && x.rowId == r && x.matrixCellIndex == c * rows + r);
                // Each cell takes three characters: the element's type, "." for an active empty
                // cell, or "x" for an inactive one.
                return (e != null ? e.type.ToString() : cells[c * rows + r].isActive ? "." : "x").PadLeft(3);
            })));
    }

    static IEnumerable<string> Values(Component c)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
        // Climbs through base classes until the first UnityEngine class of the engine's assembly,
        // so only game-side public members print; DeclaredOnly keeps each from repeating.
        for (Type t = c.GetType(); t.Assembly != typeof(Component).Assembly || t.Namespace != "UnityEngine"; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(flags)) yield return f.Name + "=" + Text(f.GetValue(c));
            foreach (PropertyInfo p in t.GetProperties(flags).Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
                yield return p.Name + "=" + Text(p.GetValue(c));
        }
    }

    /// <summary>
    /// Unity objects print by name, or "null" when they compare equal to null; arrays print each
    /// item the same way.
    /// </summary>
    static string Text(object v) => v is UnityEngine.Object o ? (o == null ? "null" : o.name) : v is Array a ? "[" + string.Join(",", a.Cast<object>().Select(Text)) + "]" : v?.ToString() ?? "null";
}
