// A plain stand-in for part of the Unity engine, not the engine: scenes, text and namespaces.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        static Scene active;

        public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(Engine.scenes, sceneName));

        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject gameObject in Engine.objects.ToArray())
            {
                Object.Destroy(gameObject);
            }
            Engine.coroutines.Clear();
            active = new Scene { name = Engine.scenes[sceneBuildIndex], buildIndex = sceneBuildIndex };
            Engine.loaded?.Invoke(active);
        }

        public static Scene GetActiveScene() => active;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}

// Imported by the scripts, but nothing in them is called.
namespace UnityEngine.UI
{
    public class Button
    {
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer
    {
    }
}
