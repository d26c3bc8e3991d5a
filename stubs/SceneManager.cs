// Stand-in for Unity's UnityEngine.SceneManagement: a load waits for the frame's end.
using System;

namespace UnityEngine.SceneManagement;

public struct Scene { public string name; }

public static class SceneManager
{
    static Scene active;
    internal static string pending;
    /// <summary>
    /// Unity's sceneLoaded also passes a LoadSceneMode; here only the scene.
    /// </summary>
    public static event Action<Scene> sceneLoaded;
    public static Scene GetActiveScene() => active;
    public static void LoadScene(string sceneName) => pending = sceneName;

    internal static void Load()
    {
        foreach (var obj in Engine.objects.ToArray()) Engine.Kill(obj);
        active = new Scene { name = pending };
        pending = null;
        sceneLoaded?.Invoke(active);
    }
}
