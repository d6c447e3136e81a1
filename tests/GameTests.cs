// The game's jobs, played through the example's scenes and the stand-in's frame loop.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BubbleGame.Events;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance per test, so each test starts from a fresh Game.Start; Engine and
/// Console are static, so tests don't run in parallel.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects Print's screens and the Sound lines from the stub AudioSource.
    /// </summary>
    private readonly StringWriter _output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(_output);
        Game.Start();
    }

    private static PlayerMovementComponent Player => UnityEngine.Object.FindAnyObjectByType<PlayerMovementComponent>();

    /// <summary>
    /// Returns the texts of all scene objects with this name, inactive ones too, in scene order.
    /// </summary>
    private static string[] Texts(string name) => Engine.Scene.Where(o => o.name == name).Select(o => o.GetComponentInChildren<TMP_Text>().text).ToArray();

    private static bool Shown(string name) => Engine.Scene.Any(o => o.name == name && o.activeInHierarchy);

    /// <summary>
    /// Each line goes through Handle, which runs frames until idle.
    /// </summary>
    private static void Play(params string[] lines) => Array.ForEach(lines, Game.Handle);

    [Fact]
    public void PlayLoadsTheGameAndTheMenuDropsItsListeners()
    {
        Button play = Game.Find<Button>("Play");
        Play("Play", "MOVE_RIGHT");
        // Clicks the removed menu's button; the player must still be at (1,0,0) afterwards, so no
        // reload followed.
        play.onClick.Invoke();
        Engine.RunUntilIdle();

        Assert.Equal("GameScene", Engine.LoadedScene);
        Assert.Equal(new Vector3Int(1, 0, 0), Player.GridPosition);
    }

    [Fact]
    public void ExitQuits()
    {
        Play("Exit");

        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void OptionsOpenTheMenuWhoseSliderSetsTheVolume()
    {
        Play("Options");
        Assert.True(Shown("OptionsMenu"));

        Play("Volume 0.5", "Play", "MOVE_RIGHT");
        // Reset after the sound has printed, since AudioListener.volume is static and outlives the
        // test.
        AudioListener.volume = 1f;

        Assert.Contains("Sound: right at volume 0.5", _output.ToString());
    }

    [Fact]
    public void SpellButtonsAndTheInputTesterRaiseTheirInputs()
    {
        Play("Play");
        // One spell button per GameInputs name, in the order Enum.GetNames gives.
        Assert.Equal(Enum.GetNames<GameInputs>(), Texts("SpellButton(Clone)"));

        Play("MOVE_UP", "InputTester");

        Assert.Equal(new[] { "MOVE_UP", "MOVE_RIGHT" }, Texts("Order(Clone)"));
    }

    [Fact]
    public void TheQueueHoldsMaxBubblesAndExecutePotionRunsThenClearsIt()
    {
        // With _maxBubbles 3 the fourth move is not queued, and the queued moves don't move the
        // player yet.
        Play("Play", "MOVE_RIGHT", "MOVE_LEFT", "MOVE_RIGHT", "MOVE_LEFT");
        Assert.Equal(new[] { "MOVE_RIGHT", "MOVE_LEFT", "MOVE_RIGHT" }, Texts("Order(Clone)"));
        Assert.Equal(Vector3Int.zero, Player.GridPosition);

        Game.Find<Button>("EXECUTE_POTION").onClick.Invoke();
        Engine.RunUntilIdle(20);
        Play("EXECUTE_POTION");

        // Right, left, right from (0,0,0) ends at (1,0,0).
        Assert.Equal(new Vector3Int(1, 0, 0), Player.GridPosition);
        Assert.Empty(Texts("Order(Clone)"));
    }

    [Fact]
    public void AMoveWithNoTilePlaysNothingAndStays()
    {
        // GameScene's ground is row 0 only, so (0,1,0) has no tile.
        Play("Play", "MOVE_UP");

        Assert.Equal(Vector3Int.zero, Player.GridPosition);
        Assert.DoesNotContain("Sound:", _output.ToString());
    }

    [Fact]
    public void TheBushSendsThePlayerBackToItsCell()
    {
        Play("Play", "MOVE_RIGHT");
        // The start x of 0.25 plus one cell gives 1.25.
        Assert.Equal(new Vector3(1.25f, 0, -1), Player.transform.position);

        // Cell 2 holds the bush, so this step must leave the player in cell 1 at the same
        // position.
        Play("MOVE_RIGHT");

        Assert.Equal(new Vector3Int(1, 0, 0), Player.GridPosition);
        Assert.Equal(new Vector3(1.25f, 0, -1), Player.transform.position);
    }

    [Fact]
    public void FireBurnsTheBushSoThePlayerCanPass()
    {
        Play("Play", "MOVE_RIGHT");
        Game.Find<Button>("CAST_FIRE").onClick.Invoke();
        // Only 20 frames, short of idle, so the fire, flames and bush are still there; running to
        // idle then removes all three.
        Engine.RunUntilIdle(20);
        Assert.True(Shown("Fire(Clone)") && Shown("Flames(Clone)") && Shown("Bush"));
        Assert.Equal(new Vector3(2.25f, 0.5f, -0.5f), Engine.Scene.First(o => o.name == "Flames(Clone)").transform.position);

        Engine.RunUntilIdle();
        Assert.False(Shown("Fire(Clone)") || Shown("Flames(Clone)") || Shown("Bush"));
        Play("MOVE_RIGHT");

        Assert.Equal(new Vector3Int(2, 0, 0), Player.GridPosition);
    }

    [Fact]
    public void EachInputPlaysItsClip()
    {
        Play("Play", "MOVE_RIGHT", "CAST_FIRE", "MOVE_LEFT");

        // Each line reads "Sound: <clip> at volume …", so word 1 is the clip name.
        Assert.Equal(new[] { "right", "fire", "left" }, _output.ToString().Split('\n').Where(l => l.StartsWith("Sound: ")).Select(l => l.Split(' ')[1]));
    }

    [Fact]
    public void TheExitsLeadToTheNextLevelThenToTheEndMenuAndBack()
    {
        // Moves right to cell 1, fire clears the bush, then the player moves to cells 2 and 3;
        // cell 3 is GameScene's exit.
        Play("Play", "MOVE_RIGHT", "CAST_FIRE", "MOVE_RIGHT", "MOVE_RIGHT");
        Assert.Equal("LastLevel", Engine.LoadedScene);

        // In LastLevel the exit is (0,1,0), one step up from the start cell.
        Play("MOVE_UP");
        Assert.True(Shown("EndMenu"));

        Play("EndMenu");
        Assert.Equal("InitialScene", Engine.LoadedScene);
    }

    [Fact]
    public void AnUnknownSceneFails()
    {
        Assert.Throws<ArgumentException>(() => SceneManager.LoadScene("NoSuchScene"));
    }

    [Fact]
    public void EventServiceKeepsOneListenerPerIdAndEventType()
    {
        EventService events = new EventService();
        string got = "";
        Assert.False(events.TryInvokeEvent(new RiseInputEvent(GameInputs.MOVE_UP)));

        events.AddListener<RiseInputEvent>(e => got += "a", 1);
        // The same id 1 replaces the "a" listener, so "a" never runs.
        events.AddListener<RiseInputEvent>(e => got += "b", 1);
        events.AddListener<RiseInputEvent>(e => got += "c", 2);

        // No listener has this event type, so the call returns false.
        Assert.False(events.TryInvokeEvent(new OnFinishInputEvent(Vector3Int.zero)));
        Assert.True(events.TryInvokeEvent(new RiseInputEvent(GameInputs.MOVE_UP)));
        Assert.Equal("bc", got);
    }

    [Fact]
    public async Task GetServiceWaitsForTheScenesServiceLocatorWhichDropsItOnDestroy()
    {
        Task<IEventService> first = ServiceLocator.GetService<IEventService>();
        // Capped at 5 frames, because the pending request yields every frame and the loop would
        // never go idle.
        Engine.RunUntilIdle(5);
        Assert.False(first.IsCompleted);

        Play("Play");
        Assert.True(first.IsCompletedSuccessfully);

        // Leaving the level destroys its ServiceLocator, whose OnDestroy clears the services, so
        // the second request waits too.
        SceneManager.LoadScene("InitialScene");
        Engine.RunUntilIdle();
        Task<IEventService> second = ServiceLocator.GetService<IEventService>();
        Engine.RunUntilIdle(5);
        Assert.False(second.IsCompleted);

        SceneManager.LoadScene("GameScene");
        Engine.RunUntilIdle();
        Assert.NotSame(await first, await second);
    }
}
