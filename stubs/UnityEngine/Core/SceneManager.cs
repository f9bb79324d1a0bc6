// Stand-in for UnityEngine.SceneManagement (Unity engine): SceneManager, Scene and LoadSceneMode; scenes are built by the host's registered builders.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    internal sealed class SceneData
    {
        internal readonly string name;
        internal bool loaded;

        internal SceneData(string name)
        {
            this.name = name;
        }
    }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data)
        {
            this.data = data;
        }

        public bool isLoaded => data != null && data.loaded;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.RequestLoad(sceneName, mode, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.RequestLoad(sceneName, LoadSceneMode.Single, operation);
            return operation;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return Engine.RequestUnload(sceneName);
        }

        public static Scene GetSceneByName(string name) => new Scene(Engine.FindLoadedScene(name));
    }
}
