// The host's part: loads the scenes, fills each level and runs a frame for each line of keys typed.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Host();
        SceneManager.LoadScene("Menu");
        UnityEngine.Object.FindObjectOfType<Menu>().Play();
        string line;
        // Frames are counted from 1. The loop ends when input ends, that is when ReadLine returns
        // null.
        for (int frame = 1; (line = Console.ReadLine()) != null; frame++)
        {
            List<KeyCode> keys = new List<KeyCode>();
            // RemoveEmptyEntries drops the empty words left by repeated spaces, so a blank line
            // gives no keys.
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // Names are checked first, ignoring case, because Enum.Parse throws on an unknown
                // name and also accepts plain numbers. An unknown word is reported and skipped,
                // and the frame still runs.
                if (Enum.GetNames<KeyCode>().Contains(word, StringComparer.OrdinalIgnoreCase))
                {
                    keys.Add(Enum.Parse<KeyCode>(word, true));
                }
                else
                {
                    Console.WriteLine("not a key: " + word);
                }
            }
            // A frame runs for every line, so an empty line runs a frame with no keys held.
            Engine.Frame(keys.ToArray());
            string scene = SceneManager.GetActiveScene().name;
            PlayerMovement player = UnityEngine.Object.FindObjectOfType<PlayerMovement>();
            // The player test uses Object's bool conversion, which is false for null or a
            // destroyed object. A scene without a player prints only the frame and scene name.
            Console.WriteLine(frame + " " + scene + (player ? " player " + player.transform.position + " camera "
                + player.camera.transform.position + (PlayerMovement.pause ? " paused" : "") : ""));
            // The run stops after printing the first frame in EndScene.
            if (scene == "EndScene")
            {
                Console.WriteLine("EndScene: every level is passed");
                return;
            }
        }
    }

    // The build list, and what each scene holds when it becomes active.
    public static void Host()
    {
        // Array order gives the build indices 0 to 3. Loading by name looks the name up in this
        // array.
        Engine.scenes = new[] { "Menu", "Level_1", "Level_2", "EndScene" };
        // The callback runs on every scene load, after the old scene's objects are destroyed. Both
        // levels get the same layout, and EndScene gets no objects.
        Engine.loaded = scene =>
        {
            if (scene.name == "Menu")
            {
                new GameObject("Menu").AddComponent<Menu>();
            }
            else if (scene.name.StartsWith("Level_"))
            {
                BuildLevel();
            }
        };
    }

    // Ground, power-ups, a lever before a gap, stairs, lava and the door, left to right.
    public static void BuildLevel()
    {
        GameObject camera = new GameObject("Main Camera");
        // z -10 is the resting position the tests expect the camera to return to after a shake.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<CameraShake>();
        string[] names = { "Theme", "Jump", "Lever", "PassLevel", "PowerUp", "footstep-1", "footstep-2" };
        // Each sound gets its own clip named after it, and only "Theme" loops.
        new GameObject("AudioManager").AddComponent<AudioManager>().sounds = names.Select(name =>
            new Sound { name = name, clip = new AudioClip { name = name }, volume = 1, pitch = 1, loop = name == "Theme" }).ToArray();
        // Two levels, matching Level_1 and Level_2 in the build list.
        new GameObject("LevelManager").AddComponent<LevelManager>().numberOfLevels = 2;
        LevelLoader loader = new GameObject("LevelLoader").AddComponent<LevelLoader>();
        loader.transition = loader.gameObject.AddComponent<Animator>();
        loader.transitionTime = 1;
        GameObject levelText = new GameObject("LevelText");
        levelText.AddComponent<Animator>();
        Pause pause = new GameObject("Pause").AddComponent<Pause>();
        pause.pauseMenu = new GameObject("PauseMenu");
        // The pause menu starts hidden. The level text is listed among the objects hidden during a
        // pause.
        pause.pauseMenu.SetActive(false);
        pause.hideUiInPause = new[] { levelText };

        // With the default 1 by 1 box, a player at y 0.5 has its bottom at 0, the top of the
        // ground box (centre -0.5, height 1).
        GameObject player = Place("Player", 0, 0.5f);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<Animator>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.speed = 250;
        movement.stairsSpeed = 250;
        movement.jumpForce = 300;
        movement.jumpDelay = 5;
        movement.walkingAudioDelay = 10;
        movement.numberOfWalkingClips = 2;
        movement.camera = camera;
        movement.respawnPoint = Place("RespawnPoint", 0, 3).transform;
        movement.levelText = levelText.AddComponent<TextMeshProUGUI>();
        movement.levelLoader = loader;
        movement.groundCheck = player.transform;
        // The ground check is centred on the player. Standing, that centre is 0.5 above the
        // ground's top, which is within the 0.55 radius.
        movement.groundRadius = 0.55f;
        int ground = LayerMask.NameToLayer("Ground");
        // A mask with only the Ground layer's bit set.
        movement.groundMask = 1 << ground;

        // The ground spans x -5 to 15, the bridge 15 to 19 and the second ground 19 to 60, so the
        // bridge exactly fills the gap.
        Box("Ground", 5, -0.5f, 20, 1, ground, false);
        Box("SpeedPowerUp", 3, 0.5f, 1, 1, LayerMask.NameToLayer("PowerUp"), true).AddComponent<PowerUp>().speed = true;
        Box("JumpPowerUp", 6, 0.5f, 1, 1, LayerMask.NameToLayer("PowerUp"), true).AddComponent<PowerUp>().jump = true;
        ButtonPress lever = Place("Lever", 12, 0.5f).AddComponent<ButtonPress>();
        lever.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "LeverOff" };
        lever.activeSprite = new Sprite { name = "LeverOn" };
        lever.player = player.transform;
        lever.bridge = Box("Bridge", 17, -0.5f, 4, 1, ground, false).GetComponent<BoxCollider2D>();
        // The lever gets the same Transform object, not a copy of its position.
        lever.respawnPoint = movement.respawnPoint;
        lever.text = Place("LeverText", 12, 2);
        lever.text.SetActive(false);
        lever.maxDistance = 1.5f;
        Box("Ground", 39.5f, -0.5f, 41, 1, ground, false);
        // The stairs box spans x 22.5 to 25.5 and y 0 to 6; the lava spans x 30 to 32; the door
        // stands on the ground at x 40.
        Box("Stairs", 24, 3, 3, 6, LayerMask.NameToLayer("Stairs"), true);
        Box("Lava", 31, 0, 2, 1, LayerMask.NameToLayer("Lava"), true);
        Box("Door", 40, 1, 1, 2, LayerMask.NameToLayer("Door"), true);
        Place("PassLevelParticleEffect", 40, 2).AddComponent<ParticleSystem>();

        CloudSpawner spawner = new GameObject("CloudSpawner").AddComponent<CloudSpawner>();
        spawner.numberOfClounds = 3;
        spawner.cloudPrefab = new GameObject("Cloud");
        // The prefab is kept inactive, so the engine does not run its Clouds script or count it as
        // a cloud; copies made from it are active.
        spawner.cloudPrefab.SetActive(false);
        Clouds clouds = spawner.cloudPrefab.AddComponent<Clouds>();
        clouds.minSpeed = 0.2f;
        clouds.maxSpeed = 0.6f;
        // Clouds appear with x between -5 and 60 and y between 5 and 9.
        spawner.minSpawnPoint = new Vector2(-5, 5);
        spawner.maxSpawnPoint = new Vector2(60, 9);
        Place("MovingObject", 0, 7).AddComponent<MoveGameObject>().speed = new Vector3(1, 0, 0);
    }

    static GameObject Place(string name, float x, float y)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    /// <summary>
    /// Creates a box collider of the given size, centred at (x, y), on the given layer, either
    /// solid or a trigger. The object is returned so callers can add components to it.
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height, int layer, bool trigger)
    {
        GameObject gameObject = Place(name, x, y);
        gameObject.layer = layer;
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return gameObject;
    }
}
