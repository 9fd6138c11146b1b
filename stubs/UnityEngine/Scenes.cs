// Stands in for Unity's engine: SceneManager and AsyncOperation (scenes are built by host-registered builders).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { PlayerLoop.pendingScene = sceneName; }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { _scene = sceneName };
            PlayerLoop.asyncLoads.Add(op);
            return op;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string _scene;
        internal int _frames;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}
