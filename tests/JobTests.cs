/*
 * Drives the game through Commands (Load, Click, Tap, Wait, Esc, Run) and Engine (RunFrame,
 * PressKey, PressMouseButton), then checks the screen text from Commands.Describe, saved
 * PlayerPrefs values, object transforms and colours, and the console lines the game prints.
 * Console output goes to mOutput, so asserts can search for printed lines such as "Interactor:
 * ..." and "AudioSource: PlayOneShot ...". Most tests call Commands.Load first and set PlayerPrefs
 * before clicking Play, so the game reads those values when it starts the level. Saved level
 * numbers are zero-based: LevelNo 7 shows LEVEL 8.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, each on the scene that example/ builds, driven by its commands.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Holds everything written to Console during one test. Some tests clear its builder so that
    /// later asserts only see output from the clicks that follow.
    /// </summary>
    private readonly StringWriter mOutput = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this setup runs before every test.
    /// </summary>
    public JobTests()
    {
        // Points PlayerPrefs at a file in the temp folder and empties it, so each test starts with
        // no saved level, try count or sound setting.
        PlayerPrefs._strFilePath = Path.Combine(Path.GetTempPath(), "JobTests-PlayerPrefs.txt");
        PlayerPrefs.DeleteAll();
        Console.SetOut(mOutput);
    }

    /// <summary>
    /// Taps when the level's obstacle is far enough from the ball's path to stay clear of the shot.
    /// </summary>
    private static void SafeTap()
    {
        // Runs one frame at a time until the obstacle's x is at least 2.2 away from zero on either
        // side. The loop has no frame limit, so it keeps waiting for as long as the obstacle stays
        // inside that band.
        while (Math.Abs(GameObject.Find("Obstacle").transform.position.x) < 2.2f)
        {
            Engine.RunFrame();
        }
        Commands.Tap();
    }

    /// <summary>
    /// From the HUD of level 50, its three passes.
    /// </summary>
    private static void FinishLevel50()
    {
        // Level 50 needs three passes. The one-second wait comes before the third tap, the same
        // wait the other tests use after a level's last pass.
        SafeTap();
        SafeTap();
        Commands.Wait(1.0f);
        SafeTap();
    }

    /// <summary>
    /// On a game over screen: Restart plays the level again, Escape on the next game over does too,
    /// and Home on the third shows the main menu.
    /// </summary>
    private static void RestartEscapeAndHome(string strHUD)
    {
        // Restart must bring back the HUD text given in strHUD. Each Wait(17.0f) is the span
        // GameOverCountsTheTryAndRestartsOrGoesHome uses to reach a game over from a fresh level,
        // so each wait leads to the next game over screen.
        Commands.Click("Restart");
        Assert.Equal(strHUD, Commands.Describe());

        Commands.Wait(17.0f);
        // On a game over screen Escape replays the level. During play, Escape goes to the main
        // menu instead (see EscapeQuitsTheLevel).
        Commands.Esc();
        Assert.Equal(strHUD, Commands.Describe());

        Commands.Wait(17.0f);
        Commands.Click("Home");
        Assert.Equal("MainMenu(Clone)", Commands.Screen().name);
    }

    /// <summary>
    /// Texts are compared with this colour to check that they are tinted to match the background.
    /// </summary>
    private static Color BgColor()
    {
        return GameObject.Find("Bg").GetComponent<SpriteRenderer>().color;
    }

    [Fact]
    public void StartShowsMainMenuWithFirstLaunchProgress()
    {
        Commands.Load();

        // The described text takes the form "[Screen] item | item | ...", with the screen's
        // visible items in order.
        Assert.Equal("[MainMenu] TITLE | Play | LeaderBoard | MoreGames | SoundOn", Commands.Describe());
        Assert.Equal(0, PlayerPrefs.GetInt("LevelNo"));
        // Sound reads 1 although the prefs were emptied, so loading the game turns sound on.
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.True(GameObject.Find("SoundHandler").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(BgColor(), GameObject.Find("Play").GetComponentInChildren<Text>().color);
        Assert.Equal(60.0f, GameObject.Find("Play").transform.localPosition.y, 2);
        Assert.True(GameObject.Find("Title").transform.localEulerAngles.z > 0.0f);
        Assert.Contains("Interactor: Hide Banner", mOutput.ToString());
        Assert.Contains("Interactor: Google Analytics,,MainMenu", mOutput.ToString());
    }

    [Fact]
    public void PlayShowsTheSavedLevelAfterRestart()
    {
        Commands.Load();
        PlayerPrefs.SetInt("LevelNo", 7);
        // The second Load makes the game read the LevelNo just saved. A saved 7 shows LEVEL 8.
        Commands.Load();

        Commands.Click("Play");

        Assert.NotNull(GameObject.Find("Splash(Clone)"));
        Assert.Equal("[HUDScreen] LEVEL 8 | 0/3", Commands.Describe());
        // The background colour is picked from GameManager._colorArray.
        Assert.Contains(BgColor(), GameObject.Find("GameManager").GetComponent<GameManager>()._colorArray);
    }

    [Fact]
    public void ShotsCountPassesAndIgnoreTapsInFlight()
    {
        Commands.Load();
        Commands.Click("Play");
        Commands.Wait(1.0f);

        // Level 1 needs two passes, so one tap moves the count from 0/2 to 1/2.
        Commands.Tap();
        Assert.Equal("[HUDScreen] LEVEL 1 | 1/2", Commands.Describe());
        Assert.Equal(3.52f, GameObject.Find("Ball(Clone)").transform.position.y, 3);

        // The second pass is slow: quarter speed from 0.25 s into the shot until the next pass.
        Engine.PressKey(KeyCode.Space);
        // Waiting 0.3 s goes past the 0.25 s mark, so the quarter-speed time scale can be seen
        // before the tap.
        Commands.Wait(0.3f);
        Assert.Equal(0.25f, Time.timeScale);
        Commands.Tap();
        Assert.Equal("[HUDScreen] LEVEL 1 | 2/2", Commands.Describe());
        Assert.Equal(1.0f, Time.timeScale);
    }

    [Fact]
    public void ObstaclesMoveByPassAndReturnToTheirStartPose()
    {
        Commands.Load();
        // LevelNo 1 is level 2, whose obstacle moves on its own.
        PlayerPrefs.SetInt("LevelNo", 1);
        Commands.Click("Play");
        Transform obstacle = GameObject.Find("Obstacle").transform;

        float fX = obstacle.position.x;
        Commands.Wait(0.1f);
        Assert.NotEqual(fX, obstacle.position.x);

        SafeTap();
        // After the first pass the obstacle sits exactly at x = -3, tilted and partly faded.
        Assert.Equal(-3.0f, obstacle.position.x);
        Assert.True(obstacle.localEulerAngles.z > 0.0f);
        Assert.True(obstacle.GetComponent<SpriteRenderer>().color.a < 1.0f);

        SafeTap();
        Commands.Wait(1.5f);
        // After the second pass and 1.5 s, the obstacle lies on a circle of radius 1 around (-2,
        // 0), to three decimals, and is fully opaque again. Checking x ≠ -3 rules out the obstacle
        // staying where the first pass left it.
        Vector3 vFromPoint = obstacle.position - new Vector3(-2.0f, 0.0f);
        Assert.NotEqual(-3.0f, obstacle.position.x);
        Assert.Equal(1.0f, (float)Math.Sqrt(vFromPoint.x * vFromPoint.x + vFromPoint.y * vFromPoint.y), 3);
        Assert.Equal(1.0f, obstacle.GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void PaddleTimerEndsInGameOver()
    {
        Commands.Load();
        Commands.Click("Play");
        GameObject goPaddle = GameObject.Find("PaddleDown(Clone)");

        // The paddle shrinks over time: after 13 s its x scale is between 0.01 and 0.2. By 15 s it
        // is gone and the ball has fallen below -3.52, and by 16.5 s the game over screen shows,
        // inside the 17 s used elsewhere.
        Commands.Wait(13.0f);
        Assert.InRange(goPaddle.transform.localScale.x, 0.01f, 0.2f);

        Commands.Wait(2.0f);
        Assert.False(goPaddle.activeSelf);
        Assert.True(GameObject.Find("Ball(Clone)").transform.position.y < -3.52f);

        Commands.Wait(1.5f);
        Assert.Equal("GameOver(Clone)", Commands.Screen().name);
    }

    [Fact]
    public void HitBlastsTheBallAndShakesTheCamera()
    {
        Commands.Load();
        Commands.Click("Play");
        Commands.Wait(1.5f);

        // Presses straight away instead of calling SafeTap, so the shot does not wait for the
        // obstacle to be clear.
        Engine.PressMouseButton();
        Commands.Wait(0.3f);

        Assert.False(GameObject.Find("Ball(Clone)").GetComponent<SpriteRenderer>().enabled);
        Assert.Contains("AudioSource: PlayOneShot Hit", mOutput.ToString());
        // The camera is off x = 0 while it shakes and back at 0 once the shake ends, two seconds
        // later.
        Assert.NotEqual(0.0f, Camera.main.transform.position.x);
        foreach (Transform piece in GameObject.Find("Blast(Clone)").transform)
        {
            Assert.InRange(piece.localScale.x, 0.15f, 0.3f);
            Assert.True(piece.localPosition.y > 0.0f);
        }

        Commands.Wait(2.0f);
        Assert.Equal(0.0f, Camera.main.transform.position.x);
        Assert.Equal("GameOver(Clone)", Commands.Screen().name);
    }

    [Fact]
    public void LevelCompleteLoadsTheNextLevelAndAfterTheLastGameComplete()
    {
        Commands.Load();
        // The preset try count of 2 must drop to 0 when the level is completed.
        PlayerPrefs.SetInt("LevelTryCount", 2);
        Commands.Click("Play");

        SafeTap();
        SafeTap();
        Commands.Wait(1.0f);

        Assert.NotNull(GameObject.Find("Splash(Clone)"));
        Assert.Equal("[HUDScreen] LEVEL 2 | 0/3", Commands.Describe());
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNo"));
        Assert.Equal(0, PlayerPrefs.GetInt("LevelTryCount"));
        Assert.Contains("Interactor: Leaderboard Score,1,1", mOutput.ToString());

        Commands.Load();
        // LevelNo 49 is level 50, the last one. Finishing it shows GameComplete, saves 50 and
        // removes the ball.
        PlayerPrefs.SetInt("LevelNo", 49);
        Commands.Click("Play");
        FinishLevel50();

        Assert.Equal("GameComplete(Clone)", Commands.Screen().name);
        Assert.Equal(50, PlayerPrefs.GetInt("LevelNo"));
        Assert.Null(GameObject.Find("Ball(Clone)"));
    }

    [Fact]
    public void EscapeQuitsTheLevel()
    {
        Commands.Load();
        Commands.Click("Play");

        Commands.Esc();

        Assert.Equal("MainMenu(Clone)", Commands.Screen().name);
        Assert.False(Engine.HasQuit);
        // Quitting a level with Escape counts as a try and removes all the listed play objects.
        Assert.Equal(1, PlayerPrefs.GetInt("LevelTryCount"));
        foreach (string strName in new[] { "LevelManager(Clone)", "Ball(Clone)", "PaddleUp(Clone)", "PaddleDown(Clone)", "Level1(Clone)" })
        {
            Assert.Null(GameObject.Find(strName));
        }
    }

    [Fact]
    public void GameOverCountsTheTryAndRestartsOrGoesHome()
    {
        Commands.Load();
        Commands.Click("Play");
        Commands.Wait(17.0f);

        Assert.Equal("[GameOver] Level Completed  0/50 | Restart | Home", Commands.Describe());
        Assert.Equal(1, PlayerPrefs.GetInt("LevelTryCount"));
        Assert.Contains("Interactor: Show Interestitial", mOutput.ToString());
        Assert.Contains("Interactor: Google Analytics,,GameOver", mOutput.ToString());

        RestartEscapeAndHome("[HUDScreen] LEVEL 1 | 0/2");
    }

    [Fact]
    public void SkipAfterMoreThanThreeTriesStartsTheNextLevel()
    {
        Commands.Load();
        // With 3 tries already saved, this game over counts a fourth. That is more than three
        // tries, so Skip appears.
        PlayerPrefs.SetInt("LevelTryCount", 3);
        Commands.Click("Play");
        Commands.Wait(17.0f);

        Assert.Equal("[GameOver] Level Completed  0/50 | Restart | Home | Skip", Commands.Describe());
        Commands.Click("Skip");
        Assert.Contains("Interactor: Show Rewarded Video", mOutput.ToString());
        // Skip shows a rewarded video, moves on to level 2, saves LevelNo 1 and resets the tries.
        Assert.Equal("[HUDScreen] LEVEL 2 | 0/3", Commands.Describe());
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNo"));
        Assert.Equal(0, PlayerPrefs.GetInt("LevelTryCount"));

        // Level 49 on is never skipped.
        Commands.Load();
        PlayerPrefs.SetInt("LevelNo", 49);
        PlayerPrefs.SetInt("LevelTryCount", 3);
        Commands.Click("Play");
        Commands.Wait(17.0f);
        Assert.Equal("[GameOver] Level Completed  49/50 | Restart | Home", Commands.Describe());
    }

    [Fact]
    public void LevelSelectionPlaysTheChosenLevelThenTheNext()
    {
        Commands.Load();
        // With all 50 levels saved as done, Play opens the level selection, whose buttons are
        // copies of the "LevelBtn" template.
        PlayerPrefs.SetInt("LevelNo", 50);
        Commands.Click("Play");

        Transform[] btnArray = Commands.Screen().transform.Cast<Transform>().Where(btn => btn.name == "LevelBtn(Clone)").ToArray();
        Transform template = GameObject.Find("LevelBtn").transform;
        Assert.Equal(50, btnArray.Length);
        Assert.Equal("7", btnArray[6].GetComponentInChildren<Text>().text);
        // Both offsets fit five columns 50 apart and rows 28 apart. Index 6 is column 1, row 1,
        // giving (50, -28). Index 49 is column 4, row 9, giving (200, -252).
        Assert.Equal(template.localPosition + new Vector3(50.0f, -28.0f), btnArray[6].localPosition);
        Assert.Equal(template.localPosition + new Vector3(200.0f, -252.0f), btnArray[49].localPosition);

        // Clicking the template button itself leaves the selection screen in place.
        Commands.Click("LevelBtn");
        Assert.Equal("LevelSelection(Clone)", Commands.Screen().name);

        Commands.Click("7");
        Assert.Equal("[HUDScreen] LEVEL 7 | 0/2", Commands.Describe());
        // The chosen level is saved zero-based in SelectedLevelNo. Finishing it moves that value
        // up by one and leaves LevelNo unchanged.
        Assert.Equal(6, PlayerPrefs.GetInt("SelectedLevelNo"));
        SafeTap();
        SafeTap();
        Commands.Wait(1.0f);
        Assert.Equal("[HUDScreen] LEVEL 8 | 0/3", Commands.Describe());
        Assert.Equal(7, PlayerPrefs.GetInt("SelectedLevelNo"));
        Assert.Equal(50, PlayerPrefs.GetInt("LevelNo"));

        Commands.Esc();
        Commands.Click("Play");
        Commands.Esc();
        Assert.Equal("MainMenu(Clone)", Commands.Screen().name);
    }

    [Fact]
    public void LevelGameOverInSelectionModeRestartsOrGoesHome()
    {
        Commands.Load();
        PlayerPrefs.SetInt("LevelNo", 50);
        Commands.Click("Play");
        Commands.Click("7");
        Commands.Wait(17.0f);

        // In selection mode a game over shows LevelGameOver and does not count a try.
        Assert.Equal("[LevelGameOver] Level  7 | Restart | Home", Commands.Describe());
        Assert.Equal(0, PlayerPrefs.GetInt("LevelTryCount"));

        RestartEscapeAndHome("[HUDScreen] LEVEL 7 | 0/2");
    }

    [Fact]
    public void GameCompleteLeadsToLevelSelectionOrHome()
    {
        Commands.Load();
        PlayerPrefs.SetInt("LevelNo", 50);
        Commands.Click("Play");
        Commands.Click("50");
        FinishLevel50();

        Assert.Equal("[GameComplete] GAME COMPLETE | LevelSelection | Home", Commands.Describe());
        // The message is tinted to the background colour.
        Assert.Equal(BgColor(), GameObject.Find("Message").GetComponent<Text>().color);
        Commands.Click("LevelSelection");
        Assert.Equal("LevelSelection(Clone)", Commands.Screen().name);

        Commands.Click("50");
        FinishLevel50();
        Commands.Click("Home");
        Assert.Equal("MainMenu(Clone)", Commands.Screen().name);

        Commands.Click("Play");
        Commands.Click("50");
        FinishLevel50();
        Commands.Esc();
        Assert.Equal("MainMenu(Clone)", Commands.Screen().name);
    }

    [Fact]
    public void SoundButtonsSwitchInPlace()
    {
        Commands.Load();
        AudioSource audio = GameObject.Find("SoundHandler").GetComponent<AudioSource>();
        // SoundOff must appear exactly where SoundOn was.
        Vector3 vPos = GameObject.Find("SoundOn").transform.position;

        Commands.Click("SoundOn");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Null(GameObject.Find("SoundOn"));
        Assert.Equal(vPos, GameObject.Find("SoundOff").transform.position);
        Assert.False(audio.isPlaying);

        // Clearing the output means the BtnClick check sees only the SoundOff click, which plays
        // because sound is already back on.
        mOutput.GetStringBuilder().Clear();
        Commands.Click("SoundOff");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(vPos, GameObject.Find("SoundOn").transform.position);
        Assert.True(audio.isPlaying);
        Assert.Contains("AudioSource: PlayOneShot BtnClick", mOutput.ToString());

        // With sound off no effect plays.
        Commands.Click("SoundOn");
        // With sound off again, clicking Play and tapping must print no sound effect.
        mOutput.GetStringBuilder().Clear();
        Commands.Click("Play");
        Commands.Wait(1.0f);
        Commands.Tap();
        Assert.DoesNotContain("PlayOneShot", mOutput.ToString());
    }

    [Fact]
    public void LeaderboardAndMoreGamesGoToThePlatform()
    {
        Commands.Load();

        Commands.Click("LeaderBoard");
        Commands.Click("MoreGames");

        Assert.Contains("Interactor: Show Leaderboard", mOutput.ToString());
        Assert.Contains("Interactor: More Games", mOutput.ToString());
    }

    [Fact]
    public void EscapeOnTheMainMenuEndsTheProgram()
    {
        // Run reads one command per line. Escape on the main menu ends the program, and the output
        // must end with "(quit)".
        Commands.Run(new StringReader("esc\nclick Play\n"));

        Assert.True(Engine.HasQuit);
        Assert.EndsWith("(quit)", mOutput.ToString().TrimEnd());
    }
}
