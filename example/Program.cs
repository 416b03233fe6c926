// Plays the Unity player's part: builds each scene's objects with the scripts of src/, as the
// editor's scenes would, then runs frames as the commands typed on standard input say.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// A button of a scene's UI, wired to the method that it calls.
/// </summary>
public class Button : Component
{
    /// <summary>
    /// Called directly by the press command, with no tap or hit test, so a button is pressed by its
    /// object's name alone.
    /// </summary>
    public Action onClick;
}

public static class Game
{
    /// <summary>
    /// Printed once at start, and returned for any command the switch in Run does not know,
    /// including an empty line.
    /// </summary>
    private const string help = "commands: wait S, tap NAME, tap X Y, press LABEL, back, background, show";

    /// <summary>
    /// Starts the player with the scenes in build order; the splash is loaded first.
    /// </summary>
    public static void Start()
    {
        // The order of the pairs is the build order, so Splash is scene 0 and is loaded at once,
        // and Chrono is scene 5.
        Host.Start(("Splash", Splash), ("Tutorial", Tutorial), ("MainMenu", MainMenu), ("Options", Options),
            ("Credits", Credits), ("Chrono", Chrono));
    }

    private static void Main()
    {
        Start();
        Console.WriteLine(help);
        Console.WriteLine(Show());
        string line;
        // Quit is checked before each read, so once Application.Quit sets Host.quit the loop ends
        // without waiting for another line; the end of input also ends it.
        while (!Host.quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(Run(line));
    }

    /// <summary>
    /// Runs one command and returns the screen after it.
    /// </summary>
    public static string Run(string command)
    {
        // Repeated spaces give no empty words. An empty line gives no words at all, so
        // FirstOrDefault yields null and the default case returns the help.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "wait":
                // Runs S divided by Host.step frames, rounded: wait 1 gives 1 / 0.02 = 50 frames.
                // Each frame adds step times Time.timeScale of game time, so while the time scale
                // is 0 the frames still run but game time stays put.
                for (var i = 0; i < Math.Round(float.Parse(words[1]) / Host.step); i++)
                    Host.Frame();
                break;
            // This guarded case must stay above the plain tap case, which would otherwise read X
            // as a name. X and Y are screen pixels, with y growing upwards.
            case "tap" when words.Length == 3:
                Host.Tap(new Vector3(float.Parse(words[1]), float.Parse(words[2])));
                break;
            case "tap":
                // Tutorial numbers and tiles keep their collider on a child, so a name matches
                // either the collider's object or its parent. Every tile is named Number, so tap
                // Number takes the first shown tile. Hidden objects are skipped, so a tutorial
                // number can't be tapped before it shows.
                var target = Object.FindObjectsOfType<Collider2D>().Select(c => c.transform)
                    .FirstOrDefault(t => t.gameObject.name == words[1] || t.parent?.gameObject.name == words[1]);
                if (target == null)
                    return "no " + words[1] + " is shown";
                // With the camera at the origin, tutorial number 1 at x = -1.5 maps to (-1.5 / (10
                // / 1920) + 540, 960) = (252, 960). Host.Tap then puts the finger down for one
                // frame and lifts it in the next.
                Host.Tap(Camera.main.WorldToScreenPoint(target.position));
                break;
            case "press":
                // Only shown buttons are searched. When two shown buttons share a name, the one
                // earlier in the scene's object list is pressed.
                var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == words[1]);
                if (button == null)
                    return "no button " + words[1] + " is shown";
                button.onClick();
                // The handler runs outside any frame; the two frames after it let what it set
                // going take effect before the screen is read.
                Host.Frame();
                Host.Frame();
                break;
            case "back":
                Host.Back();
                break;
            case "background":
                Host.Background();
                break;
            case "show":
                break;
            default:
                return help;
        }
        return Show();
    }

    /// <summary>
    /// The screen as text: the scene, its shown texts, images and buttons, and the round's grid
    /// (top row first) or the other things that can be tapped.
    /// </summary>
    public static string Show()
    {
        var lines = new List<string> { "-- " + SceneManager.GetActiveScene().name + " --" };
        lines.AddRange(Object.FindObjectsOfType<Text>().Select(t => t.gameObject.name + ": " + t.text));
        lines.AddRange(Object.FindObjectsOfType<Image>().Select(i => i.gameObject.name + ": alpha " + i.canvasRenderer.GetAlpha().ToString("0.00")));
        var buttons = Object.FindObjectsOfType<Button>();
        if (buttons.Any())
            lines.Add(string.Join(" ", buttons.Select(b => "[" + b.gameObject.name + "]")));
        // The grid comes from the first shown MapManager, and while there is one it takes the
        // place of the targets line.
        var map = Object.FindObjectsOfType<MapManager>().FirstOrDefault()?.map;
        var targets = Object.FindObjectsOfType<Collider2D>();
        // Enumerable.Reverse returns a reversed sequence and leaves the map's own row order alone.
        // Each cell is padded to four characters, so a row of 3, a hidden tile and 12 reads "   3
        // .  12".
        if (map != null)
            lines.AddRange(Enumerable.Reverse(map).Select(row => string.Concat(row.Select(tile => Cell(tile).PadLeft(4)))));
        else if (targets.Any())
            lines.Add("targets: " + string.Join(" ", targets.Select(c => c.transform.parent.gameObject.name)));
        return string.Join(Environment.NewLine, lines);
    }

    private static string Cell(GameObject tile)
    {
        var text = tile.GetComponent<TextMesh>().text;
        // A tile that is hidden, or whose number text is empty, shows as a dot.
        return tile.activeInHierarchy && text != "" ? text : ".";
    }

    private static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        // The parent is set before SetActive, so activeInHierarchy already counts the parent when
        // SetActive wakes the object.
        gameObject.transform.parent = parent?.transform;
        gameObject.SetActive(active);
        return gameObject;
    }

    private static Text Label(string name, string text, GameObject parent = null, bool active = true)
    {
        var label = Make(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static void AddButton(string label, Action onClick, GameObject parent = null)
    {
        // The object carries the label as its name, which is what press matches and what the
        // [NAME] list shows.
        Make(label, parent).AddComponent<Button>().onClick = onClick;
    }

    private static GameObject MakeCamera()
    {
        // The camera stays at the origin, so world point (0, 0) maps to the screen centre (540,
        // 960).
        var camera = Make("Main Camera");
        camera.AddComponent<Camera>();
        return camera;
    }

    private static void Splash()
    {
        MakeCamera();
        var logo = Make("Logo");
        logo.AddComponent<SplashLoader>().splashImage = logo.AddComponent<Image>();
    }

    private static void Tutorial()
    {
        MakeCamera();
        var tutorial = Make("Tutorial").AddComponent<TutorialManager>();
        tutorial.tip1 = Label("tip1", "Numbers appear on the grid", null, false);
        tutorial.tip2 = Label("tip2", "Tap them in order", null, false);
        tutorial.tip3 = Label("tip3", "The faster you tap, the more you score", null, false);
        tutorial.tip4 = Label("tip4", "A wrong number ends the round", null, false);
        // The numbers stand 1.5 world units apart on one row, which is 288 screen pixels at 192
        // pixels per unit.
        tutorial.one = Number("1", -1.5f);
        tutorial.two = Number("2", 0);
        tutorial.three = Number("3", 1.5f);
        tutorial.touch = Label("Touch", "Tap the number", null, false).gameObject;
    }

    /// <summary>
    /// A tutorial number, hidden, with its collider on a child.
    /// </summary>
    private static GameObject Number(string name, float x)
    {
        // While this root is hidden, the child's collider is skipped by FindObjectsOfType and so
        // by the tap command.
        var number = Make(name, null, false);
        number.transform.position = new Vector3(x, 0);
        Make("Collider", number).AddComponent<BoxCollider2D>();
        return number;
    }

    private static void MainMenu()
    {
        MakeCamera();
        var background = Make("Background");
        background.AddComponent<Image>();
        background.AddComponent<RadialBackgroundManager>().d = 0.25f;
        Make("Main").AddComponent<MainManager>().bestScore = Label("bestScore", "0");
        var menu = Make("Menu").AddComponent<MainMenuManager>();
        AddButton("Play", menu.Play);
        AddButton("Options", menu.ToOptions);
        AddButton("Credits", menu.ToCredits);
        AddButton("Tutorial", menu.ToTuto);
        AddButton("Facebook", menu.GoToFacebookPage);
    }

    private static void Options()
    {
        MakeCamera();
        var options = Make("Options").AddComponent<OptionsManager>();
        options.sfxText = Label("sfx", "Off");
        options.vibrationText = Label("vibrations", "Off");
        // The Back button needs a MainMenuManager, so one goes on the same object as the
        // OptionsManager.
        var menu = options.gameObject.AddComponent<MainMenuManager>();
        AddButton("Sound", options.ToggleSFX);
        AddButton("Vibrations", options.ToggleVibrations);
        AddButton("Back", menu.ToMainMenu);
    }

    private static void Credits()
    {
        MakeCamera();
        Label("Credits", "Thanks for playing");
        AddButton("Back", Make("Menu").AddComponent<MainMenuManager>().ToMainMenu);
    }

    private static void Chrono()
    {
        MakeCamera().AddComponent<AudioManager>();
        var canvas = Make("Canvas");
        var panels = canvas.AddComponent<PanelManager>();
        var errors = canvas.AddComponent<ErrorManager>();
        var manager = Make("GameManager");
        var chrono = manager.AddComponent<ChronoManager>();
        // While disabled, the ChronoManager is not live, so the frame loop calls neither its Start
        // nor its Update.
        chrono.enabled = false;
        var map = manager.AddComponent<MapManager>();
        // One prefab serves as both ChronoManager's numberObject and MapManager's number; the
        // bonus prefab differs only in its sprite's name.
        chrono.numberObject = map.number = Tile("Number");
        map.bonus = Tile("Bonus");

        var ingame = chrono.ingamePanel = Make("ingamePanel", canvas, false);
        chrono.score = Label("Score", "0", ingame);
        AddButton("Pause", chrono.Pause, ingame);
        chrono.countdown = Label("Countdown", "3", canvas);
        chrono.countdown.gameObject.AddComponent<CountdownManager>().count = chrono.countdown;

        var pause = chrono.pausePanel = Make("pausePanel", canvas, false);
        Label("Title", "Paused", pause);
        AddButton("Resume", chrono.Resume, pause);
        AddButton("Retry", chrono.Retry, pause);
        AddButton("Settings", panels.ToSettings, pause);
        AddButton("Menu", chrono.DeleteAndGoToMenu, pause);

        // ChronoManager and ErrorManager share one defeat panel. The score, best score, ad and
        // button panels start hidden inside it.
        var defeat = chrono.defeatPanel = errors.defeatPanel = Make("defeatPanel", canvas, false);
        Label("Title", "Game over", defeat);
        chrono.scorePanel = Make("scorePanel", defeat, false);
        Label("Score", "0", chrono.scorePanel);
        Label("BestScore", "0", Make("bestScore", chrono.scorePanel));
        chrono.bestScorePanel = Make("bestScorePanel", defeat, false);
        Label("Title", "New best score", chrono.bestScorePanel);
        Label("Score", "0", chrono.bestScorePanel);
        chrono.adPanel = Make("adPanel", defeat, false);
        AddButton("Continue", chrono.Resume, chrono.adPanel);
        AddButton("Error", errors.TogglePanel, chrono.adPanel);
        chrono.buttonPanel = Make("buttonPanel", defeat, false);
        AddButton("Replay", panels.Replay, chrono.buttonPanel);
        AddButton("Menu", panels.ToExit, chrono.buttonPanel);

        errors.errorPanel = Make("errorPanel", canvas, false);
        Label("Message", "The ad could not be shown", errors.errorPanel);
        AddButton("OK", errors.TogglePanel, errors.errorPanel);
    }

    /// <summary>
    /// A tile prefab, kept out of the scene: the number on the root, the sprite, its animator and
    /// its collider on a child.
    /// </summary>
    private static GameObject Tile(string sprite)
    {
        // Both prefabs have roots named Number, whatever the sprite. That is the name tap NAME and
        // the targets line use for tiles.
        var tile = Make("Number");
        tile.AddComponent<NumberManager>();
        tile.AddComponent<TextMesh>();
        var body = Make("Sprite", tile);
        body.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        body.AddComponent<Animator>();
        body.AddComponent<BoxCollider2D>();
        // Once removed from the scene's object list, the prefab is neither woken nor found. Copies
        // made by Instantiate join the scene as new objects.
        Host.MakePrefab(tile);
        return tile;
    }
}
