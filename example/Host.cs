// The host, in Unity's place: builds each scene as it loads, runs frames, takes typed commands.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

// Application.Quit ends the whole process with exit code 0.
Application.quitting += () => Environment.Exit(0);
// Build runs inside this first frame, so the menu exists before the first command is read.
Host.Load("MainMenu");
string line;
while ((line = Console.ReadLine()) != null) Host.Run(line);

public static class Host
{
    /// <summary>
    /// Every scene load, the first included, rebuilds the scene's objects through Build.
    /// </summary>
    static Host() => SceneManager.sceneLoaded += scene => Build(scene.name);

    public static void Load(string sceneName)
    {
        // LoadScene only records the name; this frame ends by loading it, so the new objects exist
        // but have not yet had Start.
        SceneManager.LoadScene(sceneName);
        Engine.Frame();
    }

    static void Build(string sceneName)
    {
        if (sceneName == "MainMenu")
        {
            new GameObject("MainMenu").AddComponent<MainMenu>();
            return;
        }
        // Forty-one segments 5 apart with radius 2.5 make a road from x = -100 to 100.
        for (int x = -100; x <= 100; x += 5) Body("Segment", new Vector3(x, 0, 0), 2.5f);
        Body("ExtrudedStructure", new Vector3(-108, 0, 0), 3);
        Body("AreaWater", new Vector3(108, 0, 0), 3);
        // The border sphere of radius 115 at the origin encloses every other body built here.
        var border = Body("MapBorder", default, 115);
        border.AddComponent<MapBorders>();
        // Starts inactive under the border, so searches for the UI tag miss it until it is
        // activated.
        var panel = new GameObject("MapPanel") { tag = "UI" };
        panel.transform.SetParent(border.transform);
        panel.AddComponent<CanviarMapaMenu>();
        panel.SetActive(false);
        var fadePanel = new GameObject("FadePanel");
        var fadeOut = fadePanel.AddComponent<FadeOut>();
        fadeOut.animator = fadePanel.AddComponent<Animator>();
        // Playing FadeOut sends OpenDeadMenu to the panel's components one second later.
        fadeOut.animator.clips["FadeOut"] = (1, "OpenDeadMenu");
        fadeOut.restartMessage = new GameObject("RestartMessage") { tag = "UI" };
        fadeOut.restartMessage.SetActive(false);
        fadeOut.gameController = new GameObject("GameController") { tag = "GameController" };
        var game = fadeOut.gameController.AddComponent<GameControllerScript>();
        game.fadeOutPanel = fadePanel;
        // Prefabs hold only a recipe, which each Instantiate runs to build a fresh object.
        game.personatge = Prefab(Player);
        game.enemy1 = Prefab(Enemy);
        game.enemy2 = Prefab(Enemy);
        game.enemy3 = Prefab(Enemy);
        game.enemy4 = Prefab(Enemy);
    }

    static GameObject Prefab(Func<GameObject> recipe) => new GameObject("Prefab") { recipe = recipe };

    static GameObject Body(string tag, Vector3 position, float radius, int layer = 0)
    {
        var body = new GameObject(tag) { tag = tag, layer = layer };
        body.transform.position = position;
        body.AddComponent<Collider>().radius = radius;
        return body;
    }

    static GameObject Player()
    {
        var player = Body("Player", default, 0.5f, 6);
        player.AddComponent<Animator>();
        var camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.transform.SetParent(player.transform);
        camera.transform.localPosition = new Vector3(0, 3, -6);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraControllerScript>();
        player.AddComponent<MovementAndAnimationPlayerController>();
        var attack = player.AddComponent<PlayerAttack>();
        attack.attackPoint = player.transform;
        // Mask 1 << 7 = 128 selects the enemies' layer 7.
        attack.enemyLayers = 1 << 7;
        return player;
    }

    static GameObject Enemy()
    {
        var enemy = Body("Enemy", default, 0.5f, 7);
        enemy.AddComponent<Rigidbody>();
        var animator = enemy.AddComponent<Animator>();
        // Enemies start in a two-second StandUp clip, after which enableFollowing is sent to them.
        animator.clips["StandUp"] = (2, "enableFollowing");
        animator.Play("StandUp");
        enemy.AddComponent<NavMeshAgent>();
        var controller = enemy.AddComponent<EnemyController>();
        controller.attackPoint = enemy.transform;
        // Mask 1 << 6 = 64 selects the player's layer 6.
        controller.playerLayers = 1 << 6;
        return enemy;
    }

    public static void Run(string line)
    {
        // An empty line gives null and is logged as unknown; missing arguments throw only when the
        // command runs.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(words[i]);
        Action command = words.FirstOrDefault() switch
        {
            "click" => () => Click(words[1]),
            "wait" => () =>
            {
                // Seconds become frames at 30 per second, rounded: wait 0.1 runs 3 frames, wait
                // 0.03 runs 1.
                for (int frame = 0; frame < MathF.Round(Number(1) * 30); frame++) Engine.Frame();
            },
            "mouse" => () => InputAction.Feed("<Mouse>/delta", new Vector2(Number(1), Number(2))),
            "scroll" => () => InputAction.Feed("<Mouse>/scroll", new Vector2(0, Number(1))),
            "keys" => () => InputAction.Feed("<Keyboard>/wasd", new Vector2(Number(1), Number(2))),
            "attack" => () => InputAction.Feed("<Mouse>/leftButton", new Vector2(1, 0)),
            "show" => Show,
            _ => () => Debug.Log("unknown command: " + line),
        };
        command();
    }

    static void Click(string methodName)
    {
        // Like a button press: every live component with a public method of that name gets the
        // call.
        foreach (var c in Engine.Live()) if (c.GetType().GetMethod(methodName) != null) Engine.Send(c, methodName);
    }

    static void Show()
    {
        Debug.Log($"scene {SceneManager.GetActiveScene().name}, cursor {Cursor.lockState}");
        // Lists only active objects with these tags; the field of view is blank for objects
        // without a Camera.
        foreach (var g in Engine.objects.Where(g => g.activeInHierarchy && g.tag is "Player" or "Enemy" or "MainCamera" or "UI"))
        {
            Debug.Log($"{g.name} {g.transform.position} {g.GetComponent<Camera>()?.fieldOfView}");
        }
    }
}
