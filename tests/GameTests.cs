/*
 * Each test starts the game through Program.Start, with console output captured, and then drives
 * it through Program.Run using semicolon-separated commands: press, release, wait and axis.
 * Assertions find objects and components by name through Engine.Objects. They also count printed
 * lines such as "play X" and "load scene X" to check sounds and scene loads. MakePackage clones
 * the spawner's package prefab so that a test can put a package at a chosen place with a chosen
 * ID.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game as examples/Host does: its scenes, its frames, its commands.</summary>
public class GameTests
{
    /// <summary>
    /// A short press and release of Take1 on the title; tests that begin with it expect the Main
    /// scene afterwards.
    /// </summary>
    private const string ToMain = "press Take1;wait 0.1;release Take1;wait 0.1";
    /// <summary>
    /// Gathers everything the game writes, so that Printed can count sounds and scene loads.
    /// </summary>
    private readonly StringWriter Output = new StringWriter();

    public GameTests()
    {
        // Redirected before Program.Start, so that lines printed while the game starts are counted
        // too.
        Console.SetOut(Output);
        Program.Start();
    }

    /// <summary>
    /// Each ';' becomes a new line, so "press Take1;wait 0.1" is two commands.
    /// </summary>
    private static void Play(string commands) => Program.Run(new StringReader(commands.Replace(';', '\n')));
    /// <summary>
    /// First throws when no object has the name, and it takes the first match when several clones
    /// share a name such as "Package(Clone)".
    /// </summary>
    private static GameObject Find(string name) => Engine.Objects.First(g => g.name == name);
    private static T Find<T>(string name) => Find(name).GetComponent<T>();
    /// <summary>
    /// The trailing \b keeps "play TITLE" from matching inside "play TITLE_2" or "play TITLES",
    /// because letters and underscores are word characters.
    /// </summary>
    private int Printed(string text) => Regex.Matches(Output.ToString(), Regex.Escape(text) + "\\b").Count;

    private static Package MakePackage(float x, float y, PackageID id = PackageID.NONE)
    {
        var package = UnityEngine.Object.Instantiate(Find<PackageSpawner>("Spawner").PackagePrefab).GetComponent<Package>();
        package.transform.position = new Vector3(x, y, 0);
        package.ID = id == PackageID.NONE ? package.ID : id;
        return package;
    }

    [Fact]
    public void GoalIdsComeAllTenBeforeAnyRepeatsAndNeverTwiceInARow()
    {
        var manager = JUnityTools.SingletonInProject<PackageObjectManager>.Instance;
        // Of forty draws, the first ten must all differ, none may be NONE, and no draw may repeat
        // the one before it.
        var ids = Enumerable.Range(0, 40).Select(_ => manager.GetID()).ToList();
        Assert.Equal(10, ids.Take(10).Distinct().Count());
        Assert.DoesNotContain(PackageID.NONE, ids);
        Assert.All(Enumerable.Range(1, 39), i => Assert.NotEqual(ids[i - 1], ids[i]));
    }

    [Fact]
    public void TitlePulsesThenHeldTakeLoadsMainOnceWithItsMusic()
    {
        Text title = Find<Text>("Title");
        Play("wait 0.5");
        // After half a second the pulse has grown the title by between 1% and 9%.
        Assert.InRange(title.transform.localScale.x, 1.01f, 1.09f);
        // Take2 is never released, yet each sound and scene load is counted once, so holding the
        // button does not trigger it again.
        Play("press Take2;wait 1");
        Assert.Equal("Loading...", title.text);
        Assert.Equal(1, Printed("play TITLE"));
        Assert.Equal(1, Printed("load scene Main"));
        Assert.Equal(1, Printed("play EVERYDAY_IM_SHOVELLIN"));
        Assert.Equal(1, Printed("play NEW_TITLE"));
    }

    [Fact]
    public void BeltCatchesAFedPackageAndCarriesIt()
    {
        Play(ToMain + ";wait 10");
        Package package = Find<Package>("Package(Clone)");
        // A package fed onto the belt shows its "<ID> negative" sprite and is parented to a slot
        // clone.
        Assert.Equal(package.ID + " negative", package.Content.sprite.name);
        Assert.Equal("Slot(Clone)", package.transform.parent.gameObject.name);
        Vector3 before = package.transform.position;
        Play("wait 1");
        Assert.True((package.transform.position - before).magnitude > 0.5f);
    }

    [Fact]
    public void PackagesInTransitAndOnTheBeltNeverPassTheCap()
    {
        Play(ToMain);
        // For 120 one-second steps, the packages with a parent plus those whose collider is off
        // stay within MaxPackageCountOnLoop, and no parent holds two.
        for (int i = 0; i < 120; i++)
        {
            Play("wait 1");
            var packages = Engine.Objects.Select(g => g.GetComponent<Package>()).Where(p => p != null).ToList();
            var onBelt = packages.Where(p => p.transform.parent != null).ToList();
            Assert.InRange(onBelt.Count + packages.Count(p => !p.ColliderComponent.enabled), 0, Find<PackageSpawner>("Spawner").MaxPackageCountOnLoop);
            Assert.All(onBelt.GroupBy(p => p.transform.parent), slot => Assert.Single(slot));
        }
        // After two minutes, exactly eight package clones have a parent.
        Assert.Equal(8, Engine.Objects.Count(g => g.name == "Package(Clone)" && g.transform.parent != null));
    }

    [Fact]
    public void PlayersMoveAtOneSpeedAndFaceWhereTheyGo()
    {
        Play(ToMain + ";axis Horizontal 1;wait 1");
        Transform player1 = Find("Player1").transform, player2 = Find("Player2").transform;
        // Player1 starts at x -3, so after one second at axis 1 it is near 0, about 3 units per
        // second, and its up vector points along +x.
        Assert.InRange(player1.position.x, -0.2f, 0.1f);
        Assert.True((player1.rotation * Vector3.up).x > 0.99f);
        // Horizontal moves only Player1; Player2 stays at x 3 until Horizontal2 moves it.
        Assert.Equal(3, player2.position.x);
        Vector3 before = player1.position;
        Play("axis Vertical 1;wait 1");
        // Moving diagonally still covers about 3 units in a second, so both axes together give the
        // same speed.
        Assert.InRange((player1.position - before).magnitude, 2.9f, 3.05f);
        Play("axis Horizontal 0;axis Vertical 0;axis Horizontal2 -1;wait 1");
        Assert.InRange(player2.position.x, -0.1f, 0.1f);
    }

    [Fact]
    public void TakeLiftsAPackageAndDropLeavesItToACartSlot()
    {
        Play(ToMain + ";press Take1;wait 0.1;release Take1;wait 0.1");
        // With nothing within reach, a take plays neither TAKE nor RELEASE.
        Assert.Equal(0, Printed("play TAKE") + Printed("play RELEASE"));

        GameObject player = Find("Player1");
        Package package = MakePackage(-3, -1.5f);
        Play("wait 0.1;press Take1;wait 0.1;release Take1;wait 0.1");
        Assert.Equal(1, Printed("play TAKE"));
        Assert.Equal(player.transform, package.transform.parent);
        // Compared as strings, so differences below Vector3's printed precision do not fail the
        // test.
        Assert.Equal(new Vector3(0, 0.8f, 0).ToString(), package.transform.localPosition.ToString());
        Assert.False(package.Content.gameObject.activeSelf);

        // Beside the cart, which sits at y -5, a second take drops the carried package into a
        // ChariotSlot and shows its content again.
        player.transform.position = new Vector3(0, -5.8f, 0);
        Play("wait 0.1;press Take1;wait 0.1;release Take1;wait 0.1");
        Assert.Equal(1, Printed("play RELEASE"));
        Assert.True(package.Content.gameObject.activeSelf);
        Assert.NotNull(package.transform.parent.GetComponent<ChariotSlot>());
    }

    [Fact]
    public void PushingTheCartFromEitherZone()
    {
        Play(ToMain);
        Transform player = Find("Player1").transform, cart = Find("Cart").transform;
        player.position = new Vector3(-2, -5, 0);
        Play("wait 0.1;press Take1;wait 0.5");
        // While Take1 is held in a push zone, the player stays put and the bar fills red, with no
        // push yet.
        Assert.Equal(-2, player.position.x);
        Assert.InRange(Find("BarFull1").transform.localScale.x, 9, 13);
        Assert.Equal(Color.red.ToString(), Find<SpriteRenderer>("BarFull1").color.ToString());
        Assert.Equal(0, Printed("play MOVING_GOAL"));

        // Held past PushJaugeTime, the push goes at once with full strength, then the cart eases back.
        Play("wait 0.6");
        Assert.Equal(1, Printed("play MOVING_GOAL"));
        Play("wait 1.5;release Take1");
        // After the push the cart passes x 2.5, then settles between 2 and 2.05 with y unchanged.
        Assert.True(cart.position.x > 2.5f);
        Play("wait 6");
        Assert.InRange(cart.position.x, 2, 2.05f);
        Assert.Equal(-5, cart.position.y);

        player.position = new Vector3(4, -5, 0);
        // Pushing from the zone at x 4 sends the cart back to between -2 and 0.
        Play("wait 0.1;press Take1;wait 1.2;release Take1;wait 3");
        Assert.InRange(cart.position.x, -2, 0);
    }

    [Fact]
    public void GoalScoreCountsRightWrongAndEmptySlots()
    {
        Play(ToMain);
        Goal goal = Find<Goal>("Goal1");
        // The next of ten IDs, wrapping from 9 to 0, so it differs from asked.
        PackageID asked = goal.ID, other = (PackageID)(((int)asked + 1) % 10), none = PackageID.NONE;
        int Score(params PackageID[] ids)
        {
            // A NONE entry leaves that slot empty.
            for (int i = 0; i < 3; i++) goal.Slots[i].SetCurrentPackage(ids[i] == none ? null : MakePackage(0, 0, ids[i]).ColliderComponent);
            return goal.GetScoreSlots();
        }
        // A right package gives +100 and a wrong one -50, and an empty slot counts 0 unless all
        // three are empty: -300, -100+100 gives 100, 100-50+100 gives 150, and three wrong give
        // -150.
        Assert.Equal(-300, Score(none, none, none));
        Assert.Equal(100, Score(none, asked, none));
        Assert.Equal(-50, Score(other, none, none));
        Assert.Equal(150, Score(asked, other, asked));
        Assert.Equal(-150, Score(other, other, other));
    }

    [Fact]
    public void HoldingTakeInAGoalZoneValidatesItsSlots()
    {
        Play(ToMain);
        Goal goal = Find<Goal>("Goal2");
        PackageID asked = goal.ID;
        var packages = new[] { asked, asked, (PackageID)(((int)asked + 1) % 10) }.Select((id, i) => MakePackage(i - 1, -8, id)).ToList();
        Transform player = Find("Player1").transform;
        player.position = new Vector3(0, -9.5f, 0);
        // Holding for one second, letting go and then holding for 2.2 seconds validates nothing.
        Play("wait 0.1;press Take1;wait 1;release Take1;wait 0.1;press Take1;wait 2.2;release Take1");
        Assert.Equal(0, Printed("play GOOD_GOAL"));

        // Let go early: the zone must be left and entered again.
        player.position = new Vector3(0, -3, 0);
        Play("wait 0.1");
        player.position = new Vector3(0, -9.5f, 0);
        Play("wait 0.1;press Take1;wait 1");
        // The bar turns green while validation is under way.
        Assert.Equal(Color.green.ToString(), Find<SpriteRenderer>("BarFull1").color.ToString());
        Play("wait 1.2;release Take1");
        Assert.Equal(1, Printed("play GOOD_GOAL"));
        // Two right packages and one wrong one give 100+100-50 = 150.
        Assert.Equal("Score : 150", Find<Text>("ScoreText").text);
        Assert.Equal("+150", Find<Text>("DeltaScoreText").text);
        Assert.Equal(Color.green.ToString(), Find<Text>("DeltaScoreText").color.ToString());
        // After validation each package shows its plain ID sprite, without " negative".
        Assert.All(packages, p => Assert.Equal(p.ID.ToString(), p.Content.sprite.name));

        Play("wait 3.5");
        // The packages are destroyed within 3.5 seconds, and the goal takes a new ID and matching
        // sprite while the score delta fades out.
        Assert.All(packages, p => Assert.True(p == null));
        Assert.NotEqual(asked, goal.ID);
        Assert.Equal(goal.ID.ToString(), goal.ObjectGoal.sprite.name);
        Assert.Equal(0, Find<CanvasGroup>("DeltaScore").alpha);
        Play("wait 3.5");
        // After another 3.5 seconds the goal is back at y -8.
        Assert.Equal(-8, goal.transform.position.y);
    }

    [Fact]
    public void IncineratorBurnsWhatEntersIt()
    {
        Play(ToMain);
        Package package = MakePackage(8, -2.5f);
        Find("Player1").transform.position = new Vector3(8, -3.5f, 0);
        Play("wait 0.1;press Take1;wait 0.1;release Take1");
        Assert.Equal(0, Printed("play TAKE"));
        // The package at (8, -2.5) can no longer be taken, so the take plays no TAKE.
        Assert.False(package.IsTakeable());
        Play("wait 0.5");
        Assert.Equal(0, Printed("play INCINERATOR"));
        Play("wait 0.6");
        // The INCINERATOR sound plays between 0.6 and 1.1 seconds after the package is placed, and
        // the package then sinks below y -4.
        Assert.Equal(1, Printed("play INCINERATOR"));
        Assert.True(package.transform.position.y < -4);
        Play("wait 10");
        Assert.True(package == null);
    }

    [Fact]
    public void SoundZonePlaysItsSoundForAPackage()
    {
        Play(ToMain);
        // A package placed at (-8, -2) is inside the sound zone at once and plays MOVING_GOAL
        // within 0.1 seconds.
        MakePackage(-8, -2);
        Play("wait 0.1");
        Assert.Equal(1, Printed("play MOVING_GOAL"));
    }

    [Fact]
    public void CountdownEndsOnTheTimeoutScreen()
    {
        Play(ToMain);
        Text timer = Find<Text>("TimerText");
        Assert.Equal("4 : 00", timer.text);
        Play("wait 1");
        Assert.Equal("3 : 59", timer.text);
        // 240 - 209.5 = 30.5 seconds left shows "0 : 31", so the display rounds up; one second
        // later 29.5 shows "0 : 30" and turns red.
        Play("wait 208.5");
        Assert.Equal("0 : 31", timer.text);
        Assert.Equal(Color.white.ToString(), timer.color.ToString());
        Play("wait 1");
        Assert.Equal("0 : 30", timer.text);
        Assert.Equal(Color.red.ToString(), timer.color.ToString());

        // Once time runs out the HUD hides and Player1 stays at x -3 despite the axis input, while
        // the restart text grows from 0.6.
        Play("wait 30;axis Horizontal 1;wait 1");
        Assert.False(Find("HUD").activeSelf);
        Assert.Equal("Score : 0", Find<Text>("TimeoutScoreText").text);
        Assert.Equal(-3, Find("Player1").transform.position.x);
        Transform restart = Find("RestartText").transform;
        Assert.Equal(0.6f, restart.localScale.x);
        Play("wait 1.5");
        Assert.True(restart.localScale.x > 0.61f);
    }

    [Fact]
    public void RestartGoesBackToTheTitleAndANewGameStartsAtZero()
    {
        // Holding Take1 for 2.2 seconds under Goal1, whose slots are empty, scores -300.
        const string ValidateGoal1 = "wait 0.1;press Take1;wait 2.2;release Take1";
        Play(ToMain);
        Find("Player1").transform.position = new Vector3(-6, -9.5f, 0);
        Play(ValidateGoal1 + ";wait 240");
        Assert.Equal("Score : -300", Find<Text>("TimeoutScoreText").text);

        Text restart = Find<Text>("RestartText");
        // A short press on the timeout screen starts the restart.
        Play("press Take1;wait 0.02;release Take1");
        Assert.Equal("Loading...", restart.text);
        Play("wait 1");
        Assert.Equal(1, Printed("play SILENCE"));
        // The Menu is loaded a second time while Main's count stays at one, so the restart returns
        // to the title rather than straight to Main.
        Assert.Equal(2, Printed("load scene Menu"));
        Assert.Equal(2, Printed("play NEW_TITLE"));
        Assert.Equal(1, Printed("load scene Main"));

        Play(ToMain);
        Find("Player1").transform.position = new Vector3(-6, -9.5f, 0);
        Play(ValidateGoal1);
        // A single validation shows -300 rather than -600, so the new game's score starts at zero.
        Assert.Equal("Score : -300", Find<Text>("ScoreText").text);
    }
}
