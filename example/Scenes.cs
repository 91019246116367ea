// Example host: builds the Menu and TalvanixGenLand scenes as Unity's inspector would set them up,
// with only the objects the scripts look up or are handed. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>Registers both scenes in build order and loads the Menu.</summary>
    public static void Start()
    {
        // Clears any earlier objects, time and input before the scenes are registered.
        Engine.Reset();
        // The numbers are the build indices that the scenes report through
        // SceneManager.GetActiveScene.
        Engine.RegisterScene("Menu", 0, BuildMenu);
        Engine.RegisterScene("TalvanixGenLand", 1, BuildLevel);
        Engine.Load("Menu");
    }

    /// <summary>
    /// The position is set after parenting, so x and y are relative to the parent, or the world
    /// when there is none.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool rect = false)
    {
        var g = new GameObject(name);
        if (rect) g.AddComponent<RectTransform>();
        if (parent != null) g.transform.SetParent(parent.transform);
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    /// <summary>
    /// Makes a named child of g and puts T on it; a null g gives a root object, as LettersSoFar
    /// uses.
    /// </summary>
    static T Add<T>(GameObject g, string name, float x = 0, float y = 0, bool rect = false) where T : Component, new() => Obj(name, g, x, y, rect).AddComponent<T>();

    /// <summary>
    /// The box is centred on the object's position; a trigger sends OnTrigger messages, a solid box
    /// collision messages.
    /// </summary>
    static void Collider(GameObject g, bool trigger, float width = 1, float height = 1)
    {
        var box = g.AddComponent<Collider2D>();
        box.isTrigger = trigger;
        box.size = new Vector2(width, height);
    }

    static void MainCamera() => Obj("Main Camera").AddComponent<Camera>();

    static void BuildMenu()
    {
        MainCamera();
        var manager = Obj("GameManager");
        manager.AddComponent<GameManager>();
        // scenarios.json is read from the program's own directory; a missing file throws and the
        // Menu is not built.
        var data = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "scenarios.json"));
        // IncludeFields lets the JSON fill public fields, not only properties.
        manager.AddComponent<ThoughtHolder>().L_Scenarios = JsonSerializer.Deserialize<List<Scenario>>(data, new JsonSerializerOptions { IncludeFields = true });

        var menu = Obj("MenuManager").AddComponent<MenuManager>();
        menu.PlayMenu = Obj("PlayMenu");
        Add<Image>(menu.PlayMenu, "PlayerChosen");
        Add<Image>(menu.PlayMenu, "AnimalChosen");
        menu.HelpMenu = Obj("HelpMenu");
        menu.ResourcesMenu = Obj("ResourcesMenu");
        menu.CreditsMenu = Obj("CreditsMenu");
        // Placed at y -8 with a RectTransform so that show can report how much of it the camera
        // sees; startingHeight matches that -8.
        var credits = Add<CreditsScrolling>(menu.CreditsMenu, "Credits", 0, -8, true);
        credits.gameObject.AddComponent<Text>().text = "Made with care by the team";
        credits.GetComponent<RectTransform>().size = new Vector2(8, 4);
        credits.speed = 2;
        credits.maxHeight = 8;
        credits.startingHeight = -8;
        // The panels are hidden only after their children are added, so the Menu starts with all
        // four closed.
        foreach (var panel in new[] { menu.PlayMenu, menu.HelpMenu, menu.ResourcesMenu, menu.CreditsMenu }) panel.SetActive(false);
        menu.MaleSprite = new Sprite("male");
        menu.FemaleSprite = new Sprite("female");
        menu.DogSprite = new Sprite("dog");
        menu.BunnySprite = new Sprite("bunny");
        menu.CatSprite = new Sprite("cat");
        menu.HorseSprite = new Sprite("horse");

        var music = Obj("MusicManager").AddComponent<musicManager>();
        music.source = music.gameObject.AddComponent<AudioSource>();
        music.music = new[] { new AudioClip("menu theme", 120), new AudioClip("level theme", 120) };
        music.maxVolume = 0.5f;
        music.fadeTime = 0.5f;
    }

    /// <summary>
    /// The bubbles and the companion are built as scene objects first and turned into prefabs
    /// below, so they serve only as templates the scripts are handed.
    /// </summary>
    static void BuildLevel()
    {
        MainCamera();
        var thoughtBubble = Obj("ThoughtBubble");
        Add<Text>(Obj("Panel", thoughtBubble), "Text");
        var choiceBubble = Obj("ChoiceBubble");
        var choices = Obj("Choices", choiceBubble);
        // Choice1 to Choice3, each with its own Text child.
        for (int i = 1; i <= 3; i++) Add<Text>(Obj("Choice" + i, choices), "Text");
        var companion = Obj("Companion");
        var friend = companion.AddComponent<entity>();
        friend.myEntity = entity.entityType.playerEntity;
        friend.duration = 2;
        companion.AddComponent<SpriteRenderer>();
        // The companion carries its own ThoughtBubble, Panel and EntityThoughtBubbleText, apart
        // from the shared thought bubble above.
        Add<Text>(Obj("Panel", Obj("ThoughtBubble", companion)), "EntityThoughtBubbleText");
        var speechBubble = Obj("SpeechBubble");
        speechBubble.AddComponent<SpriteRenderer>();
        // Prefab removes these from the scene's objects, so they are not awakened, updated or
        // found by name.
        foreach (var prefab in new[] { thoughtBubble, choiceBubble, companion, speechBubble }) Engine.Prefab(prefab);

        var level = Obj("LevelGen").AddComponent<LevelGen>();
        level.StartChunk = new[] { StartChunk() };
        // Widths 20 and 30 with 4 and 5 letter slots respectively.
        level.MiddleChunks = new[] { LetterChunk("MiddleChunkA", 20, 4, thoughtBubble, choiceBubble), LetterChunk("MiddleChunkB", 30, 5, thoughtBubble, choiceBubble) };
        var end = Chunk("EndChunk", 20);
        // The bed sits at x 15 in the 20-wide end chunk, a trigger 2 wide and 1 high.
        var theBed = Obj("bed", end, 15, 1);
        Collider(theBed, true, 2, 1);
        theBed.AddComponent<bed>();
        level.endChunk = new[] { Engine.Prefab(end) };

        // Centred at x 60 and 200 wide, the ground runs from -40 to 160 along the level.
        var ground = Obj("Ground", null, 60, 0);
        ground.tag = "Ground";
        // Layer 8 is what groundMask selects below: 1 << 8 is 256, so a raycast with that mask
        // hits only the ground.
        ground.layer = 8;
        Collider(ground, false, 200, 1);
        // The respawn point matches the player's starting position of (2, 1.2).
        Obj("respawnPoint", null, 2, 1.2f);

        var bar = Obj("EnergyBar", null, -7, 3, true);
        bar.AddComponent<Image>();
        Add<Text>(null, "LettersSoFar", 7, 4).text = "0";
        var scenarioName = Add<Text>(Obj("ScenarioScreen"), "ScenarioName");
        var endScreen = Obj("EndScreen");
        Add<Text>(endScreen, "Title").text = "You reached the bed!";
        Add<Text>(endScreen, "Heading").text = "Thoughts you kept";
        Add<Text>(Obj("Positives", endScreen), "PositiveThoughtNum");
        Add<Text>(Obj("Negatives", endScreen), "NegativeThoughtNum");
        Add<Text>(endScreen, "ThoughtReflection");
        var pause = Obj("PauseMenu");
        pause.AddComponent<Pausing>();
        Add<Canvas>(pause, "PauseCanvas");
        // A second MenuManager with no panels assigned, distinct from the Menu scene's one.
        Obj("MenuManager").AddComponent<MenuManager>();

        var bubbles = Obj("SpeechBubbleManager").AddComponent<speechBubbleManager>();
        bubbles.textBox = speechBubble;
        bubbles.happy = new[] { new Sprite("happy bubble 1"), new Sprite("happy bubble 2") };
        bubbles.angry = new[] { new Sprite("angry bubble 1"), new Sprite("angry bubble 2") };
        bubbles.uplifting = new AudioClip("uplifting", 2);
        bubbles.scaryBoi = new AudioClip("scaryBoi", 2);
        bubbles.sound = bubbles.gameObject.AddComponent<AudioSource>();

        // A solid collider 1 wide and 2 high, so touching a trigger such as a letter gives trigger
        // messages and touching the ground gives collisions.
        var body = Obj("Player", null, 2, 1.2f);
        body.tag = "Player";
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<Animator>();
        Collider(body, false, 1, 2);
        Add<ParticleSystem>(body, "+10Particle");
        Add<ParticleSystem>(body, "-15Particle");
        var you = body.AddComponent<player>();
        // The spawn point is 1.5 to the left of and 0.5 above the player, and moves with it as a
        // child.
        you.entitySpawn = Obj("entitySpawn", body, -1.5f, 0.5f).transform;
        you.player_JumpHeight = 8;
        you.groundMask = 1 << ground.layer;
        you.currentEnergy = 50;
        you.energyBar = bar;
        you.energyBar_Happy = new Sprite("happy bar");
        you.energyBar_Sad = new Sprite("sad bar");
        you.DogSprite = new Sprite("dog");
        you.CatSprite = new Sprite("cat");
        you.BunnySprite = new Sprite("bunny");
        you.HorseSprite = new Sprite("horse");
        you.entity = companion;
        you.ScenarioText.Add(scenarioName.gameObject);
        you.EndScreen = endScreen;
    }

    /// <summary>
    /// The width is kept on the chunk component, the only place it is stored.
    /// </summary>
    static GameObject Chunk(string name, float width)
    {
        var g = Obj(name);
        g.AddComponent<chunk>().chunkWidth = width;
        return g;
    }

    // A good and a bad character, a moving platform between two points beside it, and a respawn zone.
    static GameObject StartChunk()
    {
        var g = Chunk("StartChunk", 20);
        // The good character stands at x 5 and the bad one at x 8, each 1.5 up with a speech
        // bubble position 2 above it.
        foreach (var (name, type, x) in new[] { ("GoodEntity", entity.entityType.good, 5f), ("BadEntity", entity.entityType.bad, 8f) })
        {
            var e = Obj(name, g, x, 1.5f);
            Collider(e, true);
            var character = e.AddComponent<entity>();
            character.myEntity = type;
            character.speechBubblePos = Obj("speechBubblePos", e, 0, 2);
        }
        // The platform starts at x 11, inside the span from its left point at 10 to its right
        // point at 16.
        var platform = Obj("MovingPlatform", g, 11, 2);
        Collider(platform, false, 3, 0.5f);
        var moving = platform.AddComponent<movingPlatform>();
        moving.leftPos = Obj("PlatformLeft", g, 10, 2);
        moving.rightPos = Obj("PlatformRight", g, 16, 2);
        moving.horizontal = true;
        moving.speed = 2;
        // A trigger below the ground at y -4, near the end of the chunk at x 18.
        var respawn = Obj("Respawn", g, 18, -4);
        Collider(respawn, true, 4, 1);
        respawn.AddComponent<Respawn>();
        return Engine.Prefab(g);
    }

    static GameObject LetterChunk(string name, float width, int slots, GameObject thoughtBubble, GameObject choiceBubble)
    {
        var g = Chunk(name, width);
        var piece = g.GetComponent<chunk>();
        piece.hasLetters = true;
        // At least three letters, fewer than either chunk's four or five slots.
        piece.minLetters = 3;
        piece.letters = new GameObject[slots];
        for (int i = 0; i < slots; i++)
        {
            // Slots are width / slots apart from x 2: width 20 with 4 slots gives 2, 7, 12 and 17;
            // width 30 with 5 gives 2, 8, 14, 20 and 26.
            var letter = piece.letters[i] = Obj("Letter", g, 2 + i * width / slots, 2);
            letter.AddComponent<SpriteRenderer>();
            Collider(letter, true);
            var thought = letter.AddComponent<Thought>();
            thought.ThoughtBubble = thoughtBubble;
            thought.ChoiceBubble = choiceBubble;
        }
        return Engine.Prefab(g);
    }
}
