// Stand-in for the Unity engine's scene loading, with the frame loop that the start runs.
using System;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public int buildIndex;
}

public static class SceneManager
{
    // The start's builders, by build index; each returns the scene's roots.
    public static Func<GameObject[]>[] scenes;
    internal static GameObject[] roots = new GameObject[0];
    static int active, next = -1;

    public static Scene GetActiveScene() => new Scene { buildIndex = active };
    public static void LoadScene(int sceneBuildIndex) => next = sceneBuildIndex;

    // Update, the invocations that fall due, the end of the frame's input, then the scene load asked for.
    public static void Frame()
    {
        foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            behaviour.Call("Update");
        MonoBehaviour.RunInvocations();
        (Input.mouseButtonDown, Input.keyDown) = (false, KeyCode.None);
        if (next < 0)
            return;
        (active, next) = (next, -1);
        MonoBehaviour.invocations.Clear();
        roots = scenes[active]();
        MonoBehaviour.Wake(Object.FindObjectsOfType<MonoBehaviour>());
    }
}
