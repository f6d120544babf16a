// Plays Project Bio-punk in the terminal, doing the Unity player's part on the stand-in engine:
// builds each scene when SceneManager loads it, runs one frame a line of input with that line's keys.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Scene names that Step accepts as button input in the menu and GameOver scenes; any other
    /// line except "quit" is ignored there.
    /// </summary>
    static readonly string[] Scenes = { "menu", "Tutorial", "SampleScene", "GameOver" };

    public static void Main()
    {
        // The builder must be set before Start, because loading the first scene calls Player.build
        // at once.
        Player.build = Build;
        Player.Start("menu");
        string line;
        // The loop ends when Application.Quit clears isPlaying or when Console.ReadLine returns
        // null at end of input.
        while (Application.isPlaying && (line = Console.ReadLine()) != null) {
            Step(line);
        }
    }

    /// One line of input: a button in the menu and GameOver scenes, a frame's keys in a game scene.
    public static void Step(string line)
    {
        // A scene without a MapSpriteEditor is a menu or GameOver scene, so the line is read as a
        // button and no frame runs.
        if (Object.FindObjectOfType<MapSpriteEditor>() == null) {
            var levelManager = Object.FindObjectOfType<LevelManager>();
            if (line == "quit") levelManager.Quit();
            else if (Scenes.Contains(line)) levelManager.LoadScene(line);
            return;
        }
        Player.Frame(line);
        // The map is looked up again after the frame because the frame may have loaded another
        // scene; if it is gone, nothing is printed.
        var map = Object.FindObjectOfType<MapSpriteEditor>();
        if (map == null) return;
        // Lists every active sprite as its name and x with at most two decimals, for example "A
        // paired 1.5", then the first active human object.
        var bubbles = Object.FindObjectsOfType(typeof(SpriteRenderer)).Select(r => $"{((SpriteRenderer)r).sprite.name} {r.transform.position.x:0.##}");
        Console.WriteLine(string.Join(", ", bubbles) + " | " + map.HumanObjects.First(h => h.activeSelf).name);
    }

    /// Fills a scene as its scene file would, setting the serialized fields.
    public static void Build(string name)
    {
        // Every scene gets a level manager and a music object; menu and GameOver scenes get
        // nothing more.
        var levelManager = Player.Add(new GameObject("level manager")).AddComponent<LevelManager>();
        Player.Add(new GameObject("music")).AddComponent<AudioManager>();
        if (name == "menu" || name == "GameOver") {
            Console.WriteLine(name + ": type Tutorial, SampleScene or quit");
            return;
        }
        Player.Add(new GameObject("game manager")).AddComponent<MyGameManager>().levelManager = levelManager;
        // Four human objects named "human level 1" to "human level 4", in level order.
        Player.Add(new GameObject("map")).AddComponent<MapSpriteEditor>().HumanObjects =
            Enumerable.Range(1, 4).Select(level => Player.Add(new GameObject("human level " + level))).ToArray();
        // The upper strand runs at y = 1 with no audio; the lower strand runs at y = -1 and gets
        // one clip per verdict sprite.
        Strand<Bubble>(1f, new[] { "A", "A paired", "T", "T paired", "G", "G paired", "C", "C paired" }, null);
        Strand<BubbleLower>(-1f,
            new[] { "hidden", "A wrong", "A right", "T wrong", "T right", "C wrong", "C right", "G wrong", "G right", "failed" },
            new[] { "T right", "T wrong", "A right", "A wrong", "G right", "G wrong", "C right", "C wrong" });
    }

    static void Strand<T>(float y, string[] sprites, string[] clips) where T : MonoBehaviour, new()
    {
        // The prefab is never passed to Player.Add, so it is never found, woken or updated; only
        // its clones enter the scene.
        var prefab = new GameObject("bubble");
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<Rigidbody2D>();
        var bubble = prefab.AddComponent<T>();
        Serialize(bubble, "sprites", sprites.Select(sprite => new Sprite { name = sprite }).ToArray());
        Serialize(bubble, "inputStartCoordinate", -1.5f);
        Serialize(bubble, "inputStopCoordinate", 1.5f);
        if (clips != null) {
            prefab.AddComponent<AudioSource>();
            Serialize(bubble, "audioClips", clips.Select(clip => new AudioClip { name = clip }).ToArray());
        }
        var spawner = Player.Add(new GameObject("spawner")).AddComponent<Spawner>();
        // The assignment expressions set xpos and ypos and place the spawner at (-8, y) in one
        // step.
        spawner.transform.position = new Vector3(spawner.xpos = -8f, spawner.ypos = y);
        spawner.bubbleSpeed = 2f;
        Serialize(spawner, "bubblePrefab", prefab);
    }

    /// <summary>
    /// Uses reflection to reach private serialized fields; a field name that does not exist makes
    /// GetField return null and throws.
    /// </summary>
    static void Serialize(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
