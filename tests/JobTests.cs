/*
 * Each test gets a fresh instance, so the constructor runs before every test. It sends console
 * output to a StringWriter, so printed sound names and messages can be asserted. It also registers
 * the example's scenes, resets the static time scale and level number that an earlier test may
 * have changed, and loads Level_1. Tests then drive Engine.Frame a set number of times with chosen
 * keys and check positions, velocities, active scenes and output. The player and body fields
 * belong to Level_1's objects, which are destroyed when another scene loads.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// Each test plays the example's level, built by Program.BuildLevel, one frame at a time.
public class JobTests
{
    readonly StringWriter output = new StringWriter();
    readonly PlayerMovement player;
    readonly Rigidbody2D body;

    public JobTests()
    {
        // Console.SetOut replaces the process-wide writer, so every Console.WriteLine in the
        // engine and scripts lands in this test's buffer.
        System.Console.SetOut(output);
        Program.Host();
        Time.timeScale = 1;
        LevelManager.level = 1;
        SceneManager.LoadScene("Level_1");
        player = Object.FindObjectOfType<PlayerMovement>();
        body = player.GetComponent<Rigidbody2D>();
    }

    Vector3 Camera => player.camera.transform.position;

    Vector3 Position => player.transform.position;

    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// The same keys are held in every one of these frames. The engine sets the previous keys to
    /// the last frame's keys, so a key held for several frames is newly pressed only in the first
    /// of them.
    /// </summary>
    static void Run(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(keys);
        }
    }

    /// <summary>
    /// Looks the player up by name rather than through the player field, so it still works after a
    /// scene reload has destroyed the old player. Find skips inactive objects and returns the first
    /// match.
    /// </summary>
    static void MoveTo(string name) => GameObject.Find("Player").transform.position = GameObject.Find(name).transform.position;

    void Put(float x, float y) => player.transform.position = new Vector3(x, y, 0);

    void AssertRespawned() => Assert.Equal(player.respawnPoint.position, Position);

    [Fact]
    public void SoundsGetASourceEachAndPlayByName()
    {
        AudioManager audio = Object.FindObjectOfType<AudioManager>();
        // Index 1 is "Jump" in the name order set by Program.BuildLevel.
        Sound jump = audio.sounds[1];
        jump.playInAwake = true;
        jump.volume = 0.5f;
        jump.loop = true;
        // One frame lets Awake run, after the sound's settings were changed.
        Run(1);
        // Seven distinct sources for seven sounds means no two sounds share a source.
        Assert.Equal(7, audio.sounds.Select(s => s.source).Distinct().Count());
        Assert.Equal((jump.clip, 0.5f, 1f, true, true), (jump.source.clip, jump.source.volume, jump.source.pitch, jump.source.loop, jump.source.isPlaying));
        audio.Play("Lever");
        // An unknown name must not throw; the assertion below expects a message with "Sound: Nope"
        // instead.
        audio.Play("Nope");
        Assert.Equal(new[] { "Theme", "Jump", "Lever" }, audio.sounds.Where(s => s.source.isPlaying).Select(s => s.name));
        Assert.Contains("Sound: Nope", output.ToString());
    }

    [Fact]
    public void HorizontalKeysRunWithFootstepsOnTheGroundOnly()
    {
        Animator animator = player.GetComponent<Animator>();
        // Lowered from the level's 10, so that 40 frames are enough to hear both footstep clips.
        player.walkingAudioDelay = 1;
        // A frame with no keys lets Awake and Start run before any key is held.
        Run(1);
        Run(40, KeyCode.RightArrow);
        Assert.True(Position.x > 4);
        Assert.True(animator.GetBool("Running"));
        Assert.Contains("footstep-1", output.ToString());
        Assert.Contains("footstep-2", output.ToString());
        Run(1);
        Assert.False(animator.GetBool("Running"));
        Put(0, 50);
        // The buffer is cleared so only the airborne frames are checked for footsteps.
        output.GetStringBuilder().Clear();
        Run(10, KeyCode.LeftArrow);
        Assert.True(Position.x < 0);
        Assert.DoesNotContain("footstep", output.ToString());
    }

    [Fact]
    public void SpaceJumpsOnTheGroundButNotJumpDelayStepsAfterLeavingIt()
    {
        Run(1);
        Put(0, 50);
        // Four frames of falling, then Space in the fifth: with jumpDelay 5 this must give no
        // jump.
        Run(4);
        Run(1, KeyCode.Space);
        Assert.DoesNotContain("sound: Jump", output.ToString());
        Put(0, 0.5f);
        Run(1);
        Run(1, KeyCode.Space);
        // Frame runs FixedUpdate and physics before Update, so one more frame follows the Space
        // frame before the velocity is checked.
        Run(1);
        Assert.True(body.velocity.y > 5);
        Assert.Contains("sound: Jump", output.ToString());
    }

    [Fact]
    public void UpArrowClimbsStairsWithoutGravityUntilLeavingThem()
    {
        Run(1);
        MoveTo("Stairs");
        // This frame registers the stairs trigger, which is entered during the physics step.
        Run(1);
        Run(10, KeyCode.UpArrow);
        Assert.True(Position.y > 3.5f);
        Assert.Equal(0, body.gravityScale);
        // x 10 lies outside the stairs box (22.5 to 25.5), so the next physics step reports the
        // trigger exit.
        Put(10, 0.5f);
        Run(1);
        Assert.Equal(1, body.gravityScale);
    }

    [Fact]
    public void FallingAndRRespawnAtTheRespawnPointOrElseAtZeroThreeZero()
    {
        Run(1);
        // A point far below the ground.
        Put(5, -11);
        Run(1);
        AssertRespawned();
        Assert.Equal(new Vector2(), body.velocity);
        Put(5, 0.5f);
        Run(1, KeyCode.R);
        AssertRespawned();
        player.respawnPoint = null;
        // A frame without R, so that R counts as newly pressed again in the next frame.
        Run(1);
        Run(1, KeyCode.R);
        Assert.Equal(new Vector3(0, 3, 0), Position);
    }

    [Fact]
    public void LavaRespawnsAndShakesTheCamera()
    {
        // No warm-up frame is needed here: Awake and Start run in the same frame, before the
        // physics step that reports the lava trigger.
        MoveTo("Lava");
        Run(1);
        AssertRespawned();
        Assert.NotEqual(0, Camera.y);
        // A shake moves the camera, but by at most 0.1.
        Assert.InRange(Camera.y, -0.1f, 0.1f);
    }

    [Fact]
    public void PowerUpsRaiseSpeedOrJumpForceAndAreCollectedOnce()
    {
        Run(1);
        MoveTo("SpeedPowerUp");
        Run(1);
        // The speed power-up raises speed and stairsSpeed from 250 to 325 and leaves jumpForce at
        // 300; the jump one then raises jumpForce to 400.
        Assert.Equal((325f, 325f, 300f), (player.speed, player.stairsSpeed, player.jumpForce));
        Assert.Null(GameObject.Find("SpeedPowerUp"));
        Assert.Contains("sound: PowerUp", output.ToString());
        MoveTo("JumpPowerUp");
        Run(2);
        Assert.Equal((325f, 325f, 400f), (player.speed, player.stairsSpeed, player.jumpForce));
    }

    [Fact]
    public void TheDoorLoadsTheNextLevelAndAfterTheLastOneEndScene()
    {
        Run(1);
        MoveTo("Door");
        Run(1);
        Assert.Contains("sound: PassLevel", output.ToString());
        Assert.True(Object.FindObjectOfType<ParticleSystem>().isPlaying);
        // The player must not be steered while the level is being passed.
        Run(1, KeyCode.LeftArrow);
        Assert.Equal(0, body.velocity.x);
        // Counting frames from the door frame, after 74 the scene is still Level_1 and after 76 it
        // is Level_2.
        Run(72);
        Assert.Equal("Level_1", Scene);
        Run(2);
        Assert.Equal("Level_2", Scene);
        Run(1);
        Assert.Equal("Level 2", Object.FindObjectOfType<TextMeshProUGUI>().text);
        MoveTo("Door");
        // With numberOfLevels 2, passing Level_2 leads to EndScene.
        Run(76);
        Assert.Equal("EndScene", Scene);
    }

    [Fact]
    public void EscapeShowsThePauseMenuWhoseButtonsResumeRestartAndGoToTheMenu()
    {
        Pause pause = Object.FindObjectOfType<Pause>();
        Run(1);
        Run(1, KeyCode.Escape);
        // Escape sets the time scale to 0, so Frame skips FixedUpdate and physics and the player
        // stays at x 0.
        Run(10, KeyCode.RightArrow);
        Assert.True(pause.pauseMenu.activeSelf);
        Assert.False(pause.hideUiInPause[0].activeSelf);
        Assert.Equal(0, Position.x);
        pause.Resume();
        Run(1, KeyCode.RightArrow);
        Assert.False(pause.pauseMenu.activeSelf);
        Assert.True(Position.x > 0);
        Put(5, 0.5f);
        pause.Restart();
        AssertRespawned();
        Run(1, KeyCode.Escape);
        pause.Menu();
        Assert.Equal((1f, "Menu"), (Time.timeScale, Scene));
    }

    [Fact]
    public void TheLeverPromptsNearbyAndEOpensTheBridgeOnce()
    {
        ButtonPress lever = Object.FindObjectOfType<ButtonPress>();
        Run(1);
        MoveTo("Lever");
        Run(1);
        Assert.True(lever.text.activeSelf);
        // x 0 is 12 away from the lever, beyond its maxDistance of 1.5.
        Put(0, 0.5f);
        Run(1);
        Assert.False(lever.text.activeSelf);
        Assert.False(lever.bridge.enabled);
        MoveTo("Lever");
        Run(1, KeyCode.E);
        Assert.True(lever.bridge.enabled);
        // The lever shares the same respawn Transform with the player, so moving it moves the
        // player's respawn point too.
        Assert.Equal(lever.transform.position + new Vector3(0, 3, 0), player.respawnPoint.position);
        Assert.Same(lever.activeSprite, lever.GetComponent<SpriteRenderer>().sprite);
        Assert.NotEqual(0, Camera.y);
        Run(1);
        // Only a second E after a key-free frame is a fresh press. Splitting on the sound text
        // gives 2 parts only when the lever sound was played exactly once.
        Run(1, KeyCode.E);
        Assert.False(lever.text.activeSelf);
        Assert.Equal(2, output.ToString().Split("sound: Lever").Length);
    }

    [Fact]
    public void TheCameraFollowsThePlayerAndAShakeReturnsItToItsPlace()
    {
        Run(1);
        for (int i = 0; i < 10; i++)
        {
            CameraShake.instance.ShakeMe();
            Assert.NotEqual(new Vector3(0, 0, -10), Camera);
            Assert.InRange(Camera.x, -0.1f, 0.1f);
            Assert.InRange(Camera.y, -0.1f, 0.1f);
            Run(10);
            Assert.Equal(new Vector3(0, 0, -10), Camera);
        }
        Put(10, 5);
        Run(1);
        // In one frame the camera moves from 0 to about 0.2 on each axis toward the player at (10,
        // 5).
        Assert.InRange(Camera.x, 0.19f, 0.21f);
        Assert.InRange(Camera.y, 0.19f, 0.21f);
    }

    [Fact]
    public void CloudsSpawnInsideTheRectangleAndDriftAtTheirOwnSpeed()
    {
        CloudSpawner spawner = Object.FindObjectOfType<CloudSpawner>();
        Run(1);
        List<GameObject> clouds = new List<GameObject>();
        // Each clone found is renamed "Cloud", so the next Find returns a different clone. The
        // inactive prefab, also named "Cloud", is skipped by Find.
        for (GameObject cloud; (cloud = GameObject.Find("Cloud(Clone)")) != null; cloud.name = "Cloud")
        {
            clouds.Add(cloud);
            Assert.InRange(cloud.transform.position.x, spawner.minSpawnPoint.x, spawner.maxSpawnPoint.x);
            Assert.InRange(cloud.transform.position.y, spawner.minSpawnPoint.y, spawner.maxSpawnPoint.y);
        }
        Assert.Equal(3, clouds.Count);
        float[] start = clouds.Select(cloud => cloud.transform.position.x).ToArray();
        Run(10);
        for (int i = 0; i < clouds.Count; i++)
        {
            // Ten frames move an object by 0.2 at speed 1 (see the next test), so the distance
            // divided by 0.2 is the cloud's speed, which must be between minSpeed 0.2 and maxSpeed
            // 0.6.
            Assert.InRange((clouds[i].transform.position.x - start[i]) / 0.2f, 0.199f, 0.601f);
        }
    }

    [Fact]
    public void MoveGameObjectMovesBySpeedTimesDeltaTimeEachStep()
    {
        Run(10);
        // Speed 1 over 10 frames gives 0.2, so each frame moves by 0.02 times the speed. The check
        // uses 4 decimal places.
        Assert.Equal(0.2f, GameObject.Find("MovingObject").transform.position.x, 4);
    }

    [Fact]
    public void MenuPlayStartsAtLevelOneQuitQuitsAndLoadSceneLoadsByName()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        // Starting from level 2 shows that Play resets the level to 1.
        LevelManager.level = 2;
        SceneManager.LoadScene("Menu");
        Menu menu = Object.FindObjectOfType<Menu>();
        menu.Play();
        Assert.Equal((1, "Level_1"), (LevelManager.level, Scene));
        menu.Quit();
        Assert.True(quit);
        new GameObject("Loader").AddComponent<LoadScene>().loadScene("EndScene");
        Assert.Equal("EndScene", Scene);
    }
}
