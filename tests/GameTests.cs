/*
 * Runs xunit facts that drive the game as the example does. Each fact gets a new instance whose
 * constructor rebuilds scene 0; the fact then sends commands through Game.Do and reads results
 * from Game's static fields and GameManager.Instance. Click turns world coordinates into pixels
 * for the current camera position, and WalkTo repeats click-and-wait until the player stands on a
 * spot. Most facts first press escape, because the freshly built scene opens with the menu showing
 * and the player held still.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Read anew on each use, so after a reload it gives the new manager.
    /// </summary>
    static GameManager Gm => GameManager.Instance;
    static PlayerMovement Pm => Game.player.GetComponent<PlayerMovement>();
    static EnemyMovement Em => Game.enemy.GetComponent<EnemyMovement>();
    static Vector3 Pos(GameObject o) => o.transform.position;

    public GameTests() => Game.Load();

    static void Click(float x, float y)
    {
        var c = Pos(Game.cam);
        // Inverts ScreenPointToRay at 50 pixels per unit around the screen centre (400, 300):
        // world (5,0) with the camera at (0,0) gives "click 650 300".
        Game.Do($"click {400 + 50 * (x - c.x)} {300 + 50 * (y - c.y)}");
    }

    static void WalkTo(float x, float y, int steps = 100)
    {
        // Vector3 == is exact in the stub, so the loop runs until the player reaches the spot
        // exactly or the steps run out.
        for (int i = 0; i < steps && Pos(Game.player) != new Vector3(x, y); i++) { Click(x, y); Game.Do("wait 0.05"); }
    }

    [Fact]
    public void MenuPausesUntilEscapeOrStartButton()
    {
        Click(5, 0);
        Game.Do("wait 0.5");
        float t = Time.time;
        Assert.True(Game.menu.activeSelf);
        Assert.Equal(new Vector3(0, 0), Pos(Game.player));
        Game.Do("key escape");
        Game.Do("wait 1");
        Assert.True(Time.time > t + 0.99f && !Game.menu.activeSelf);
        Game.Do("key escape");
        Assert.Equal(0, Time.timeScale);
        Game.Do("button StartMenu");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ClicksSpeedPlayerUpToTargetWhereItStops()
    {
        Game.Do("key escape");
        Click(5, 0);
        Assert.Equal(10, Pm.speed);
        Game.Do("wait 0.05");
        Click(5, 0);
        Assert.Equal(17, Pm.speed);
        Click(5, 0);
        Assert.Equal(20, Game.player.GetComponent<Animator>().GetFloat("Speed"));
        Assert.Equal((1f, 0f), (Pm.moveX, Pm.moveY));
        WalkTo(5, 0);
        Game.Do("wait 0.5");
        Assert.Equal(new Vector3(5, 0), Pos(Game.player));
        Assert.Null(Pm.target);
    }

    [Fact]
    public void ClickOnGroundSetsNoTarget()
    {
        Game.Do("key escape");
        Click(2, 2);
        Game.Do("wait 0.5");
        // (2,2) lies about 2.06 from the centre of the nearest circle, the radius-0.5 one at
        // (2.5,0), so the click hits no collider.
        Assert.Null(Gm.target);
        Assert.Null(Pm.target);
        Assert.Equal(new Vector3(0, 0), Pos(Game.player));
    }

    [Fact]
    public void OnlyChosenTargetsMarkerShows()
    {
        Game.Do("key escape");
        Assert.All(Game.markers, m => Assert.True(m.activeSelf));
        Click(5, 0);
        Assert.Equal(new[] { true, false, false, false }, Game.markers.Select(m => m.activeSelf));
        Click(0, 5);
        Assert.Equal(new[] { false, true, false, false }, Game.markers.Select(m => m.activeSelf));
    }

    [Fact]
    public void CameraEasesAfterPlayer()
    {
        Game.Do("key escape");
        WalkTo(5, 0);
        Assert.InRange(Pos(Game.cam).x, 0.5f, 4.5f);
        Game.Do("wait 3");
        Assert.Equal(5, Pos(Game.cam).x, 0.01f);
        Assert.Equal(-10, Pos(Game.cam).z);
    }

    [Fact]
    public void ExitButtonLogsAndQuits()
    {
        var output = new StringWriter();
        // Captures Debug.Log, which the stub writes to Console.
        Console.SetOut(output);
        Game.Do("button ExitGame");
        Assert.False(Application.isPlaying);
        Assert.Contains("Exit", output.ToString());
    }

    [Fact]
    public void EnemyWaitsInLightChasesThenReturnsToSpawn()
    {
        // The first circle added to the enemy in Build is the radius-3 trigger, so this reads its
        // sense range.
        var sense = Game.enemy.GetComponent<CircleCollider2D>();
        Game.Do("key escape");
        WalkTo(0, -5);
        Assert.Equal(5, sense.radius);
        Assert.Equal(new Vector3(-3, -5), Pos(Game.enemy));
        Assert.False(Gm.gameOver);
        float fastest = 0;
        // Each try is one click toward (0,5) plus 3 frames, until the enemy drops its target or 60
        // tries pass.
        for (int i = 0; i < 60 && Em.target != null; i++)
        {
            WalkTo(0, 5, 1);
            fastest = Math.Max(fastest, Game.enemy.GetComponent<Animator>().GetFloat("Speed"));
        }
        var stop = Pos(Game.enemy);
        Assert.InRange(fastest, 0.1f, 4);
        Assert.True(stop.x > -3 && stop.y > -5);
        Assert.Equal(3, sense.radius);
        Game.Do("wait 4.5");
        Assert.Equal(stop, Pos(Game.enemy));
        Game.Do("wait 5");
        Assert.Equal(new Vector3(-3, -5), Pos(Game.enemy));
    }

    [Fact]
    public void PlayerHiddenUntilItLeavesEveryLight()
    {
        // A second light at (0,-3.5). The player, radius 0.5, overlaps it while -5.5 < y < -1.5,
        // and overlaps the first light only while y < -3. So for y between -2.6 and -1.6 it is
        // inside the second light alone.
        Game.Circle(Game.Make(0, -3.5f), 1.5f, true).AddComponent<LightScript>();
        Game.Do("key escape");
        WalkTo(0, -5);
        Assert.False(Gm.playerVisible);
        int hidden = 0;
        for (int i = 0; i < 100 && Pos(Game.player).y < 5; i++)
        {
            Click(0, 5);
            float y = Pos(Game.player).y;
            if (y > -2.6f && y < -1.6f) { Assert.False(Gm.playerVisible); hidden++; }
        }
        Assert.True(hidden > 0 && Gm.playerVisible);
    }

    [Fact]
    public void OnlyArmedFinishCountsRoundsWhichHardenEnemy()
    {
        Game.Do("key escape");
        WalkTo(5, 0);
        Assert.Equal("Round: 1", Game.round.text);
        Game.Do("wait 1");
        Assert.Equal((4.5f, 3.2f), (Em.maxSpeed, Em.baseRange));
        WalkTo(0, 5);
        WalkTo(5, 0);
        WalkTo(-5, 0);
        WalkTo(0, 5);
        WalkTo(5, 0);
        Assert.Equal(1, Gm.round);
        // Earlier walks crossed (2.5,0) before (-2.5,0) or missed both. This route crosses
        // (-2.5,0) and then (2.5,0) before the finish, and only it is expected to add a round.
        WalkTo(-5, 0);
        WalkTo(5, 0);
        Assert.Equal(2, Gm.round);
        Assert.Equal((5f, 3.4f), (Em.maxSpeed, Em.baseRange));
    }

    [Fact]
    public void EnemyBodyEndsGameThenSceneReloadsOnce()
    {
        Game.Do("key escape");
        WalkTo(0, -5);
        var (old, player, enemy) = (Gm, Game.player, Game.enemy);
        for (int i = 0; i < 3; i++) { Click(0, 5); Game.Do("wait 0.5"); }
        for (int i = 0; i < 300 && !Gm.gameOver; i++) Game.Do("wait 0.01");
        Assert.True(Gm.gameOver);
        var at = Pos(player);
        Click(0, 5);
        Game.Do("wait 0.5");
        Assert.Equal(at, Pos(player));
        Assert.Equal(0, Pm.speed);
        Assert.True(player.GetComponent<Animator>().GetBool("GameOver") && enemy.GetComponent<Animator>().GetBool("GameOver"));
        Game.Do("wait 1.6");
        var fresh = Gm;
        // The reload destroyed the old manager, so it compares equal to null through Object's ==.
        Assert.True(old == null && fresh != null);
        Game.Do("wait 3");
        // Still the same instance 3 s later, so the scene was loaded only once.
        Assert.Same(fresh, Gm);
        Assert.Equal(new Vector3(0, 0), Pos(Game.player));
        Assert.Equal("Round: 0", Game.round.text);
        Assert.False(Gm.gameOver);
        Assert.True(Game.menu.activeSelf);
    }
}
