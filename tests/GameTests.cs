/*
 * Each test runs on a new GameTests instance, whose constructor points saves at a new temporary
 * folder, captures Console output and opens the menu, so the first menu screen is already
 * captured. Tests drive the game only through Host.Command, by way of Play, which returns just the
 * text those commands printed: drawn items and the stubs' log lines, such as Analytics:, Banner
 * and Facebook:. Engine, Input, PlayerPrefs, Random.source and Console's output are static, so the
 * assembly attribute runs the tests one at a time. Player<T> and Die need the Gameplay scene,
 * which is why tests first click startBtn.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each thing the game does, played through the start's scenes and commands, then the rule tests.
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // A new folder per test, so one test's save file is not read by another.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "jumping-man-tests", Guid.NewGuid().ToString());
        // The platform sets the selection's drag distances; on Android, the same characters need
        // drags 1.5 times as long.
        Application.platform = RuntimePlatform.LinuxPlayer;
        Console.SetOut(output);
        Host.Open();
    }

    string Play(params string[] commands)
    {
        // Text captured before this mark, such as the constructor's menu screen, is left out of
        // the result.
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands) Host.Command(command);
        return output.ToString().Substring(start);
    }

    /// <summary>
    /// Looks the player up on each call, so after a reload it gives the new Player's component.
    /// </summary>
    static T Player<T>() => GameObject.Find("Player").GetComponent<T>();

    // a run that ends in a fall with the given score; a charged jump from Platform1 passes every platform
    string Die(int score)
    {
        Player<Controls>().score = score;
        // hold 60 charges to the 650 cap, and 200 frames of waiting carry the run to the game-over
        // screen, which is returned.
        return Play("hold 60", "wait 200");
    }

    [Fact]
    public void OpenShowsTheSavedHighScore()
    {
        Assert.Contains("label High Score  0", output.ToString());
        Play("click startBtn");
        Player<Controls>().score = 12;
        // Saves directly, without a death; reopening then reads the value back into the menu.
        Player<SaveData>().save(Player<Controls>());
        Host.Open();
        Assert.Contains("label High Score  12", output.ToString());
    }

    [Fact]
    public void MuteTogglesAndOutlivesARestart()
    {
        Assert.Contains("texture Textures/Sound Off", Play("click muteBtn"));
        Host.Open();
        // Mute outlives Host.Open because PlayerPrefs is static and Open does not clear it.
        Assert.Equal(1, PlayerPrefs.GetInt("Mute"));
        // wait 1 prints a fresh screen, since what Open printed lies before Play's mark.
        Assert.Contains("texture Textures/Sound Off", Play("wait 1"));
        Play("click startBtn");
        Assert.Equal(0, Player<AudioSource>().volume);
        Play("key R");
        Host.Open();
        Assert.Contains("texture Textures/Sound On", Play("click muteBtn"));
        Play("click startBtn");
        Assert.Equal(1, Player<AudioSource>().volume);
    }

    [Fact]
    public void CreditsShowAndTheNextPressClosesThem()
    {
        Assert.Contains("texture credits", Play("click creditsText"));
        // A press of one frame is enough to close the credits.
        Assert.DoesNotContain("texture credits", Play("hold 1"));
    }

    [Fact]
    public void CharacterSelectionScrollsToTheCharacterUnderTheCentre()
    {
        string opened = Play("click characterSelectBtn");
        Assert.Contains("label JUMPING MAN", opened);
        Assert.Contains("button characterCheckBtn", opened);
        // On Linux, -1440 reaches MELDALIA, which is locked at high score 0 and so offers no check
        // button.
        string dragged = Play("drag -1440");
        Assert.Contains("label MELDALIA\nlabel YOU NEED TO \nSCORE 20 TO UNLOCK", dragged);
        Assert.DoesNotContain("button characterCheckBtn", dragged);
        Assert.Contains("label SLIME", Play("drag -5760"));
        Assert.Contains("label High Score  0", Play("click characterSelectCloseBtn"));
        Application.platform = RuntimePlatform.Android;
        Assert.Contains("label JUMPING MAN", Play("click characterSelectBtn"));
        Assert.Contains("label MELDALIA", Play("drag -2160"));
        Assert.Contains("label SLIME", Play("drag -8640"));
        // Across the two openings, only one screen-view hit is sent.
        Assert.Single(Regex.Matches(output.ToString(), "Analytics: screen Character Selection"));
    }

    [Fact]
    public void AHighScoreOf20UnlocksMeldalia()
    {
        Play("click startBtn");
        // A death at score 20 stores the high score that unlocks MELDALIA, stored below as
        // character 1.
        Die(20);
        Assert.Contains("label High Score  20", Play("click mainMenuStyle"));
        Play("click characterSelectBtn");
        string dragged = Play("drag -1440");
        Assert.Contains("label MELDALIA\nlabel DESIGNER OF JUMPING MAN", dragged);
        Assert.Contains("button characterCheckBtn", dragged);
        Play("click characterCheckBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("Selected Character"));
    }

    [Fact]
    public void StartLoadsTheStoredCharacterAndBarnsJumpsInThreeSteps()
    {
        PlayerPrefs.SetInt("Selected Character", 4);
        Play("click startBtn");
        Assert.Equal("Characters/Barns/Barns JumpA", Player<SpriteRenderer>().sprite.name);
        Assert.Equal("Animators/Barns/Barns", Player<Animator>().runtimeAnimatorController.name);
        // A 16-frame charge and 80 frames of flight must log Jump 1, 2 and 3, in that order.
        string jump = Play("hold 16", "wait 80");
        Assert.Matches("(?s)Jump 1.*Jump 2.*Jump 3", jump);
        Assert.Contains("texture Characters/Barns/Barns JumpA", Die(0));
    }

    [Fact]
    public void TutorialShowsUntilTheFirstPress()
    {
        Assert.Contains("label TAP AND HOLD ANYWHERE TO JUMP", Play("click startBtn"));
        Assert.DoesNotContain("TAP AND HOLD", Play("hold 1"));
        // The first press stores Tutorial 1, which keeps the hint away after the key R reload.
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        Assert.DoesNotContain("TAP AND HOLD", Play("key R"));
    }

    [Fact]
    public void AChargedJumpLandsOnPlatform2AndMovesTheUnseenPlatform()
    {
        Play("click startBtn", "hold 16");
        // hold 16 gives jumpPower 200, enough to land on Platform2 at x 5, and the score label 1
        // is the last item drawn.
        string landed = Play("wait 80");
        Assert.EndsWith("label 1\n", landed);
        Assert.Equal(5, Player<Transform>().position.x);
        Assert.Equal(200, Player<Controls>().jumpPower);
        float gap = GameObject.Find("Platform3").transform.position.x - 5;
        // Platform3 must stand 3 to 14 beyond the player's x of 5.
        Assert.InRange(gap, 3, 14);
        Assert.True(Camera.main.transform.position.x > 5);
    }

    [Fact]
    public void AFallEndsTheRunAndCountsTheDeaths()
    {
        Play("click startBtn");
        string over = Die(0);
        Assert.Matches("(?s)HIGH_SCORE 0.*DEATH 0.*DEATH_COUNT 1 .*FAIL_COUNT 1 .*Banner shown", over);
        Assert.Contains("label CODE: 0000\nlabel YOUR SCORE WAS 0", over);
        Assert.Contains("texture Characters/Main Character/Jumping man 128px\nbutton mainMenuStyle\nbutton retryStyle", over);
        // Score 0 shows no share button; at score 3 it appears.
        Assert.DoesNotContain("fbShareBtn", over);
        Assert.Equal("death", Player<AudioSource>().played[^1].name);
        Assert.Equal(0, Player<SaveData>().loadHighScore());
        Play("click retryStyle");
        Assert.Matches("DEATH_COUNT 2 .*\n.*FAIL_COUNT 2 ", Die(0));
        // The retry's death at the same score 0 must send no HIGH_SCORE hit after the first
        // death's count.
        Assert.DoesNotContain("HIGH_SCORE", output.ToString().Substring(output.ToString().IndexOf("DEATH_COUNT 1")));
    }

    [Fact]
    public void ScoreCodeCoversItsFourBranches()
    {
        Play("click startBtn");
        Assert.Contains("CODE: 0000", Die(0));
        Play("click retryStyle");
        // Scores 0, 5, 42 and 100 reach the four code branches: one fixed code, two patterns with
        // one varying character, and one of four fixed codes.
        Assert.Matches("CODE: 5BD[2-5]\n", Die(5));
        Play("click retryStyle");
        Assert.Matches("CODE: Y4[2-5][ED]\n", Die(42));
        Play("click retryStyle");
        Assert.Matches("CODE: (9999|L33T|POW3R|H@RD)\n", Die(100));
    }

    [Fact]
    public void ShareLogsInAndPostsTheScore()
    {
        Play("click startBtn");
        Assert.Contains("button fbShareBtn", Die(3));
        Assert.Matches("(?s)logged in.*posted to the feed: I scored 3 in Jumping Man!", Play("click fbShareBtn"));
    }

    [Fact]
    public void RetryAndMainMenuEndTheSessionAndLoadTheirLevel()
    {
        Play("click startBtn");
        Die(4);
        string retried = Play("click retryStyle");
        Assert.Matches("(?s)session ended.*Banner created.*label 0\n$", retried);
        Die(0);
        string menu = Play("click mainMenuStyle");
        Assert.Matches("(?s)session ended.*label High Score  4", menu);
    }

    [Fact]
    public void KeyEJumpsAtOnceAndKeyRReloads()
    {
        // Tutorial 1 is stored beforehand, so gameplay starts without the hint.
        PlayerPrefs.SetInt("Tutorial", 1);
        Play("click startBtn");
        GameObject player = GameObject.Find("Player");
        Play("key E");
        Assert.True(Player<Rigidbody2D>().velocity.y > 0);
        Assert.Contains("Banner created", Play("key R"));
        Assert.NotSame(player, GameObject.Find("Player"));
        // The new player rests at its start height of 0.4, to three decimals.
        Assert.Equal(0.4f, Player<Transform>().position.y, 3);
    }

    [Fact]
    public void AnExceptionInGameplayReachesAnalytics()
    {
        // Junk where the save is read makes loadHighScore throw inside a message; Engine.Call
        // passes the exception to Application.logCallback, and it must come out as an EXCEPTION
        // event.
        File.WriteAllText(Application.persistentDataPath + "\\2x9v9812908j2.xml", "not a save");
        Play("click startBtn");
        Assert.Matches("(?s)Analytics: event EXCEPTION 0 .*SaveData.loadHighScore", Die(1));
    }

    [Fact]
    public void TheBannerIsHiddenInPlayShownAtGameOverAndDestroyedOnLeaving()
    {
        Assert.Matches("(?s)Banner created.*Banner loaded.*Banner hidden", Play("click startBtn"));
        Assert.Contains("Banner shown", Die(0));
        Assert.Matches("(?s)Banner hidden.*Banner destroyed", Play("click mainMenuStyle"));
    }

    [Fact]
    public void SaveDataSavesLoadsAndDeletesTheScore()
    {
        Play("click startBtn");
        SaveData save = Player<SaveData>();
        Controls controls = Player<Controls>();
        // With no save file, loadHighScore gives -1, and load and deleteSaveFile give false.
        Assert.Equal(-1, save.loadHighScore());
        Assert.False(save.load());
        Assert.False(save.deleteSaveFile());
        controls.score = 7;
        save.save(controls);
        controls.score = 0;
        Assert.True(save.load());
        Assert.Equal(7, controls.score);
        Assert.Equal(7, save.loadHighScore());
        Assert.True(save.deleteSaveFile());
        Assert.Equal(-1, save.loadHighScore());
    }

    [Fact]
    public void UnlocksStartAtTheirThresholds()
    {
        // 19 and 64 fall just short of the thresholds at 20 and 65.
        PlayerData.checkForAchievements(19);
        Assert.Equal(0, PlayerPrefs.GetInt("Meldalia"));
        PlayerData.checkForAchievements(20);
        Assert.Equal(1, PlayerPrefs.GetInt("Meldalia"));
        PlayerData.checkForAchievements(64);
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("Pewds"), PlayerPrefs.GetInt("Barns")));
        PlayerData.checkForAchievements(65);
        Assert.Equal(1, PlayerPrefs.GetInt("Barns"));
    }

    [Fact]
    public void ChargeIsCappedAt650()
    {
        Play("click startBtn", "hold 60");
        Assert.Equal(650, Player<Controls>().jumpPower);
    }

    class LowestRandom : System.Random
    {
        /// <summary>
        /// Sample is always 0, so any draw made through it gives the low end of its range.
        /// </summary>
        protected override double Sample() => 0;
    }

    [Fact]
    public void TheNextPlatformIsNoNarrowerThan0_2()
    {
        Play("click startBtn");
        Player<Controls>().score = 100;
        // Random.source is static, so finally restores a normal generator for later tests even if
        // Play throws.
        UnityEngine.Random.source = new LowestRandom();
        try { Play("hold 16", "wait 80"); }
        finally { UnityEngine.Random.source = new System.Random(); }
        // With score 100 and the lowest draws, the new Platform3 is 0.2 wide.
        Assert.Equal(0.2f, GameObject.Find("Platform3").transform.localScale.x);
    }
}
