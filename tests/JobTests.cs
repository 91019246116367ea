/*
 * Drives the game through whole scenes, one xUnit fact per feature. Each test starts from the menu
 * with Scenes.Start or from a running level with Level, then feeds typed lines through Run. It
 * then checks the objects, texts, sprites, sounds and velocities that result. Objects are looked
 * up by name with GameObject.Find, which only returns active objects, so a null result means
 * hidden or destroyed. The tests share the engine's global objects and the GameManager singleton,
 * and Play turns off parallel test runs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>One test for each thing the game does.</summary>
public class JobTests
{
    [Fact]
    public void MenuButtonsShowExactlyTheChosenPanel()
    {
        Scenes.Start();
        var panels = new[] { "PlayMenu", "HelpMenu", "ResourcesMenu", "CreditsMenu" };
        // Zip pairs each menu button with the panel it should open; because Find skips inactive
        // objects, the filtered list equals the one chosen panel only when the other three are
        // hidden.
        foreach (var (button, panel) in new[] { "PlayGame", "Help", "Resources", "Credits" }.Zip(panels))
        {
            Run($"click MenuManager.{button}MenuButton");
            Assert.Equal(new[] { panel }, panels.Where(p => GameObject.Find(p) != null));
        }
    }

    [Fact]
    public void CharacterChoiceIsHeldByTheManagerAndShown()
    {
        Scenes.Start();
        // As the assert below expects, 1 sent to setGender selects female and 2 sent to setAnimal
        // selects cat.
        Run("click MenuManager.PlayGameMenuButton", "click MenuManager.setName Sam", "click MenuManager.setGender 1", "click MenuManager.setAnimal 2");
        var manager = GameManager.GM_Instance;
        Assert.Equal(("Sam", GameManager.playerGender.female, GameManager.playerAnimal.cat), (manager.PlayerName, manager._playerGender, manager._playerAnimal));
        Assert.Equal("female", Find<Image>("PlayerChosen").sprite.name);
        Assert.Equal("cat", Find<Image>("AnimalChosen").sprite.name);
    }

    [Fact]
    public void StartARunChoosesAScenarioAndLoadsTheLevelWithTheSameManager()
    {
        Scenes.Start();
        var manager = GameManager.GM_Instance;
        Run("click MenuManager.PlayGameMenuButton", "click MenuManager.playGame");

        Assert.Equal("TalvanixGenLand", SceneManager.GetActiveScene().name);
        // Assert.Same proves the menu's manager survived the scene load rather than being replaced
        // by another instance.
        Assert.Same(manager, GameManager.GM_Instance);
        Assert.Contains(manager.chosenScenario, manager.GetComponent<ThoughtHolder>().L_Scenarios);
    }

    [Fact]
    public void LevelIsAStartChunkFourMiddleChunksAndAnEndChunkEdgeToEdge()
    {
        Level();
        // The order checks rely on Engine.Objects listing the chunks in the order they were
        // spawned.
        var chunks = Engine.Objects.Where(g => g.GetComponent<chunk>() != null).ToList();
        Assert.Equal(6, chunks.Count);
        Assert.Equal("StartChunk(Clone)", chunks[0].name);
        Assert.All(chunks.Skip(1).Take(4), c => Assert.StartsWith("MiddleChunk", c.name));
        Assert.Equal("EndChunk(Clone)", chunks[5].name);
        // edge sums the widths seen so far, so each chunk must start where the last one ended; for
        // example, widths 20 and 16 put the third chunk at x = 36.
        float edge = 0;
        foreach (var c in chunks)
        {
            Assert.Equal(new Vector3(edge, 0), c.transform.position);
            edge += c.GetComponent<chunk>().chunkWidth;
        }
    }

    [Fact]
    public void TenLettersShowDifferentThoughtsAndNegativesCarryTheirChoices()
    {
        Level();
        var letters = Letters();
        Assert.Equal(10, letters.Length);
        // Distinct texts prove no thought was drawn twice, and the two left in the lists after ten
        // were shown mean that drawn thoughts are removed, from twelve in all.
        Assert.Equal(10, letters.Select(t => t.thoughtText).Distinct().Count());
        Assert.All(letters, t => Assert.Equal(t.positive ? 0 : 3, t.choices.Count));
        var left = GameManager.GM_Instance.chosenScenario;
        Assert.Equal(2, left.L_PositiveHolder.Count + left.L_NegativeHolder.Count);
    }

    [Fact]
    public async Task AScenarioWithFewerThanTenThoughtsShowsThemAllAndTheLevelRuns()
    {
        Scenes.Start();
        foreach (var scenario in Find<ThoughtHolder>("GameManager").L_Scenarios)
        {
            // RemoveRange(2, 4) drops indices 2 to 5, leaving two thoughts in each six-item list,
            // so only four letters can appear.
            scenario.L_PositiveHolder.RemoveRange(2, 4);
            scenario.L_NegativeHolder.RemoveRange(2, 4);
        }
        // The level runs on a worker task bounded by a ten-second WaitAsync, so a level that never
        // finishes loading fails with TimeoutException instead of hanging the test run.
        await Task.Run(() => Run("click MenuManager.playGame", "wait 1")).WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal(4, Letters().Length);
    }

    [Fact]
    public void ScenarioScreenNamesTheScenarioAndStartScenarioLetsThePlayerMove()
    {
        Scenes.Start();
        Run("click MenuManager.playGame", "wait 1");
        Assert.Equal(GameManager.GM_Instance.chosenScenario.name, Find<Text>("ScenarioName").text);
        var you = Find<player>("Player");
        // Until StartScenario is clicked, the scenario screen is up and the player cannot move.
        Assert.False(you.player_CanMove);

        Run("click MenuManager.StartScenario");
        Assert.Null(GameObject.Find("ScenarioScreen"));
        Assert.True(you.player_CanMove);
    }

    [Fact]
    public void HorizontalAndJumpMoveThePlayerOnlyWhileMovementIsOn()
    {
        Scenes.Start();
        // Input is sent before StartScenario, so it must be ignored; setGender 1 must still reach
        // the animator as IsFemale.
        Run("click MenuManager.PlayGameMenuButton", "click MenuManager.setGender 1", "click MenuManager.playGame", "wait 1", "Horizontal=-1 Jump");
        var you = Find<player>("Player");
        var body = you.GetComponent<Rigidbody2D>();
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.True(you.GetComponent<Animator>().GetBool("IsFemale"));

        Run("click MenuManager.StartScenario", "Horizontal=-1");
        // Once movement is on, Horizontal=-1 gives a velocity of -100, mirrors the sprite and sets
        // IsWalking, while Jump gives 8 upward.
        Assert.Equal(-100, body.velocity.x);
        Assert.True(you.GetComponent<SpriteRenderer>().flipX);
        Assert.True(you.GetComponent<Animator>().GetBool("IsWalking"));
        Run("Horizontal=1 Jump");
        Assert.Equal(new Vector2(100, 8), body.velocity);
        Assert.False(you.GetComponent<SpriteRenderer>().flipX);

        you.transform.position = new Vector3(2, 5);
        Run("", "Jump");
        Assert.Equal(8, body.velocity.y);
    }

    [Fact]
    public void ThoughtsOpenAndAreKeptOrDiscarded()
    {
        var you = Level();
        var manager = GameManager.GM_Instance;
        var positive = Letters().First(t => t.positive);
        // Open touches the letter and presses Interact; the bubble must show that letter's text
        // and count it as the first letter.
        Open(positive);
        Assert.Equal(positive.thoughtText, Find<Text>("Text").text);
        Assert.Equal("1", Find<Text>("LettersSoFar").text);
        Assert.False(you.player_CanMove);
        // MouseRight keeps the thought: a positive adds 10, taking energy from 50 to 60, and
        // destroys the letter, which then reads as false through Object's bool conversion.
        Run("MouseRight");
        Assert.Equal((60f, 1), (you.currentEnergy, manager.positivesKept));
        Assert.True(Find<ParticleSystem>("+10Particle").isPlaying);
        Assert.False(positive);
        Assert.Null(GameObject.Find("ThoughtBubble(Clone)"));

        // Keeping a negative costs 15, taking energy from 60 to 45.
        Open(Letters().First(t => !t.positive), "MouseRight");
        Assert.Equal((45f, 1), (you.currentEnergy, manager.negativeKept));
        Assert.True(Find<ParticleSystem>("-15Particle").isPlaying);

        var negative = Letters().First(t => !t.positive);
        // MouseLeft on a negative opens three choice buttons whose child texts must match the
        // letter's choices; key 2 picks one, adding 10 (45 to 55) and giving movement back.
        Open(negative, "MouseLeft");
        var choices = GameObject.Find("Choices").transform;
        Assert.Equal(negative.choices, Enumerable.Range(0, 3).Select(i => choices.GetChild(i).GetChild(0).GetComponent<Text>().text));
        Run("2");
        Assert.Equal(55, you.currentEnergy);
        Assert.False(negative);
        Assert.True(you.player_CanMove);
    }

    [Fact]
    public void InteractOnAFrameWithoutAPhysicsStepStillOpensTheThought()
    {
        // A physics step every third frame, so one of three press frames has none.
        foreach (var lead in new[] { 0, 1, 2 })
        {
            Level();
            Time.fixedDeltaTime = 0.05f;
            Engine.Touch(GameObject.Find("Player"), Letters().First().gameObject);
            // The 3 + lead idle frames shift the Interact press by one frame on each pass, so
            // across the three passes it lands on every phase of the physics cycle; the three
            // frames after it leave room for a step.
            Run(Enumerable.Repeat("", 3 + lead).ToArray());
            Run("Interact", "", "", "");
            Assert.NotNull(GameObject.Find("ThoughtBubble(Clone)"));
        }
    }

    [Fact]
    public void EnergyBarFollowsTheEnergyAndTurnsSadBelowHalf()
    {
        Level();
        var bar = Find<RectTransform>("EnergyBar");
        // At the starting 50 energy the bar's y is 50 × 90 / 100 + 52 = 97.
        Assert.Equal(97, bar.anchoredPosition.y);
        Assert.Equal("happy bar", bar.GetComponent<Image>().sprite.name);

        Open(Letters().First(t => !t.positive), "MouseRight");
        Run("");
        // After keeping a negative, energy is 35, below half, so the bar sits at 35 × 90 / 100 +
        // 52 = 83.5 and shows the sad sprite.
        Assert.Equal(90 * 35 / 100f + 52, bar.anchoredPosition.y, 3);
        Assert.Equal("sad bar", bar.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void CompanionComfortsThePlayerAtZeroEnergyUntilInteract()
    {
        var you = Level();
        you.currentEnergy = 0;
        // One frame at zero energy must spawn the companion at entitySpawn with a message naming
        // the player, refill energy to 30 and stop movement.
        Run("");
        var friend = GameObject.Find("Companion(Clone)");
        Assert.Equal(you.entitySpawn.position, friend.transform.position);
        Assert.EndsWith("you can get through this, Sam!", Find<Text>("EntityThoughtBubbleText").text);
        Assert.Equal((30f, false), (you.currentEnergy, you.player_CanMove));

        Run("wait 60");
        // Mid-way, the companion's alpha is expected to be part-faded, between 0.3 and 0.7; later,
        // Interact hides it and restores movement.
        Assert.InRange(friend.GetComponent<SpriteRenderer>().color.a, 0.3f, 0.7f);
        Run("wait 70", "Interact");
        Assert.False(friend.activeSelf);
        Assert.True(you.player_CanMove);
    }

    [Fact]
    public void ALevelStartedWithoutAGameManagerStillHasItsCompanion()
    {
        Scenes.Start();
        // The GameManager is destroyed before the level is loaded directly, so the companion must
        // appear without any manager.
        UnityEngine.Object.Destroy(GameObject.Find("GameManager"));
        SceneManager.LoadScene("TalvanixGenLand");
        Run("", "");
        Find<player>("Player").currentEnergy = 0;
        Run("");
        Assert.NotNull(GameObject.Find("Companion(Clone)"));
    }

    [Fact]
    public void GoodAndBadCharactersShowTheirBubbleAndSound()
    {
        Level();
        var box = speechBubbleManager.Instance.textBox;
        var sound = speechBubbleManager.Instance.sound;
        // A good character shows the bubble at speechBubblePos with a happy sprite and the
        // uplifting sound, and leaving hides the bubble again.
        Run("touch GoodEntity");
        Assert.True(box.activeSelf);
        Assert.Equal(GameObject.Find("speechBubblePos").transform.position, box.transform.position);
        Assert.StartsWith("happy", box.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("uplifting", sound.lastOneShot.name);
        Run("leave GoodEntity");
        Assert.False(box.activeSelf);

        // A bad character first shows the happy sprite; only on a touch after waiting does the
        // bubble turn angry and play scaryBoi.
        Run("touch BadEntity", "leave BadEntity");
        Assert.StartsWith("happy", box.GetComponent<SpriteRenderer>().sprite.name);
        Run("wait 120", "touch BadEntity");
        Assert.StartsWith("angry", box.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("scaryBoi", sound.lastOneShot.name);
    }

    [Fact]
    public void MovingPlatformShuttlesAndCarriesThePlayer()
    {
        var you = Level();
        var platform = GameObject.Find("MovingPlatform").transform;
        Run("touch MovingPlatform");
        Assert.Same(platform, you.transform.parent);
        float player = you.transform.position.x, start = platform.position.x;
        float far = start;
        // Frames run until the platform's x stops rising or 200 frames pass; far keeps its
        // furthest x, expected between 15.5 and 16, and the platform must have turned back.
        for (int i = 0; i < 200 && platform.position.x >= far; i++)
        {
            far = platform.position.x;
            Run("");
        }
        Assert.InRange(far, 15.5f, 16f);
        Assert.True(platform.position.x < far);
        // While parented, the player must move by exactly the platform's own displacement.
        Assert.Equal(platform.position.x - start, you.transform.position.x - player, 3);
        Run("leave MovingPlatform");
        Assert.Null(you.transform.parent);
    }

    [Fact]
    public void RespawnMovesThePlayerToTheRespawnPoint()
    {
        var you = Level();
        // The player is placed away from the respawn point first so that the move can be seen.
        you.transform.position = new Vector3(18, -4);
        Run("touch Respawn");
        Assert.Equal(GameObject.Find("respawnPoint").transform.position, you.transform.position);
    }

    [Fact]
    public void BedEndsTheLevelOnlyAfterTenLetters()
    {
        var you = Level();
        // Touching the bed before all ten letters are handled leaves the end screen hidden.
        Run("touch bed", "leave bed");
        Assert.False(you.EndScreen.activeSelf);

        var letters = Letters();
        // All ten letters are kept, so the end counts equal the positive and negative letters and
        // the reflection starts with the kept-negatives line.
        foreach (var letter in letters) Open(letter, "MouseRight");
        Run("touch bed");
        Assert.True(you.EndScreen.activeSelf);
        Assert.Equal(letters.Count(t => t.positive).ToString(), Find<Text>("PositiveThoughtNum").text);
        Assert.Equal(letters.Count(t => !t.positive).ToString(), Find<Text>("NegativeThoughtNum").text);
        Assert.StartsWith("You kept some negative thoughts.", Find<Text>("ThoughtReflection").text);
        // Reaching the end resets the manager's letter counts and the player's name.
        Assert.Equal((0, 0, ""), (GameManager.GM_Instance.lettersPickedUp, GameManager.GM_Instance.nLetters, GameManager.GM_Instance.PlayerName));
    }

    [Fact]
    public void PauseShowsTheCanvasAndStopsTime()
    {
        Level();
        var canvas = Find<Canvas>("PauseCanvas");
        // Pause toggles: one press shows the canvas and sets timeScale to 0, the next undoes it,
        // and the pause and unPause buttons do the same.
        Run("Pause");
        Assert.Equal((true, 0f), (canvas.enabled, Time.timeScale));
        Run("", "Pause");
        Assert.Equal((false, 1f), (canvas.enabled, Time.timeScale));
        Run("click Pausing.pause");
        Assert.Equal((true, 0f), (canvas.enabled, Time.timeScale));
        Run("click Pausing.unPause");
        Assert.Equal((false, 1f), (canvas.enabled, Time.timeScale));
    }

    [Fact]
    public void BackToTheMenuResetsTheRunAndTheMenuManagerTakesOver()
    {
        Level();
        var old = GameManager.GM_Instance;
        Run("click MenuManager.PauseMenuButton");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // Assert.True(old == null) uses Object's overloaded ==, under which a destroyed object
        // equals null; Assert.Null would only test the reference.
        Assert.True(old == null);
        Assert.Same(Find<GameManager>("GameManager"), GameManager.GM_Instance);

        // A new run started from this menu must still show the good character's bubble.
        Run("click MenuManager.playGame", "wait 1", "touch GoodEntity");
        Assert.True(speechBubbleManager.Instance.textBox.activeInHierarchy);
    }

    [Fact]
    public void QuitRemovesTheManagerAndEndsTheProgram()
    {
        Scenes.Start();
        Run("click MenuManager.quitGame");
        Assert.True(Engine.QuitRequested);
        Assert.Null(GameObject.Find("GameManager"));
    }

    [Fact]
    public void MusicFadesInTheSceneClipAndFadesToTheNextOne()
    {
        Scenes.Start();
        var music = Find<musicManager>("MusicManager");
        // After a short wait the menu clip is playing at a partial volume, between 0.1 and 0.4.
        Run("wait 5");
        Assert.Equal(("menu theme", true), (music.source.clip.name, music.source.isPlaying));
        Assert.InRange(music.source.volume, 0.1f, 0.4f);

        // Each scene change must switch the clip and, after a long wait, bring it at least to
        // maxVolume.
        foreach (var (line, clip) in new[] { ("click MenuManager.playGame", "level theme"), ("click MenuManager.PauseMenuButton", "menu theme") })
        {
            Run(line, "wait 120");
            Assert.Equal((clip, true), (music.source.clip.name, music.source.isPlaying));
            Assert.True(music.source.volume >= music.maxVolume);
        }
        // Clearing canPlay must stop the music within one frame.
        music.canPlay = false;
        Run("");
        Assert.False(music.source.isPlaying);
    }

    [Fact]
    public void CreditsRiseUntilMaxHeightThenStartAgain()
    {
        Scenes.Start();
        Run("click MenuManager.CreditsMenuButton");
        var credits = Find<RectTransform>("Credits");
        Run("wait 30");
        // After the wait the credits are expected at y = -7, to three decimals.
        Assert.Equal(-7, credits.position.y, 3);
        // Placing them at y = 8, past their maximum height, must send them back to -8 in one
        // frame.
        credits.position = new Vector3(0, 8);
        Run("");
        Assert.Equal(-8, credits.position.y);
    }

    [Fact]
    public void RectIsFullyPartlyOrNotVisibleFromTheCamera()
    {
        Scenes.Start();
        Run("click MenuManager.CreditsMenuButton");
        var camera = Find<Camera>("Main Camera");
        var credits = Find<RectTransform>("Credits");
        // The credits start out of view, are fully in view at the origin and only partly in view
        // when raised to y = 4.
        Assert.False(credits.IsVisibleFrom(camera));
        credits.position = Vector3.zero;
        Assert.True(credits.IsFullyVisibleFrom(camera));
        credits.position = new Vector3(0, 4);
        Assert.False(credits.IsFullyVisibleFrom(camera));
        Assert.True(credits.IsVisibleFrom(camera));
    }
}
