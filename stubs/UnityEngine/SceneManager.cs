// Stand-in for the Unity engine: scenes. Scenes are not files: the host gives the build's scene list as names with
// the code that builds each room (Engine.SetBuildScenes). LoadScene takes effect at the end of the current frame, or,
// when called outside a frame, at the start of the next Engine.Frame: every object not kept by DontDestroyOnLoad is
// destroyed (OnDisable), the scene becomes the active one, timeSinceLevelLoad restarts, and the host's
// build code for it runs (the objects it creates belong to the new scene and get Awake at the next frame).
// Before the first load the active scene has the name "". An unknown scene is logged, not loaded.
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string sceneName;

        internal Scene(string name) { sceneName = name; }

        public string name => sceneName ?? string.Empty;
    }

    public static class SceneManager
    {
        static Scene activeScene = new Scene(string.Empty);
        static int pendingLoad = -1;

        public static int sceneCountInBuildSettings => Engine.buildScenes.Count;

        public static Scene GetActiveScene() => activeScene;

        public static void LoadScene(string sceneName)
        {
            int index = Engine.buildScenes.FindIndex(s => s.name == sceneName);
            if (index < 0) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it is not in the build's scene list."); return; }
            pendingLoad = index;
        }

        public static void LoadScene(int sceneBuildIndex) { pendingLoad = sceneBuildIndex; }

        internal static void ApplyPendingLoad(bool atFrameStart)
        {
            if (pendingLoad < 0) return;
            int index = pendingLoad;
            pendingLoad = -1;
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && (object)go.transformRef.parentRef == null && !go.dontDestroyOnLoad) Engine.DestroyNow(go);
            Engine.Purge();
            activeScene = new Scene(Engine.buildScenes[index].name);
            Time.LevelLoaded(atFrameStart);
            Engine.buildScenes[index].build?.Invoke();
        }
    }
}
