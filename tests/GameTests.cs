/*
 * Plays whole scenes through Host text commands and checks the game by watching tagged objects,
 * positions, animator states, cursor lock and the captured console log. Play sends Console output
 * to the test's writer, loads a scene and runs three frames so components have started. Engine and
 * Time state are static, so a load clears the objects but Time.time keeps growing across tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    StringWriter log = new();
    /// <summary>
    /// Each player TakeDamage logs one "player health" line; n lines split the log into n + 1
    /// pieces.
    /// </summary>
    int Hits => log.ToString().Split("player health").Length - 1;
    static GameControllerScript Game => GameObject.FindWithTag("GameController").GetComponent<GameControllerScript>();
    static GameObject[] Enemies => GameObject.FindGameObjectsWithTag("Enemy");
    static string Fade => Game.fadeOutPanel.GetComponent<Animator>().state;
    static string Scene => SceneManager.GetActiveScene().name;
    static bool Shown(string name) => GameObject.FindGameObjectsWithTag("UI").Any(g => g.name == name);
    /// <summary>
    /// On the road means a segment centre raised 2, e.g. (5, 2, 0) for the segment at x = 5.
    /// </summary>
    static bool OnRoad(Vector3 place) => GameObject.FindGameObjectsWithTag("Segment").Any(s => (s.transform.position + Vector3.up * 2).Equals(place));
    static Transform Spawn(Transform at, float x = 0) => GameObject.Instantiate(Game.enemy1, at.position + new Vector3(x, 0, 0), default).transform;
    static void Run(params string[] commands) => Array.ForEach(commands, Host.Run);

    Transform Play(string scene = "BanyolesScene")
    {
        Console.SetOut(log);
        Host.Load(scene);
        Run("wait 0.1");
        return GameObject.FindWithTag("Player")?.transform;
    }

    [Fact]
    public void MainMenu()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Play("MainMenu");
        Run("click QuitGame", "click PlayGame", "wait 0.1");
        Assert.True(quit);
        Assert.Equal("BanyolesScene", Scene);
    }

    [Fact]
    public void MapStart()
    {
        var player = Play("UlldeconaScene");
        Assert.True(OnRoad(player.position));
        Assert.Equal("FadeIn", Fade);
    }

    [Fact]
    public void EnemySpawning()
    {
        var player = Play();
        Game.maxEnemies = 2;
        Run("wait 10");
        var enemy = Assert.Single(Enemies).transform.position;
        Assert.True(OnRoad(enemy));
        Assert.InRange(Vector3.Distance(enemy, player.position), 50, 150);
        Run("wait 20");
        Assert.Equal(2, Enemies.Length);
        Game.maxEnemies = 3;
        var roads = GameObject.FindGameObjectsWithTag("Segment");
        Array.ForEach(roads, road => road.SetActive(false));
        // With every segment inactive the test expects the spawn attempt to throw; Engine.Send
        // logs the inner exception, which the assertion finds in the log.
        Run("wait 11");
        Assert.Equal(2, Enemies.Length);
        Assert.Contains("ArgumentOutOfRangeException", log.ToString());
        Array.ForEach(roads, road => road.SetActive(true));
        Run("wait 10");
        Assert.Equal(3, Enemies.Length);
    }

    [Fact]
    public void EnemyBehaviour()
    {
        var player = Play();
        // Enemies placed on the structure and the water are expected to be gone three frames
        // later.
        Spawn(GameObject.FindWithTag("ExtrudedStructure").transform);
        Spawn(GameObject.FindWithTag("AreaWater").transform);
        Run("wait 0.1");
        Assert.Empty(Enemies);
        var enemy = Spawn(player, 3);
        // 57 frames fall short of the two-second StandUp clip, so the enemy has not moved yet.
        Run("wait 1.9");
        Assert.Equal(player.position.x + 3, enemy.position.x);
        Run("wait 3", "keys 0 1", "wait 1", "keys 0 0");
        Assert.Equal(1, Hits);
        Run("wait 3");
        Assert.Equal(2, Hits);
    }

    [Fact]
    public void PlayerAttackAndHealth()
    {
        var player = Play();
        var enemy = Spawn(player, 1);
        // Two attacks 0.6 s apart both clear the 0.5 s cooldown; 80 damage is expected to leave
        // the enemy alive.
        Run("wait 0.1", "attack", "wait 0.6", "attack", "wait 0.6");
        Assert.True(enemy.GetComponent<Collider>().enabled);
        Run("attack", "wait 5.1");
        Assert.Empty(Enemies);
        var other = Spawn(player, 5);
        Run("wait 0.1");
        player.GetComponent<PlayerAttack>().TakeDamage(100);
        // After death neither player nor enemy should close the 5-unit gap, and the fade panel
        // should be playing FadeOut.
        Run("keys 1 0", "wait 3");
        Assert.Equal(player.position.x + 5, other.position.x);
        Assert.Equal("FadeOut", Fade);
    }

    [Fact]
    public void DeadMenu()
    {
        Play("VidreresScene");
        Game.CallFadeOut();
        // 1.1 s outlasts the one-second FadeOut clip, so OpenDeadMenu has been sent.
        Run("wait 1.1");
        Assert.True(Shown("RestartMessage"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Run("click RestartGame", "wait 0.1");
        Assert.Equal("BanyolesScene", Scene);
    }

    [Fact]
    public void ChangeMap()
    {
        var player = Play("BredaScene");
        Run("keys 0 1", "wait 25", "click CanviarBreda", "wait 0.1");
        var z = player.position.z;
        Assert.Same(player, GameObject.FindWithTag("Player").transform);
        Run("click CanviarVidreres", "wait 0.03");
        Assert.NotEqual(z, player.position.z);
        Assert.Equal("VidreresScene", Scene);
    }

    [Fact]
    public void MapBorder()
    {
        var player = Play();
        // At speed 5, 25 s would cover 125 units along z, beyond the border's radius of 115.
        Run("keys 0 1", "wait 25");
        var place = player.position;
        Run("wait 1");
        Assert.Equal(place, player.position);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Shown("MapPanel"));
    }

    [Fact]
    public void OrbitCamera()
    {
        var camera = Play().GetChild(0);
        Run("mouse 9 0");
        Assert.Equal(-0.31f, camera.localPosition.x, 2);
        // Zoom is expected to stop at 70 going out and at 30 going in.
        for (int i = 0; i < 9; i++) Run("scroll -1");
        Assert.Equal(70, camera.GetComponent<Camera>().fieldOfView);
        for (int i = 0; i < 30; i++) Run("scroll 1");
        Assert.Equal(30, camera.GetComponent<Camera>().fieldOfView);
        Run("wait 0.1");
        // LookAt stores the unscaled difference, so position plus forward lands exactly on the
        // look target, 1.7 above the player.
        Assert.Equal(camera.parent.position + new Vector3(0, 1.7f, 0), camera.position + camera.forward);
    }

    [Fact]
    public void PlayerMovement()
    {
        var player = Play();
        var x = player.position.x;
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Run("keys 1 0", "wait 1");
        player.GetComponent<MovementAndAnimationPlayerController>().DisableMovement();
        Run("wait 1");
        // 30 frames of 1/6 unit each give 5 units; later frames add nothing once movement is
        // disabled.
        Assert.Equal(x + 5, player.position.x, 3);
    }
}
