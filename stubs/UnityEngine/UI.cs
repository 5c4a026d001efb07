// Stand-in for the Unity engine's UI and scene loading.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The load takes place at the end of the frame; Time.timeScale survives it.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            LoadScene(Array.FindIndex(Engine.scenes, scene => scene.name == sceneName));
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }
    }
}
