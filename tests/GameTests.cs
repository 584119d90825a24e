// Plays the game through the example, on the lines a player types: one test for each thing a player
// can do, then the rules those rest on. The player loop is one per process, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh process state: the constructor below clears the saved preferences
/// file and the statics. xUnit creates a new instance for every test, so this happens before each
/// one.
/// </summary>
public class GameTests
{
    /// <summary>
    /// One ball hit on each of the five power-up bricks, written as lines of the input the example
    /// reads.
    /// </summary>
    const string BreakFive = "hit Ball(Clone) Brick3Balls 0\nhit Ball(Clone) BrickExpand 0\nhit Ball(Clone) BrickLife 0\n"
        + "hit Ball(Clone) BrickSemiAuto 0\nhit Ball(Clone) BrickSticky 0\n";
    /// <summary>
    /// A single hit on the hard brick. The level-clearing test shows that the first hit only plays
    /// hardStone and leaves the brick listed.
    /// </summary>
    const string BreakHard = "hit Ball(Clone) BrickHard 0\n";
    /// <summary>
    /// The five power-up bricks plus two hard hits. The level 4 test plays this once for each of
    /// levels 1 to 3.
    /// </summary>
    const string BreakAll = BreakFive + BreakHard + BreakHard;
    /// <summary>
    /// Each frame adds timeScale/60 seconds, so at timeScale 1 these 61 frames pass just over a
    /// second. The sticky test shows the life is taken on the 61st frame after the ball enters.
    /// </summary>
    const string LoseBall = "enter DeathField Ball(Clone)\nframes 61\n";

    public GameTests()
    {
        // PlayerPrefs reads this file once and caches it in a static. NewRun clears that cache, so
        // the next read finds no file and every key reads as "" or 0. File.Delete does not throw
        // when the file is absent.
        File.Delete("PlayerPrefs.txt");
        NewRun();
    }

    // The statics of the scripts and the stand-in as a new process has them.
    static void NewRun()
    {
        foreach (Type t in new[] { typeof(paddleScript), typeof(PlayerLoop) }.SelectMany(t => t.Assembly.GetTypes()))
        {
            // Types made by the compiler, such as closure and iterator classes, are left as they
            // are.
            if (t.IsDefined(typeof(CompilerGeneratedAttribute))) continue;
            // Setting null on a value-type field stores its default, so counters become 0 and
            // flags false. Consts and readonly statics keep their values.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
            // Field initializers live in the type initializer, so running it again restores them.
            // For example, PlayerLoop.objects becomes a new empty list and Time.timeScale goes
            // back to 1. Types without one keep the defaults set above.
            if (t.TypeInitializer == null) continue;
            // The runtime runs a type initializer only once per process, so a dynamic method calls
            // it directly. Owning it by the type's module and skipping visibility checks lets it
            // reach the private initializer.
            DynamicMethod initializer = new DynamicMethod("Initialize", null, null, t.Module, true);
            initializer.GetILGenerator().Emit(OpCodes.Call, t.TypeInitializer);
            initializer.GetILGenerator().Emit(OpCodes.Ret);
            initializer.Invoke(null, null);
        }
    }

    static string Play(string lines)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Program.Play(new StringReader(lines));
        return output.ToString().Replace(Environment.NewLine, "\n");
    }

    static GameObject[] Balls() { return GameObject.FindGameObjectsWithTag("Ball"); }

    /// <summary>
    /// Writes one row under the keys the game reads: playerName, highScore and highLevel, each
    /// followed by the rank, counting from 0.
    /// </summary>
    static void SaveHighScore(int rank, string name, int score, int level)
    {
        PlayerPrefs.SetString("playerName" + rank, name);
        PlayerPrefs.SetInt("highScore" + rank, score);
        PlayerPrefs.SetInt("highLevel" + rank, level);
    }

    [Fact]
    public void LevelSelectReadsTheSavedGameAndOpensAnUnlockedLevel()
    {
        PlayerPrefs.SetInt("levelUnlocked1", 1);
        PlayerPrefs.SetInt("speedModifier", 1);
        SaveHighScore(0, "ANN", 50, 3);
        string shown = Play("frames 1\nshow\nclick ButtonLevel2");
        // Unlock keys are numbered one below their level, so levelUnlocked1 = 1 opens level 2.
        // Level 3's key was never saved, and GetInt turns the missing "" into 0, so its text stays
        // empty.
        Assert.Contains("TextLevel2 x=0 width=1 \"2\"", shown);
        Assert.Contains("TextLevel3 x=0 width=1 \"\"", shown);
        Assert.Contains("scene Level 2", shown);
        Assert.Equal(2, paddleScript.level);
        Assert.Equal(1, persistentValues.speedModifier);
        Assert.Equal("ANN", persistentValues.playerName[0]);
    }

    [Fact]
    public void ALockedLevelDoesNothingThePagesSwitchAndQuittingSavesTheUnlockedLevels()
    {
        // ButtonQuit goes through Application.Quit, which sends OnApplicationQuit to every live
        // object. The later click on level 1 loads no scene.
        string shown = Play("click ButtonLevel2\nclick ButtonPage2\nframes 1\nshow\nclick ButtonPage1\nclick ButtonQuit\nclick ButtonLevel1");
        Assert.DoesNotContain("scene Level", shown);
        Assert.Contains("TextLevel26 x=0 width=1 \"\"", shown);
        loadLevelPanelScript panel = GameObject.Find("PanelLevels").GetComponent<loadLevelPanelScript>();
        Assert.Same(panel.newSprite, GameObject.Find("ButtonLevel1").GetComponent<Button>().image.sprite);
        Assert.Null(GameObject.Find("ButtonLevel2").GetComponent<Button>().image.sprite);
        Assert.Equal(1, PlayerPrefs.GetInt("levelUnlocked0"));
        // "0" rather than "" shows that the key was written as locked, not merely left missing.
        Assert.Equal("0", PlayerPrefs.GetString("levelUnlocked1"));
    }

    [Fact]
    public void ThePaddleCarriesTheBallUntilItIsLaunchedAndPushesItByWhereItHits()
    {
        string shown = Play("click ButtonLevel1\naxis Horizontal 1\nframes 9\nshow\npress LaunchBall\nshow\nhit Ball(Clone) Paddle -8\nshow");
        Assert.Contains("Paddle x=-10 width=8\n", shown);
        Assert.Contains("Ball(Clone) x=-9.99 width=2 kinematic", shown);
        // Rigidbody.force is the sum of every AddForce call, so the launch pushed 120,600.
        Assert.Contains("Ball(Clone) x=-8.99 width=2 force=120,600", shown);
        // The paddle hit at -8 added 270 - 120 = 150 in x and nothing in y.
        Assert.Contains("Ball(Clone) x=-8.99 width=2 force=270,600", shown);
        Assert.Contains("sound paddleImpact", shown);
    }

    [Fact]
    public void ThePaddleStopsAtItsLimitsAndItsPushStopsAt1000()
    {
        string shown = Play("click ButtonLevel1\naxis Horizontal 1\nframes 60\npress LaunchBall\nhit Ball(Clone) Paddle 30\nshow");
        Assert.Contains("Paddle x=21.28 width=8", shown);
        // 1120 - 120 leaves a paddle push of exactly 1000, even for a hit at 30.
        Assert.Contains("force=1120,600", shown);
    }

    [Fact]
    public void InFastModeATouchDragMovesThePaddleAndASecondTapLaunchesHarder()
    {
        PlayerPrefs.SetInt("speedModifier", 1);
        string shown = Play("click ButtonLevel1\ntouch began\ntouch moved 5\nshow\ntouch began\nshow");
        Assert.Contains("Paddle x=-15 width=8\nBrick3Balls", shown);
        Assert.Contains("Ball(Clone) x=-19.99 width=2 kinematic", shown);
        // Fast mode launches with 180,900, one and a half times the normal 120,600.
        Assert.Contains("Ball(Clone) x=-14.99 width=2 force=180,900", shown);
    }

    [Fact]
    public void AHardBrickTakesTwoHitsAndTheLastBrickOpensAndUnlocksTheNextLevel()
    {
        string shown = Play("click ButtonLevel1\n" + BreakFive + "frames 20\n" + BreakHard + "show\n" + BreakHard + "frames 60");
        Assert.Contains("sound hardStone\nPaddle", shown);
        // After the first of its two hits the hard brick is still listed with width 10.
        Assert.Contains("BrickHard x=15 width=10\nBall(Clone)", shown);
        Assert.Contains("PowerUpLife(Clone) x=-27 width=3", shown);
        Assert.EndsWith("sound brickImpact\nscene Level 2\n", shown);
        Assert.Equal(30, persistentValues.score);
        Assert.Equal(1, PlayerPrefs.GetInt("levelUnlocked1"));

        // A long frame, when the next level is due, opens it once.
        NewRun();
        Play("click ButtonLevel1\n" + BreakFive + "frames 20\n" + BreakHard + BreakHard + "frames 55");
        // With timeScale 20, one frame moves time on by a third of a second, well past the moment
        // the next level is due. NewRun restores the scale to 1 for the next test.
        Time.timeScale = 20;
        PlayerLoop.Frame();
        Assert.Equal(2, paddleScript.level);
        // Level 2 was opened once and not skipped past, so level 3 stays locked.
        Assert.Equal(0, PlayerPrefs.GetInt("levelUnlocked2"));
    }

    [Fact]
    public void AnAdIsShownOnTheWayToLevel4AndNotBefore()
    {
        string shown = Play("click ButtonLevel1\n" + BreakAll + "frames 200\n" + BreakAll + "frames 200\n" + BreakAll + "frames 200");
        Assert.Contains("scene Level 3", shown);
        // Splitting gives one more piece than there are matches, so this counts exactly one ad.
        Assert.Equal(1, shown.Split("ad shown").Length - 1);
        Assert.Contains("ad shown\nscene Level 4", shown);
    }

    [Fact]
    public void PowerUpsWorkOnceWhenTheyReachThePaddle()
    {
        string shown = Play("click ButtonLevel1\npress LaunchBall\nhit Ball(Clone) BrickLife 0\nhit PowerUpLife(Clone) Paddle 0\n"
            + "hit PowerUpLife(Clone) Paddle 0\nhit Ball(Clone) Brick3Balls 0\nhit PowerUp3Balls(Clone) Paddle 0\n"
            + "hit Ball(Clone) BrickSemiAuto 0\nhit PowerUpSemiAuto(Clone) Paddle 0\nshow");
        Assert.Contains("PowerUpLife(Clone) x=-27 width=3 hidden", shown);
        // Lives start at 3, and the second paddle hit on the same power-up adds nothing, leaving
        // 4.
        Assert.Equal(4, persistentValues.life);
        Assert.Equal(4, Balls().Length);
        Assert.Equal(3, paddleScript.extraBallCount);
        Assert.Single(Balls(), b => b.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void ExpandGrowsThePaddleByHalfAndShrinksItBackAfter8Seconds()
    {
        string shown = Play("click ButtonLevel1\nhit Ball(Clone) BrickExpand 0\nhit PowerUpExpand(Clone) Paddle 0\nframes 30\nshow\nframes 440\nshow\nframes 40\nshow");
        // Three pieces mean two matches: the width is 12.1 after 30 frames and still after 470,
        // which is about 7.8 seconds. After 510 frames, 8.5 seconds, it is back to 8.
        Assert.Equal(3, shown.Split("Paddle x=-20 width=12.1\n").Length);
        Assert.Contains("Paddle x=-20 width=8\n", shown);
        Assert.Equal(2, shown.Split("sound expand").Length - 1);
    }

    [Fact]
    public void StickyCatchesABallThatTouchesThePaddle()
    {
        Play("click ButtonLevel1\nhit Ball(Clone) BrickSticky 0\nhit PowerUpSticky(Clone) Paddle 0\npress LaunchBall\nhit Ball(Clone) Paddle -20");
        Assert.True(Assert.Single(Balls()).GetComponent<Rigidbody>().isKinematic);
        Assert.True(paddleScript.enableSticky);
    }

    [Fact]
    public void TheLastBallEndsStickyAndASecondLaterCostsALifeAndANewBallWaits()
    {
        string shown = Play("click ButtonLevel1\nhit Ball(Clone) BrickSticky 0\nhit PowerUpSticky(Clone) Paddle 0\npress LaunchBall\n"
            + "enter DeathField Ball(Clone)\nframes 60\nshow\nframes 1");
        Assert.Contains("sound death", shown);
        // Only the listing after the last show is checked: once the 60 frames have passed, no ball
        // is left on the field.
        Assert.DoesNotContain("Ball(Clone)", shown.Substring(shown.LastIndexOf("Paddle x=")));
        Assert.EndsWith("sound loseLife\n", shown);
        Assert.False(paddleScript.enableSticky);
        Assert.True(Assert.Single(Balls()).GetComponent<Rigidbody>().isKinematic);
        // One life lost from the starting 3.
        Assert.Equal(2, persistentValues.life);
    }

    [Fact]
    public void AnExtraBallOrAPowerUpInTheDeathFieldCostsNoLife()
    {
        string shown = Play("click ButtonLevel1\nhit Ball(Clone) Brick3Balls 0\nhit PowerUp3Balls(Clone) Paddle 0\n"
            + "enter DeathField Ball(Clone)\nenter DeathField PowerUp3Balls(Clone)\nframes 61");
        Assert.DoesNotContain("sound death", shown);
        Assert.Equal(2, Balls().Length);
        Assert.Equal(1, paddleScript.extraBallCount);
        Assert.Equal(3, persistentValues.life);
    }

    [Fact]
    public void GameOverTakesTheNameOfTheFirstHighScoreAndOpensTheTable()
    {
        // BrickLife scores 5 but its power-up is never caught, so three lost balls end the game
        // from 3 lives.
        string shown = Play("click ButtonLevel1\nhit Ball(Clone) BrickLife 0\n" + LoseBall + LoseBall + LoseBall
            + "frames 1\nshow\ntype InputFieldEnterName ANN LEE\nclick ButtonDone\nframes 74");
        Assert.Contains("scene gameOver\nTextEnterName", shown);
        Assert.EndsWith("scene highScores\n", shown);
        // After game over, lives and score are back at their starting values.
        Assert.Equal(3, persistentValues.life);
        Assert.Equal(0, persistentValues.score);
        Assert.Equal("ANN LEE", PlayerPrefs.GetString("playerName0"));
        Assert.Equal(5, PlayerPrefs.GetInt("highScore0"));
        Assert.Equal(1, PlayerPrefs.GetInt("highLevel0"));
    }

    [Fact]
    public void ANewHighScoreTakesItsRankAndMovesTheLowerOnesDown()
    {
        SaveHighScore(0, "ANN", 50, 3);
        SaveHighScore(1, "BOB", 3, 1);
        Play("click ButtonLevel1\nhit Ball(Clone) BrickLife 0\n" + LoseBall + LoseBall + LoseBall + "type InputFieldEnterName CAT\nclick ButtonDone");
        // A score of 5 ranks between 50 and 3, pushing BOB to rank 2. Rank 3 was never saved and
        // reads "".
        Assert.Equal(new[] { "ANN", "CAT", "BOB", "" }, Enumerable.Range(0, 4).Select(i => PlayerPrefs.GetString("playerName" + i)));
        Assert.Equal(new[] { 50, 5, 3, 0 }, Enumerable.Range(0, 4).Select(i => PlayerPrefs.GetInt("highScore" + i)));
    }

    [Fact]
    public void WithoutANewHighScoreTheTableOpensAndTheNextGameStartsFromZero()
    {
        // Ten rows of 100, ranks 0 to 9, leave no place for a score of 5.
        for (int i = 0; i < 10; i++) SaveHighScore(i, "ANN", 100, 9);
        string shown = Play("click ButtonLevel1\nhit Ball(Clone) BrickLife 0\n" + LoseBall + LoseBall + LoseBall
            + "frames 1\nshow\nframes 189\nclick ButtonPlay\nclick ButtonLevel1");
        Assert.Contains("scene gameOver\nscene highScores\nscene loadLevel\nscene Level 1", shown);
        Assert.Equal(0, persistentValues.score);
    }

    [Fact]
    public void TheHighScoreTableShowsTheSavedScoresAndScrolls()
    {
        string shown = Play("click ButtonHighScores\nframes 1\nshow\nclick ButtonPlay");
        Assert.Contains("TextHighScore1 x=0 width=1 \"No High Scores Yet\"", shown);
        Assert.EndsWith("scene loadLevel\n", shown);
        NewRun();
        SaveHighScore(0, "ANN", 50, 3);
        shown = Play("click ButtonHighScores\nframes 9\nshow\nclick ButtonQuit\nclick ButtonPlay");
        Assert.Contains("TextHighScore1 x=0 width=1 \"ANN  Score: 50  Level: 3\"\nTextHighScore2 x=0 width=1 \"\"", shown);
        Assert.InRange(GameObject.Find("ViewportHighScores").GetComponent<ScrollRect>().verticalNormalizedPosition, 2.4f, 2.49f);
        // After ButtonQuit, the Play click on the table loads no level select.
        Assert.DoesNotContain("scene loadLevel", shown.Substring(shown.IndexOf("scene highScores")));
    }

    [Fact]
    public void AfterTheLastLevelFastModeIsOnTheLevelsAreLockedAndLevelSelectReturns()
    {
        // Unlocking key 49 opens level 50, which sits on the second page.
        PlayerPrefs.SetInt("levelUnlocked49", 1);
        string shown = Play("click ButtonPage2\nclick ButtonLevel50\n" + BreakAll + "frames 600");
        Assert.Contains("scene Level 51\nsound victorySong\nscene loadLevel\n", shown);
        Assert.Equal(1, PlayerPrefs.GetInt("speedModifier"));
        Assert.Equal(0, PlayerPrefs.GetInt("levelUnlocked50"));
        // Finishing level 50 relocks every level, as these keys read 0 again.
        Assert.Equal(0, PlayerPrefs.GetInt("levelUnlocked1"));
    }
}
