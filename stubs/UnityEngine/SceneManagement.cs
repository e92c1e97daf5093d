// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes are builders registered with the driver).
namespace UnityEngine.SceneManagement
{
    /// <summary>A loaded scene.</summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Switches scenes at the end of the frame.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.scene };

        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);

        /// <summary>
        /// An operation that is done once the switch has happened, after about a second of frames
        /// as a real load takes (null for an unknown scene).
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Engine.RequestScene(sceneName, 60))
            {
                return null;
            }
            var op = new AsyncOperation();
            Engine.sceneOps.Add(op);
            return op;
        }
    }
}
