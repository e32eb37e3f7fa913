// Stand-in for Unity's UnityEngine.SceneManagement (scenes); not the real engine.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }
        public string name => World.SceneInfo(m_Handle).name;
        public int buildIndex => World.SceneInfo(m_Handle).buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(World.activeScene);
        // Deferred to the end of the current frame (immediate outside a frame), as Unity does.
        public static void LoadScene(int sceneBuildIndex) => EngineHost.RequestLoad(sceneBuildIndex);
    }
}
