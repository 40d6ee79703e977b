// Stand-in for Unity's scene manager: a load asks the host (Engine.SceneBuilder) to build the named
// scene at the end of the frame, after every object not kept with DontDestroyOnLoad is destroyed.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene active;
        public static Scene GetActiveScene() => active;
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadScene(sceneName);
    }
}
