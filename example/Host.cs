// The start: a console program that does Unity's part for Jumping Man and no more. It builds the two
// scenes, runs frames on the engine stand-in (stubs/UnityEngine) and takes commands from standard input,
// one a line; after each it prints the last frame's screen, one drawn item a line.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds no state of its own: the scenes, the input and the drawn screen live in static members of
/// Engine and Input, which the tests drive too.
/// </summary>
public static class Host
{
    public static void Main()
    {
        Open();
        // Reads until standard input ends, when ReadLine gives null; a command whose number or key
        // name fails to parse throws out of Command and so ends the program.
        for (string line; (line = Console.ReadLine()) != null;) Command(line);
    }

    public static void Open()
    {
        // Clearing first lets Open run again, as the tests do, without adding the scenes twice;
        // the order of adding sets each scene's index, Main Menu 0 and Gameplay 1.
        Engine.scenes.Clear();
        Engine.scenes.Add(("Main Menu", MainMenuScene));
        Engine.scenes.Add(("Gameplay", GameplayScene));
        Engine.Load(0);
        // Load only builds the objects; this first frame runs their Awake, Start and OnGUI, so
        // there is a screen to print.
        Frame();
        Print();
    }

    static void MainMenuScene()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        var menu = new GameObject("Main Menu");
        var mainMenu = menu.AddComponent<MainMenu>();
        menu.AddComponent<SaveData>();
        menu.AddComponent<Analyzer>();
        menu.AddComponent<SmoothScroll>();
        // Named blanks let the printed screen tell textures apart, as in the line texture credits.
        mainMenu.background = Blank("background");
        mainMenu.background2 = Blank("background2");
        mainMenu.credits = Blank("credits");
        // One texture per character in each array, MainMenu.characterNumber of each.
        mainMenu.characters = Enumerable.Range(0, MainMenu.characterNumber).Select(i => Blank("character " + i)).ToArray();
        mainMenu.greyedOutCharacters = Enumerable.Range(0, MainMenu.characterNumber).Select(i => Blank("greyed out character " + i)).ToArray();
    }

    static void GameplayScene()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        Platform("Platform1", 0);
        Platform("Platform2", 5);
        Platform("Platform3", 12);
        var player = new GameObject("Player");
        player.transform.position = new Vector3(0, 0.4f);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Analyzer>();
        player.AddComponent<SaveData>();
        player.AddComponent<FacebookScript>();
        player.AddComponent<Ads>();
        var controls = player.AddComponent<Controls>();
        controls.player = player.transform;
        controls.isTutorial = false;
        controls._slider = Blank("slider");
        // Platforms stand at x 0, 5 and 12; the player starts at x 0, over the first.
        controls.gradient = Blank("gradient");
        controls.jumpClip = new AudioClip { name = "jump" };
        controls.deathClip = new AudioClip { name = "death" };
    }

    // the player stands on a platform's top at y -0.1
    static void Platform(string name, float x)
    {
        var platform = new GameObject(name);
        platform.AddComponent<SpriteRenderer>();
        platform.transform.position = new Vector3(x, -0.6f);
        platform.transform.localScale = new Vector3(2.5f, 1, 1);
    }

    static Texture2D Blank(string name) => new Texture2D { name = name };

    public static void Command(string line)
    {
        // Splits at the first space only, so a name keeps any later spaces; an empty line gives
        // the word "" and so the help text.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
                Press(KeyCode.Mouse0);
                // Release sets Engine.clicked to NAME for its first frame, the one in which Mouse0
                // comes up.
                Release(KeyCode.Mouse0, argument);
                break;
            case "hold":
                Press(KeyCode.Mouse0);
                // Press already ran one frame, so N frames are held in all, and hold 1 adds none
                // here; int.Parse throws on a missing or non-numeric N.
                for (int i = 1; i < int.Parse(argument); i++) Frame();
                Release(KeyCode.Mouse0);
                break;
            case "drag":
                // Added before Press so that Press's frame sees the Began touch; Frame clears
                // touches after each frame.
                Input.touches.Add(new Touch { phase = TouchPhase.Began });
                Press(KeyCode.Mouse0);
                // drag -1440 gives a step of -360, so over four frames the mouse ends 1440 left of
                // the centre that Press set.
                float step = float.Parse(argument) / 4;
                for (int i = 0; i < 4; i++)
                {
                    Input.mousePosition.x += step;
                    Input.touches.Add(new Touch { phase = TouchPhase.Moved });
                    Frame();
                }
                // Seen in the same frame in which Mouse0 comes up.
                Input.touches.Add(new Touch { phase = TouchPhase.Ended });
                Release(KeyCode.Mouse0);
                break;
            case "key":
                // Enum.Parse throws on a name that is not a KeyCode.
                KeyCode key = Enum.Parse<KeyCode>(argument);
                Press(key);
                Release(key);
                break;
            case "wait":
                for (int i = 0; i < int.Parse(argument); i++) Frame();
                break;
            default:
                Console.WriteLine("commands: click NAME, hold N, drag DX, key K (E, R, Space), wait N");
                // Returns before Print, so a wrong command prints no screen.
                return;
        }
        Print();
    }

    static void Press(KeyCode key)
    {
        // Every press starts at the centre, so drags do not add up across commands.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2);
        Input.down.Add(key);
        // down lasts one frame; held stays until Release removes it.
        Input.held.Add(key);
        Frame();
    }

    // releases in one frame, then runs one frame with no input so that the screen shows what the release did
    static void Release(KeyCode key, string clickedStyle = null)
    {
        Input.held.Remove(key);
        Input.up.Add(key);
        Engine.clicked = clickedStyle;
        Frame();
        Frame();
    }

    static void Frame()
    {
        Engine.Frame();
        // One-frame input is cleared after the engine frame, so each item is seen by one Update
        // and OnGUI pass only.
        Input.down.Clear();
        Input.up.Clear();
        Input.touches.Clear();
        Engine.clicked = null;
    }

    /// <summary>
    /// Engine.Frame draws before it loads a level, so after a frame that loads one, drawn still
    /// holds the old scene's items.
    /// </summary>
    static void Print() => Engine.drawn.ForEach(Console.WriteLine);
}
