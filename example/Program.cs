/*
 * Drives the game from text commands instead of a player. Start gives Host a scene-building
 * callback, queues the menu scene and runs one frame so the menu is built and its behaviours
 * started, then prints a summary. Main passes each line of standard input to Command until input
 * ends or Host.quit is set. Command looks up a named object in Host.scene, presses a button, sets
 * the slider or toggle or moves the player, advances frames and prints the menu widgets or the
 * level's player, neighbour, music and camera. BuildMenu and BuildLevel name the objects that
 * Command and Print look up.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Plays Unity's part: builds the menu and level scenes as the editor holds them, passes the player's
/// commands from standard input and prints what the player would see.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each name is used three ways: as a button name for "click", as a LevelSelect field
    /// "&lt;name&gt;Button" and as a method "Set&lt;name&gt;". A name with no such public field
    /// makes GetField return null, and the SetValue call then throws.
    /// </summary>
    static readonly string[] Languages = { "English", "Russian", "Spanish", "German", "Italian", "Chinese", "Japan" };

    public static void Main()
    {
        Start();
        string line;
        // Host.quit is checked before the next line is read, so after Quit no further input is
        // consumed.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    // Launches the game on its first scene, the main menu.
    public static void Start()
    {
        // Cleared so that a fresh Start works after an earlier launch has quit.
        Host.quit = false;
        // Any scene name other than "Menu" builds the one level layout, so "1" and "4" give the
        // same level.
        Host.BuildScene = name =>
        {
            if (name == "Menu")
            {
                BuildMenu();
            }
            else
            {
                BuildLevel();
            }
        };
        // LoadScene only queues the scene; the Frame call below builds it and runs Start on its
        // behaviours.
        SceneManager.LoadScene("Menu");
        Host.Frame();
        Print();
    }

    public static void Command(string line)
    {
        // An empty line leaves verb null, which matches no case and is reported as unknown.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.FirstOrDefault(), arg = words.Length > 1 ? words[1] : "";
        // Every accepted command advances at least one frame, so Update can react to the change
        // before Print runs.
        int frames = 1;
        switch (verb)
        {
            // "click" with a missing or extra word falls through to the unknown-command branch.
            case "click" when words.Length == 2:
                if (!Has(arg, out Button button))
                {
                    // A missing object has already been reported by Has; the command then runs no
                    // frame and prints nothing more.
                    return;
                }
                button.Press();
                break;
            case "music" when Number(arg, out float volume):
                if (!Has("Music", out Slider slider))
                {
                    return;
                }
                slider.value = volume;
                break;
            case "mute" when arg == "on" || arg == "off":
                if (!Has("Mute", out Toggle toggle))
                {
                    return;
                }
                toggle.isOn = arg == "on";
                break;
            case "walk" when words.Length == 3 && Number(arg, out float x) && Number(words[2], out float z):
                if (!Has("Player", out Transform player))
                {
                    return;
                }
                // Moves the player straight to ground level (y = 0) with no collision check.
                player.position = new Vector3(x, 0, z);
                break;
            case "wait" when Number(arg, out float seconds):
                // Seconds become frames of Host.deltaTime (0.05 s). For example, "wait 4" gives 80
                // frames. "wait 0.01" rounds to 0 and is raised to 1, and so is any negative time.
                frames = Math.Max(1, (int)Math.Round(seconds / Host.deltaTime));
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                return;
        }
        // After Quit no frame runs and nothing is printed, so "Quitting" stays the last output.
        if (Host.quit)
        {
            return;
        }
        for (int i = 0; i < frames; i++)
        {
            Host.Frame();
        }
        Print();
    }

    /// <summary>
    /// Returns the first object with that name, active or not, or null if there is none.
    /// </summary>
    public static GameObject Find(string name) => Host.scene.FirstOrDefault(o => o.name == name);

    static bool Has<T>(string name, out T component)
    {
        component = Find(name) is GameObject found ? found.GetComponent<T>() : default;
        if (component == null)
        {
            Console.WriteLine("This scene has no " + name);
        }
        return component != null;
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same under any system locale; exponents are also
    /// accepted.
    /// </summary>
    static bool Number(string text, out float value) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    static Button MakeButton(string name, LevelSelect menu, string method)
    {
        Button button = new GameObject(name).AddComponent<Button>();
        // A null method gives a button with no listener.
        if (method != null)
        {
            // The method name must match a parameterless void instance method of LevelSelect;
            // otherwise CreateDelegate throws.
            button.onClick.AddListener((Action)Delegate.CreateDelegate(typeof(Action), menu, method));
        }
        return button;
    }

    static void BuildMenu()
    {
        GameObject menu = new GameObject("Menu");
        menu.AddComponent<AudioSource>();
        menu.AddComponent<AdmobControl>();
        LevelSelect select = menu.AddComponent<LevelSelect>();
        foreach (string language in Languages)
        {
            typeof(LevelSelect).GetField(language + "Button").SetValue(select, MakeButton(language, select, "Set" + language));
        }
        for (int i = 1; i <= 10; i++)
        {
            // Fills LevelSelect fields lvl1 to lvl10 with the level buttons.
            typeof(LevelSelect).GetField("lvl" + i).SetValue(select, MakeButton("lvl" + i, select, null));
        }
        MakeButton("Play", select, "OpenLevelSelect");
        MakeButton("Back", select, "GoToMainMenu");
        MakeButton("Settings", select, "OpenSettings");
        MakeButton("CloseSettings", select, "CloseSettings");
        MakeButton("MoreApps", select, "MoreApps");
        MakeButton("VoteTheApp", select, "VoteTheApp");
        MakeButton("Quit", select, "Quit");
        select.music = new GameObject("Music").AddComponent<Slider>();
        select.mute = new GameObject("Mute").AddComponent<Toggle>();
        select.settingsMenu = new GameObject("SettingsMenu");
        select.mainMenu = new GameObject("MainMenu");

        GameObject title = new GameObject("Title");
        title.AddComponent<Text>();
        TranslateScript translate = title.AddComponent<TranslateScript>();
        translate.EnglishText = "Play";
        translate.RussianText = "Играть";
        translate.SpanishText = "Jugar";
        translate.GermanText = "Spielen";
        translate.ItalianText = "Gioca";
        translate.ChineseText = "开始";
        translate.JapanText = "プレイ";
        // Blank placeholder fonts.
        translate.EnglishSpanishGermanItalian = new Font("LatinFont");
        translate.RussianFont = new Font("CyrillicFont");
        translate.ChineseJapanFont = new Font("CJKFont");
    }

    // One plain layout for every level: the neighbour patrols north of a long wall, the player
    // starts south of it.
    static void BuildLevel()
    {
        // The tag lets GameObject.FindWithTag("Player") find this object.
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<FirstPersonController>();
        BoxCollider body = player.AddComponent<BoxCollider>();
        // The centre at height 1 and height 2 make the body span y 0 to 2. It is 0.6 wide, and it
        // is the box that raycasts hit.
        body.center = new Vector3(0, 1, 0);
        body.size = new Vector3(0.6f, 2, 0.6f);
        AudioSource music = player.AddComponent<AudioSource>();
        Sound sound = player.AddComponent<Sound>();
        // Blank placeholder clips.
        sound.mainMusic = music.clip = new AudioClip("mainMusic", 120);
        sound.catchMusic = new AudioClip("catchMusic", 120);
        // Music starts at build time; with the stub's clip length it counts as playing for 120 s
        // of host time.
        music.Play();

        GameObject neighbor = new GameObject("Neighbor");
        // The neighbour starts at (20, 0, 20), north of the wall, and patrols at speed 2.
        neighbor.transform.position = new Vector3(20, 0, 20);
        neighbor.AddComponent<AudioSource>();
        neighbor.AddComponent<Animator>();
        neighbor.AddComponent<NavMeshAgent>().speed = 2;
        NeighborAI ai = neighbor.AddComponent<NeighborAI>();
        ai.stepSound = new AudioClip("step", 0.5f);
        // Builds objects Waypoint0 to Waypoint2 at these points; their order in the array is the
        // order of the patrol.
        ai.waypoints = new[] { new Vector3(10, 0, 20), new Vector3(30, 0, 20), new Vector3(30, 0, 28) }.Select((point, i) =>
        {
            GameObject waypoint = new GameObject("Waypoint" + i);
            waypoint.transform.position = point;
            return waypoint;
        }).ToArray();

        BoxCollider wall = new GameObject("Wall").AddComponent<BoxCollider>();
        // The wall spans x −100 to 100, z 14.75 to 15.25 and y 0 to 2, so it blocks low rays
        // between the north and south sides.
        wall.center = new Vector3(0, 1, 15);
        wall.size = new Vector3(200, 2, 0.5f);

        new GameObject("MinimapCamera").AddComponent<MinimapCamerafollow>().myPlayer = player;
    }

    static void Print()
    {
        // The level has no object named "Menu", so this choice picks which summary to print.
        if (Find("Menu") is GameObject menu)
        {
            // Buttons are listed in creation order: the languages, then lvl1 to lvl10, then Play
            // and the other menu buttons.
            var buttons = Host.scene.Select(o => o.GetComponent<Button>()).Where(b => b != null);
            Console.WriteLine("Buttons: " + string.Join(", ", buttons.Select(b => b.gameObject.name + (b.interactable ? "" : " (locked)"))));
            Console.WriteLine(FormattableString.Invariant($"Music slider {Find("Music").GetComponent<Slider>().value:F2}, mute {(Find("Mute").GetComponent<Toggle>().isOn ? "on" : "off")}, menu music volume {menu.GetComponent<AudioSource>().volume:F2}"));
            Console.WriteLine("Main menu " + Shown("MainMenu") + ", settings " + Shown("SettingsMenu"));
            Text text = Find("Title").GetComponent<Text>();
            // Before a font is assigned, the font name prints as empty.
            Console.WriteLine("Text \"" + text.text + "\" in " + text.font?.name);
            return;
        }
        GameObject neighbor = Find("Neighbor");
        NavMeshAgent agent = neighbor.GetComponent<NavMeshAgent>();
        GameObject player = Find("Player");
        AudioSource music = player.GetComponent<AudioSource>();
        Console.WriteLine("Player " + player.transform.position + ", gameOver " + player.GetComponent<FirstPersonController>().gameOver);
        Console.WriteLine(FormattableString.Invariant($"Neighbor {neighbor.transform.position}, speed {agent.speed}, WalkSpeed {neighbor.GetComponent<Animator>().GetFloat("WalkSpeed"):F2}, step sound {(neighbor.GetComponent<AudioSource>().isPlaying ? "playing" : "silent")}"));
        Console.WriteLine(FormattableString.Invariant($"Music {music.clip.name} at volume {music.volume:F2}, listener volume {AudioListener.volume:F2}"));
        Console.WriteLine("Minimap camera " + Find("MinimapCamera").transform.position);
    }

    /// <summary>
    /// Throws if no object has that name.
    /// </summary>
    static string Shown(string name) => Find(name).activeSelf ? "shown" : "hidden";
}
