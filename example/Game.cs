// The start, doing the engine's part: builds the scenes and assets in code, as Unity's files would
// hold them, loads "InitialScene", turns typed lines into clicks and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BubbleGame.Levels;
using BubbleGame.Player;
using BubbleGame.UI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class Game
{
    private static TileBase _tile;
    /// <summary>
    /// A template made in Start before any scene builds, so it stays outside Engine.Scene; each
    /// level takes it as its spell button prefab, as _order serves the order list.
    /// </summary>
    private static SkillTrigger _spellButton;
    private static GameObject _order;
    private static PlayerSkill _fireSkill;
    /// <summary>
    /// The order up, down, left, right, fire matches the indexes 0 to 4 that BuildLevel reads.
    /// </summary>
    private static AudioClip[] _clips;

    public static void Main()
    {
        // Ends when Application.Quit sets Engine.Quitting or the input runs out.
        Start();
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            Handle(line);
        }
    }

    public static void Start()
    {
        _tile = ScriptableObject.CreateInstance<TileBase>();
        GameObject spellButton = Obj("SpellButton");
        Add<Button>(spellButton);
        _spellButton = Add<SkillTrigger>(spellButton);
        Add<TMP_Text>(Obj("Label", 0, 0, spellButton));
        _order = Obj("Order");
        Add<TMP_Text>(Obj("Text", 0, 0, _order));
        GameObject fire = Obj("Fire");
        Add<Collider2D>(fire, ("isTrigger", true));
        Add<FireCollider>(fire, ("_flames", Obj("Flames")));
        _fireSkill = Asset<PlayerSkill>(("input", GameInputs.CAST_FIRE), ("_particle", fire), ("_timeToDestroy", 500));
        _clips = new[] { "up", "down", "left", "right", "fire" }.Select(clip => new AudioClip { name = clip }).ToArray();
        LevelData lastLevel = Asset<LevelData>(("_sceneName", "LastLevel"), ("_maxBubbles", 3));
        // lastLevel is made first, since firstLevel names it as its _nextLevel.
        LevelData firstLevel = Asset<LevelData>(("_sceneName", "GameScene"), ("_maxBubbles", 3), ("_nextLevel", lastLevel));

        Engine.Scenes["InitialScene"] = BuildMainMenu;
        // Each load rebuilds its scene from scratch but reuses these two LevelData assets.
        // GameScene has ground at x 0 to 3 on row 0, the bush at cell 2 and the exit at cell 3.
        Engine.Scenes["GameScene"] = () => BuildLevel(firstLevel, new Vector3Int(3, 0, 0), new Vector3Int(2, 0, 0), Row(4));
        // LastLevel has ground at (0,0), (1,0) and (0,1); the exit is one step up from the
        // player's start cell.
        Engine.Scenes["LastLevel"] = () => BuildLevel(lastLevel, new Vector3Int(0, 1, 0), new Vector3Int(1, 0, 0), Row(2).Append(new Vector3Int(0, 1, 0)));
        // Reset so a later Start, as each test makes, begins unquit.
        Engine.Quitting = false;
        // LoadScene only marks the scene as pending; the first frame of RunUntilIdle builds and
        // wakes it.
        SceneManager.LoadScene("InitialScene");
        Engine.RunUntilIdle();
        Print();
    }

    /// <summary>
    /// Clicks the button of that name or label, or sets the slider named by `NAME VALUE`.
    /// </summary>
    public static void Handle(string line)
    {
        // Async work begun by a click then resumes inside later frames.
        Engine.Enter();
        line = line.Trim();
        string[] words = line.Split(' ');
        // A slider is tried only for exactly two words, and it wins over a button: "Volume 0.5"
        // sets the slider named Volume to 0.5.
        Slider slider = words.Length == 2 ? Find<Slider>(words[0]) : null;
        Button button = Find<Button>(line);
        if (slider != null)
        {
            slider.value = float.Parse(words[1], CultureInfo.InvariantCulture);
        }
        else if (button != null)
        {
            button.onClick.Invoke();
        }
        else
        {
            Console.WriteLine($"Nothing on screen is called \"{line}\"");
        }
        // Lets scene loads, awaited work and timed destroys finish before the screen prints.
        Engine.RunUntilIdle();
        Print();
    }

    /// <summary>
    /// Returns the first T, in creation order, on an active scene object whose name, or the text of
    /// the first TMP_Text on it or below it, equals name; null when none matches.
    /// </summary>
    public static T Find<T>(string name) where T : Component
    {
        return Engine.Scene.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>())
            .FirstOrDefault(c => c != null && (c.name == name || c.GetComponentInChildren<TMP_Text>()?.text == name));
    }

    private static void BuildMainMenu()
    {
        // Inactive, so the load doesn't wake its controller and Find skips its slider until the
        // menu is shown.
        GameObject optionsMenu = Obj("OptionsMenu", 2, 0);
        Add<OptionsMenuController>(optionsMenu, ("_slider", Add<Slider>(Obj("Volume", 2, 0, optionsMenu))));
        optionsMenu.SetActive(false);
        Add<MainMenuScreenController>(Obj("MainMenu"), ("_playButton", Add<Button>(Obj("Play", 0, 1))),
            ("_optionsButton", Add<Button>(Obj("Options"))), ("_exitButton", Add<Button>(Obj("Exit", 0, -1))), ("_optionsMenu", optionsMenu));
    }

    private static void BuildLevel(LevelData levelData, Vector3Int exit, Vector3Int bush, IEnumerable<Vector3Int> ground)
    {
        // Made first, because the load wakes objects in creation order, so the EventService is
        // registered before any other Awake runs.
        Add<ServiceLocator>(Obj("ServiceLocator"));
        Tilemap moveable = Add<Tilemap>(Obj("Ground"));
        foreach (Vector3Int cell in ground)
        {
            moveable.SetTile(cell, _tile);
        }
        GameObject endMenu = Obj("EndMenu", 0, 3);
        Add<Button>(endMenu);
        Add<GoToMenuButtonComponent>(endMenu);
        endMenu.SetActive(false);
        GameObject exitTiles = Obj("Exit");
        Add<Tilemap>(exitTiles).SetTile(exit, _tile);
        Add<LevelExit>(exitTiles, ("_levelData", levelData), ("_menu", endMenu));

        // Player and bush share the 0.25 offset, so in neighbouring cells their unit boxes only
        // meet: 2 × distance 1 equals the sizes 1 + 1, which the stub's Physics counts as apart.
        GameObject player = Obj("Player", 0.25f, 0);
        Add<Collider2D>(player);
        Add<AudioSource>(player);
        // SkillsExit is a child one unit to the right of the player, at local x 1.
        Add<PlayerController>(player,
            ("_movementComponent", Add<PlayerMovementComponent>(player, ("_moveableTilemap", moveable))),
            ("_skillsComponent", Add<PlayerSkillsComponent>(player, ("_skills", new List<PlayerSkill> { _fireSkill }), ("_skillsExit", Obj("SkillsExit", 1.25f, 0, player).transform))),
            ("_soundComponent", Add<PlayerSoundComponent>(player, ("_upClip", _clips[0]), ("_downClip", _clips[1]), ("_leftClip", _clips[2]), ("_rightClip", _clips[3]), ("_fireClip", _clips[4]))));

        GameObject bushObject = Obj("Bush", bush.x + 0.25f, bush.y);
        bushObject.tag = "Blockable";
        Add<FireableCollider>(bushObject);
        Add<Collider2D>(bushObject);
        Add<SpellsGameController>(Obj("Spells", 0, -2), ("_spellPrefab", _spellButton));
        Add<SpellOrderList>(Obj("Orders", 0, 2), ("_orderPrefab", _order), ("_levelData", levelData));
        GameObject inputTester = Obj("InputTester", 0, -3);
        Add<Button>(inputTester);
        Add<InputTester>(inputTester, ("gameInput", GameInputs.MOVE_RIGHT));
    }

    /// <summary>
    /// Row(4) gives cells (0,0,0) to (3,0,0).
    /// </summary>
    private static IEnumerable<Vector3Int> Row(int length) => Enumerable.Range(0, length).Select(x => new Vector3Int(x, 0, 0));

    /// <summary>
    /// Position is set before parenting, and SetParent keeps world position, so x and y are world
    /// coordinates.
    /// </summary>
    private static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y, 0);
        obj.transform.SetParent(parent?.transform);
        return obj;
    }

    /// <summary>
    /// Adds a component and sets its serialized fields, private ones too, as Unity's loader does.
    /// </summary>
    private static T Add<T>(GameObject obj, params (string field, object value)[] fields) where T : Component, new()
    {
        // The stub sends no Awake here; the scene load wakes components once it has built the
        // scene.
        return Set(obj.AddComponent<T>(), fields);
    }

    private static T Asset<T>(params (string field, object value)[] fields) where T : ScriptableObject, new()
    {
        return Set(ScriptableObject.CreateInstance<T>(), fields);
    }

    private static T Set<T>(T target, (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
        {
            // Looks the field up on the static type T, so private fields of base classes aren't
            // found; an unknown name gives null and throws NullReferenceException.
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }
        return target;
    }

    /// <summary>
    /// One line per active object: its name, position and text.
    /// </summary>
    private static void Print()
    {
        Console.WriteLine($"-- {Engine.LoadedScene}");
        // Prints roots in scene order, each followed depth-first by its children, indented two
        // spaces deeper per level.
        Engine.Scene.Where(o => o.transform.parent == null).ToList().ForEach(o => Print(o, ""));
    }

    private static void Print(GameObject obj, string indent)
    {
        if (!obj.activeSelf)
        {
            // Skips the whole subtree.
            return;
        }
        Vector3 p = obj.transform.position;
        string text = obj.GetComponent<TMP_Text>()?.text;
        // For example, 1.25 prints as 1.25 and 2 as 2; text comes only from this object's own
        // TMP_Text.
        Console.WriteLine(FormattableString.Invariant($"{indent}{obj.name} ({p.x:0.##}, {p.y:0.##}){(text == null ? "" : $" \"{text}\"")}"));
        foreach (Transform child in obj.transform)
        {
            Print(child.gameObject, indent + "  ");
        }
    }
}
