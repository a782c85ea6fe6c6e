/*
 * Tests the game through Program.Start and Program.Command, the same entry points as the console,
 * and checks printed text and scene objects found through Program.Find. Host, Console and
 * PlayerPrefs are static and shared by the whole process, so parallel runs are disabled. The base
 * constructor also resets the listener volume, which no scene resets. Menu tests cover saved
 * settings, language, audio, level unlocking, panels and ads; level tests cover patrol, sight,
 * chase, music and the minimap.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test launches the example program afresh on cleared saved prefs.
public abstract class GameTests
{
    /// <summary>
    /// Replaced on each Launch, so Play returns all output since the last launch, not only the
    /// output of its own commands.
    /// </summary>
    StringWriter seen;

    protected GameTests()
    {
        PlayerPrefs.DeleteAll();
        AudioListener.volume = 1;
    }

    // Starts the game and runs the player's commands; returns all that was printed.
    protected string Launch(params string[] commands)
    {
        // Redirected before Start so the menu build and the first summary are captured.
        Console.SetOut(seen = new StringWriter());
        Program.Start();
        return Play(commands);
    }

    protected string Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
        }
        return seen.ToString();
    }

    /// <summary>
    /// Throws if no object has that name.
    /// </summary>
    protected static T Get<T>(string name) => Program.Find(name).GetComponent<T>();
}

public class MenuTests : GameTests
{
    [Fact]
    public void FirstLaunchSeedsDefaultsAndLaterLaunchRestoresSaved()
    {
        Launch();
        // The expected first-launch defaults: language 0, music 0.5, mute 0 and First 1.
        Assert.Equal((0, 0.5f, 0, 1), (PlayerPrefs.GetInt("Language"), PlayerPrefs.GetFloat("Music"), PlayerPrefs.GetInt("Mute"), PlayerPrefs.GetInt("First")));
        Play("click Spanish", "music 0.2", "mute on");
        // Reads the file itself, which shows that a setting is written through at once.
        Assert.Contains("Language=2", File.ReadAllText("PlayerPrefs.txt"));

        // The second launch rebuilds the menu from the saved settings: Spanish stays locked, and
        // mute on makes the menu volume 0.
        Launch();
        Assert.False(Get<Button>("Spanish").interactable);
        Assert.Equal(0.2f, Get<Slider>("Music").value);
        Assert.True(Get<Toggle>("Mute").isOn);
        Assert.Equal(0, Get<AudioSource>("Menu").volume);
    }

    [Fact]
    public void ChosenLanguageIsSavedLockedAndTranslatedWithinFourSeconds()
    {
        Launch("click Russian");
        Assert.Equal(1, PlayerPrefs.GetInt("Language"));
        Assert.False(Get<Button>("Russian").interactable);
        Assert.True(Get<Button>("English").interactable);
        // The title is not translated yet one frame after the click.
        Assert.Equal("Play", Get<Text>("Title").text);

        // 80 frames, after which the Russian text and the Cyrillic font are in place.
        Play("wait 4");
        Assert.Equal("Играть", Get<Text>("Title").text);
        Assert.Equal("CyrillicFont", Get<Text>("Title").font.name);
    }

    [Fact]
    public void SliderAndMuteAreSavedAndDriveMenuMusic()
    {
        Launch("music 0.8");
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("Music"));
        Assert.Equal(0.8f, Get<AudioSource>("Menu").volume);

        Play("mute on");
        Assert.Equal(1, PlayerPrefs.GetInt("Mute"));
        Assert.Equal(0, Get<AudioSource>("Menu").volume);

        Play("mute off");
        Assert.Equal(0.8f, Get<AudioSource>("Menu").volume);
    }

    [Fact]
    public void CompletedLevelsOpenTheNextLevelsAndAnOpenLevelLoads()
    {
        // With three completed levels, lvl1 to lvl4 are open, so clicking lvl5 must not load a
        // scene.
        PlayerPrefs.SetInt("CompletedLevels", 3);
        string seen = Launch("click Play", "click lvl5");
        for (int level = 1; level <= 10; level++)
        {
            Assert.Equal(level <= 4, Get<Button>("lvl" + level).interactable);
        }
        Assert.DoesNotContain("Loading scene 5", seen);

        seen = Play("click lvl4");
        // The banner is hidden right before level 4 loads.
        Assert.Contains("Ad: banner hidden\nLoading scene 4", seen);
        Assert.NotNull(Program.Find("Neighbor"));
    }

    [Fact]
    public void PanelsOpenAndCloseAndInterstitialShows()
    {
        string seen = Launch("click Play");
        Assert.Contains("Ad: banner", seen);
        Assert.False(Program.Find("MainMenu").activeSelf);
        Assert.False(Program.Find("SettingsMenu").activeSelf);

        Play("click Back", "click Settings");
        Assert.True(Program.Find("MainMenu").activeSelf);
        Assert.True(Program.Find("SettingsMenu").activeSelf);

        seen = Play("click CloseSettings");
        Assert.False(Program.Find("SettingsMenu").activeSelf);
        // Splitting on two occurrences gives three parts, so exactly two interstitials have shown
        // since this launch.
        Assert.Equal(3, seen.Split("Ad: interstitial").Length);
    }

    [Fact]
    public void WithAdsRemovedNoAdIsRequestedOrShownAndTheMenuStillWorks()
    {
        PlayerPrefs.SetInt("AdsRemoved", 1);
        string seen = Launch("click Play", "click Back", "click Settings", "click CloseSettings", "click Quit");
        Assert.DoesNotContain("Ad:", seen);
        Assert.True(Program.Find("MainMenu").activeSelf);
        Assert.False(Program.Find("SettingsMenu").activeSelf);
        Assert.True(Host.quit);
    }

    [Fact]
    public void StoreLinksOpenAndQuitShowsTheInterstitialAndEndsTheProgram()
    {
        // Scripted input: "fly" is unknown, "Nowhere" is not an object, and the "click Play" after
        // Quit must never run.
        Console.SetIn(new StringReader("click MoreApps\nclick VoteTheApp\nfly\nclick Nowhere\nclick Quit\nclick Play\n"));
        StringWriter seen = new StringWriter();
        Console.SetOut(seen);
        Program.Main();
        Assert.Contains("Opening https://play.google.com/store/apps/developer?id=Sample+Publisher", seen.ToString());
        Assert.Contains("Opening https://play.google.com/store/apps/details?id=com.example.samplegame", seen.ToString());
        Assert.Contains("Unknown command: fly\nThis scene has no Nowhere\n", seen.ToString());
        // The interstitial from Quit is the last ad, and nothing prints after "Quitting".
        Assert.EndsWith("shown\nQuitting\n", seen.ToString());
    }
}

public class LevelTests : GameTests
{
    /// <summary>
    /// Looks the object up again on each use, so it stays valid after a relaunch.
    /// </summary>
    static FirstPersonController Player => Get<FirstPersonController>("Player");
    static AudioSource Music => Get<AudioSource>("Player");

    [Fact]
    public void LevelMusicFollowsSettingsAndTheChase()
    {
        Launch("music 0.3", "click Play", "click lvl1");
        Assert.Equal(0.3f, Music.volume);
        Assert.Equal("mainMusic", Music.clip.name);
        Assert.True(Music.isPlaying);

        Play("walk 18 18");
        Assert.Equal("catchMusic", Music.clip.name);

        // Out of reach until the chase is over, then behind the wall from the neighbour.
        Play("walk 200 18", "wait 14");
        Assert.Equal("catchMusic", Music.clip.name);
        // Places the player at the neighbour's x on the far side of the wall, out of its sight.
        float x = Program.Find("Neighbor").transform.position.x;
        Play(FormattableString.Invariant($"walk {x} 10"));
        Assert.Equal("mainMusic", Music.clip.name);

        // Muting in the menu carries into the level as a listener volume of 0.
        Launch("mute on", "click Play", "click lvl1");
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void NeighborWalksWaypointsInOrderPausingAtEach()
    {
        Launch("click Play", "click lvl1", "wait 6");
        GameObject neighbor = Program.Find("Neighbor");
        // From (20, 0, 20) to Waypoint0 at (10, 0, 20) is 10 units, which take 5 s at speed 2.
        // After 6 s the neighbour stands there, still and silent.
        Assert.Equal("(10.00, 0.00, 20.00)", neighbor.transform.position.ToString());
        Assert.Equal(0, neighbor.GetComponent<Animator>().GetFloat("WalkSpeed"));
        Assert.False(neighbor.GetComponent<AudioSource>().isPlaying);

        Play("wait 4");
        // Heading for Waypoint1 at (30, 0, 20) along +x at speed 2.
        Assert.True(neighbor.GetComponent<NavMeshAgent>().velocity.x > 1.9f);
        Assert.Equal(2, neighbor.GetComponent<Animator>().GetFloat("WalkSpeed"), 3);
        Assert.True(neighbor.GetComponent<AudioSource>().isPlaying);

        // Past the third waypoint it heads back to the first.
        Play("wait 17");
        Vector3 way = neighbor.GetComponent<NavMeshAgent>().velocity;
        // Going from (30, 0, 28) back to (10, 0, 20) lowers both x and z.
        Assert.True(way.x < 0 && way.z < 0);
    }

    [Fact]
    public void SeenPlayerIsChasedAndCaught()
    {
        Launch("click Play", "click lvl1", "walk 18 18");
        // Being seen raises the neighbour's speed from 2 to 4.
        Assert.Equal(4, Get<NavMeshAgent>("Neighbor").speed);
        Play("wait 1");
        Assert.True(Player.gameOver);
    }

    [Fact]
    public void ChaseGoesOnOutOfSight()
    {
        // (0, 0, 40) is away from the neighbour, yet the chase still ends in a catch.
        Launch("click Play", "click lvl1", "walk 18 18", "walk 0 40", "wait 8");
        Assert.True(Player.gameOver);
    }

    [Fact]
    public void ContactAfterWinningDoesNotEndTheGame()
    {
        Launch("click Play", "click lvl1");
        // Set directly, with no way of winning played out.
        Player.wonGame = true;
        Play("walk 18 18", "wait 1");
        Assert.False(Player.gameOver);
        Assert.Equal("mainMusic", Music.clip.name);
    }

    [Fact]
    public void PlayerBehindTheWallBehindTheNeighborOrTooFarIsNotSeen()
    {
        // In order: behind the wall, behind the neighbour and too far away.
        foreach (string spot in new[] { "20 12", "25 20", "7 20" })
        {
            Launch("click Play", "click lvl1", "walk " + spot);
            // Patrol speed and main music show that the player was not seen.
            Assert.Equal(2, Get<NavMeshAgent>("Neighbor").speed);
            Assert.Equal("mainMusic", Music.clip.name);
        }
    }

    [Fact]
    public void MinimapCameraStaysAboveThePlayer()
    {
        Launch("click Play", "click lvl1", "walk 5 7");
        // The camera copies the player's x and z and stays at height 100.
        Assert.Equal("(5.00, 100.00, 7.00)", Program.Find("MinimapCamera").transform.position.ToString());
    }
}
