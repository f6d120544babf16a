using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// One empty frame runs the Start methods before the manager is looked up; in the menu and
    /// GameOver scenes the result is null.
    /// </summary>
    static MyGameManager Start(string scene)
    {
        Player.build = Program.Build;
        Player.Start(scene);
        Program.Step("");
        return Object.FindObjectOfType<MyGameManager>();
    }

    static T[] All<T>() => Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

    static string Sprite(Component bubble) => bubble.GetComponent<SpriteRenderer>().sprite.name;

    /// <summary>
    /// Maps a base by position: "ATGC".IndexOf("G") is 2, and "TACG"[2] is 'C'.
    /// </summary>
    static string Complement(string type) => "TACG"["ATGC".IndexOf(type)].ToString();

    /// <summary>
    /// The cap of 100 frames is 25 seconds of game time at 0.25 s a frame and timeScale 1.
    /// </summary>
    static void StepUntil(Func<bool> done)
    {
        for (int frame = 0; frame < 100; frame++) {
            if (done()) return;
            Program.Step("");
        }
        Assert.Fail("not reached in 100 frames");
    }

    /// The scenes' input window; a new clone still holds its original's isAccessible until its first Update.
    static bool InWindow(Component bubble) => Math.Abs(bubble.transform.position.x) <= 1.5f;

    /// Runs empty frames until a hidden lower bubble is in the input window.
    static (Bubble upper, BubbleLower lower) NextPair()
    {
        StepUntil(() => All<BubbleLower>().Any(b => InWindow(b) && b.type == "hidden"));
        // Single also asserts that exactly one bubble of each strand is inside the window.
        return (All<Bubble>().Single(InWindow), All<BubbleLower>().Single(InWindow));
    }

    /// Types the complement of the next upper base, or for a wrong answer the base itself.
    static BubbleLower Answer(bool right)
    {
        var (upper, lower) = NextPair();
        Program.Step(right ? Complement(upper.type) : upper.type);
        return lower;
    }

    [Fact]
    public void UpperBubblesTakeRandomBasesAndShowTheirPairWhenTheComplementIsTyped()
    {
        var manager = Start("SampleScene");
        var bases = new HashSet<string>();
        // Stops once all four bases have been seen; the cap of 100 answers bounds the random draw.
        for (int answer = 0; answer < 100 && bases.Count < 4; answer++) {
            var (upper, _) = NextPair();
            Assert.Equal(upper.type, Sprite(upper));
            Assert.Equal(upper.type, manager.upperType);
            Program.Step(Complement(upper.type));
            Assert.Equal(upper.type + " paired", Sprite(upper));
            bases.Add(upper.type);
        }
        Assert.Equal(4, bases.Count);
    }

    [Fact]
    public void LowerBubbleJudgesTheFirstKeyInTheWindowAndCountsAMissedBubble()
    {
        var manager = Start("SampleScene");
        var early = All<Bubble>().Single();
        // A key typed while the first pair is still near x = -8, outside the window, must change
        // neither sprite.
        Program.Step(Complement(early.type));
        Assert.Equal(early.type, Sprite(early));
        Assert.Equal("hidden", Sprite(All<BubbleLower>().Single()));
        // A high level keeps the game running: at most 100 of the 200 answers are wrong, so the
        // level stays above 900.
        manager.currentLevel = 1000;

        var verdicts = new HashSet<string>();
        for (int answer = 0; answer < 200 && verdicts.Count < 8; answer++) {
            bool right = answer % 2 == 0;
            int level = manager.currentLevel;
            var lower = Answer(right);
            string verdict = lower.type + (right ? " right" : " wrong");
            Assert.Equal(verdict, Sprite(lower));
            Assert.Equal(verdict, lower.audioSource.clip.name);
            Assert.True(lower.audioSource.isPlaying);
            // After a right answer the score is 1 and the level is unchanged; after a wrong one
            // the score is 0 and the level drops by one.
            Assert.Equal(right ? (1, level) : (0, level - 1), (manager.currentScore, manager.currentLevel));
            verdicts.Add(verdict);
        }
        Assert.Equal(8, verdicts.Count);
        var judged = All<BubbleLower>().Single(InWindow);
        var before = (Sprite(judged), manager.currentScore, manager.currentLevel);
        // A second key on a bubble that has already been judged changes neither its sprite, the
        // score nor the level.
        Program.Step(manager.upperType);
        Assert.Equal(before, (Sprite(judged), manager.currentScore, manager.currentLevel));

        var (_, missed) = NextPair();
        // A hidden bubble that leaves the window unanswered, past x = 1.5, must show "failed" and
        // cost one level.
        StepUntil(() => missed.transform.position.x > 1.5f);
        Assert.Equal("failed", Sprite(missed));
        Assert.Equal(before.currentLevel - 1, manager.currentLevel);
    }

    [Fact]
    public void SpawnersSendAPairEverySpawnDistanceAndBubblesLeavingTheViewAreDestroyed()
    {
        Start("Tutorial");
        var first = All<Bubble>().Single();
        Assert.Equal(new[] { (-8f, 1f), (-8f, -1f) }, All<SpriteRenderer>().Select(r => (r.transform.position.x, r.transform.position.y)));
        Assert.Equal(2f, first.GetComponent<Rigidbody2D>().velocity.x);
        StepUntil(() => All<Bubble>().Length == 2);
        // The second pair appears once the first upper bubble has moved between 7 and 7.625 units
        // from its spawn point at x = -8.
        Assert.InRange(first.transform.position.x + 8f, 7f, 7.625f);
        Assert.Equal(-8f, All<BubbleLower>().Last().transform.position.x);
        StepUntil(() => !All<Bubble>().Contains(first));
        // The bubble is removed only after it passes the view edge at x = 9.
        Assert.True(first.transform.position.x > Player.ViewHalfWidth);
    }

    [Fact]
    public void RightAnswersRaiseTheLevelAndMistakesDownToLevelZeroEndTheGame()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        var manager = Start("SampleScene");
        var map = Object.FindObjectOfType<MapSpriteEditor>();
        // Expected timeScale for levels 1 to 4, by index level - 1.
        float[] speeds = { 1.25f, 1.75f, 2f, 2.5f };
        void AssertAtLevel(int level) {
            Assert.Equal((level, speeds[level - 1]), (manager.currentLevel, Time.timeScale));
            Assert.Equal("human level " + level, map.HumanObjects.Single(h => h.activeSelf).name);
        }
        for (int level = 1; level <= 4; level++) {
            AssertAtLevel(level);
            // Three right answers raise the level by one; at level 4 no answers are given before
            // checking.
            for (int answer = 0; answer < 3 && level < 4; answer++) Answer(true);
        }
        Answer(true);
        for (int level = 3; level > 0; level--) {
            // Each wrong answer resets the score and lowers the level by one, down to level 1.
            Answer(false);
            Assert.Equal(0, manager.currentScore);
            AssertAtLevel(level);
        }
        Answer(false);
        Assert.Contains("CURRENT LEVEL: 0, YOU LOST", log.ToString());
        // Losing does not load GameOver in the same frame; a later empty frame does.
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);
        StepUntil(() => SceneManager.GetActiveScene().name == "GameOver");
    }

    [Fact]
    public void TutorialForgivesMistakesAndTenRightAnswersLoadTheMenu()
    {
        var manager = Start("Tutorial");
        Answer(false);
        // In the tutorial a wrong answer leaves the score at 0 and the level at 1.
        Assert.Equal((0, 1), (manager.currentScore, manager.currentLevel));
        for (int answer = 0; answer < 9; answer++) Answer(true);
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
        // The tenth right answer loads the menu.
        Answer(true);
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuAndGameOverButtonsLoadTheirScenesAndQuit()
    {
        Start("menu");
        Program.Step("SampleScene");
        Assert.NotNull(Object.FindObjectOfType<MyGameManager>());
        Start("GameOver");
        // An unknown scene name is ignored, so the GameOver scene stays loaded.
        Program.Step("nowhere");
        Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
        Program.Step("Tutorial");
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
        Start("GameOver");
        Program.Step("quit");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void OneMusicObjectSurvivesSceneLoads()
    {
        Start("menu");
        var music = All<AudioManager>().Single();
        Program.Step("Tutorial");
        // Same checks both that the music object is the same instance after the load and that only
        // one exists.
        Assert.Same(music, All<AudioManager>().Single());
    }
}
