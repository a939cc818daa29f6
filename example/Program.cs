// Does the Unity player's part: builds scene 0 as the scene would, turns typed commands
// into mouse clicks and key presses, runs frames, and prints what the screen would show.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Runs one frame after building, so Screen has a scene to describe before the first command.
Game.Load();
// Stops at end of input, where ReadLine gives null, or once Application.isPlaying turns false.
while (Application.isPlaying && Console.ReadLine() is string line)
{
    Game.Do(line);
    Console.WriteLine(Game.Screen());
}

public static class Game
{
    /// <summary>
    /// Build reassigns these on every load of scene 0, so after a reload they name the new objects.
    /// </summary>
    public static GameObject player, enemy, cam, menu;
    public static GameObject[] markers;
    public static Text round;
    const int FramesPerSecond = 60;

    public static void Load()
    {
        SceneManager.scenes[0] = Build;
        SceneManager.LoadScene(0);
        Frame.Step(1f / FramesPerSecond); // the first frame shows before any input is read
    }

    public static GameObject Make(float x, float y, string tag = "Untagged")
    {
        var o = new GameObject { tag = tag };
        o.transform.position = new Vector3(x, y);
        return o;
    }

    public static GameObject Circle(GameObject o, float radius, bool trigger)
    {
        var c = o.AddComponent<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
        return o;
    }

    static void Build()
    {
        cam = Make(0, 0);
        cam.transform.position = new Vector3(0, 0, -10);
        var camera = cam.AddComponent<Camera>();
        // With the stub camera's 600-pixel height, size 6 spans 12 units, which is 50 pixels per
        // unit, the scale the tests' Click uses.
        camera.orthographicSize = 6;
        var follow = cam.AddComponent<CameraFollow>();
        follow.offset = new Vector3(0, 0, -10);

        var manager = Make(0, 0).AddComponent<GameManager>();
        manager.gameObject.AddComponent<SceneManagerScript>();
        round = Make(0, 0).AddComponent<Text>();
        menu = Make(0, 0);

        player = Circle(Make(0, 0, "Player"), 0.5f, false);
        player.AddComponent<Animator>();
        player.AddComponent<PlayerMovement>();
        player.AddComponent<GameOver>();
        follow.target = player.transform;
        (manager.player, manager.cam, manager.roundText, manager.menu) = (player, camera, round, menu);

        markers = new GameObject[4];
        float[] xs = { 5, 0, -5, 0 }, ys = { 0, 5, 0, -5 };
        for (int i = 0; i < markers.Length; i++)
            Circle(Make(xs[i], ys[i], "Target"), 0.5f, true).AddComponent<SetTarget>().isActive = markers[i] = Make(xs[i], ys[i]);
        Circle(Make(2.5f, 0), 0.5f, true).AddComponent<CheckpointOKScript>();
        Circle(Make(5, 0), 0.5f, true).AddComponent<FinishScript>();
        Circle(Make(-2.5f, 0), 0.5f, true).AddComponent<CheckpointScript>();
        Circle(Make(0, -5), 1.5f, true).AddComponent<LightScript>();

        // The inner call adds the radius-3 trigger first, so GetComponent<CircleCollider2D> on the
        // enemy returns it, not the 0.5 body.
        enemy = Circle(Circle(Make(-3, -5, "Enemy"), 3, true), 0.5f, false);
        enemy.AddComponent<Animator>();
        enemy.AddComponent<EnemyMovement>();
    }

    // One typed command: click X Y, key NAME, button NAME (while the menu shows), wait S.
    public static void Do(string line)
    {
        // A blank line leaves w empty, so w[0] throws.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        switch (w[0])
        {
            case "click":
                // Frame.Step clears mouseDown at the frame's end, so a click lasts one frame.
                Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]));
                Input.mouseDown = true;
                break;
            case "key": Input.keyDown = w[1]; break;
            case "button":
                // Calls the public GameManager method of that name on the current instance; with
                // the menu hidden only a frame runs.
                if (menu.activeSelf) typeof(GameManager).GetMethod(w[1]).Invoke(GameManager.Instance, null);
                break;
            // Rounded to whole frames: wait 0.05 gives 3 frames, and wait 0.01 gives round(0.6) =
            // 1.
            case "wait": frames = (int)Math.Round(float.Parse(w[1]) * FramesPerSecond); break;
        }
        // Each frame is 1/60 s before Frame.Step scales it by Time.timeScale, so at timeScale 0
        // frames run but Time.time stands still.
        for (int i = 0; i < frames; i++) Frame.Step(1f / FramesPerSecond);
    }

    static string Position(GameObject o) => $"({o.transform.position.x:0.00}, {o.transform.position.y:0.00}, {o.transform.position.z:0.00})";

    public static string Screen()
    {
        var p = player.GetComponent<PlayerMovement>();
        var shown = "";
        // Letters follow marker indices, so if only markers 0 and 2 are active this gives "AC".
        for (int i = 0; i < markers.Length; i++) if (markers[i].activeSelf) shown += "ABCD"[i];
        return $"t={Time.time:0.00} player={Position(player)} speed={p.speed} face=({p.moveX}, {p.moveY}) " +
            $"markers={shown} enemy={Position(enemy)} camera={Position(cam)} " +
            $"{round.text} visible={GameManager.Instance.playerVisible} menu={menu.activeSelf} gameOver={GameManager.Instance.gameOver}";
    }
}
