// Stand-in for Unity's scene manager, not Unity itself. Scenes are not written: LoadScene
// destroys the scene's objects but those kept by DontDestroyOnLoad at the end of the frame, makes
// the index the active scene and sends OnLevelWasLoaded to the survivors; the new scene starts
// empty unless the host's part fills it (sceneLoaded tells it when).
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static int activeIndex;

        public static event Action<Scene> sceneLoaded;

        public static void LoadScene(int sceneBuildIndex) { EngineHost.pendingScene = sceneBuildIndex; }

        public static Scene GetActiveScene() { return new Scene { buildIndex = activeIndex }; }

        internal static void RaiseLoaded(int index)
        {
            if (sceneLoaded != null) sceneLoaded(new Scene { buildIndex = index });
        }
    }
}
