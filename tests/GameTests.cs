using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests
{
    StringWriter log = new();
    static void Run(params string[] commands) => Array.ForEach(commands, Host.Run);

    Transform Play(string scene = "BanyolesScene")
    {
        Console.SetOut(log);
        Host.Load(scene);
        Run("wait 0.1");
        return GameObject.FindWithTag("Player")?.transform;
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
        Assert.Equal(x + 5, player.position.x, 3);
    }
}
