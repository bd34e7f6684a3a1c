// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement.SceneManager, UnityEngine.AsyncOperation).
// Engine scenes are not written: a loaded scene is empty, so loading one clears every root object not kept across loads.
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        internal override bool KeepWaiting
        {
            get { return !isDone; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>On the next frame, destroys the roots not kept across loads, then the operation is done.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            Host.Post(() =>
            {
                foreach (GameObject go in GameObject.all.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray())
                {
                    Host.DestroyNow(go);
                }
                operation.isDone = true;
            });
            return operation;
        }
    }
}
