// Stand-in for UnityEngine.SceneManagement.SceneManager (engine stand-in; see README). A scene is a
// text file in the view format (see AssetReader) with any number of root objects: the entry
// "<name>.unity" of a loaded AssetBundle, else <Application.dataPath>/Scenes/<name>.unity.
// LoadSceneAsync swaps the scene on the next frame: the root objects not kept by DontDestroyOnLoad
// are destroyed, then the scene's objects are made and woken.
using System.IO;

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            string text = AssetBundle.FindScene(sceneName);
            string file = Path.Combine(Application.dataPath, "Scenes", sceneName + ".unity");
            if (text == null && File.Exists(file))
            {
                text = File.ReadAllText(file);
            }
            if (text == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            return new SceneLoad(text);
        }

        sealed class SceneLoad : AsyncOperation
        {
            readonly string text;
            bool done;

            internal SceneLoad(string text)
            {
                this.text = text;
                Host.BeforeUpdate += Run;
            }

            void Run()
            {
                Host.BeforeUpdate -= Run;
                foreach (GameObject go in GameObject.SceneRoots())
                {
                    Object.DestroyImmediate(go);
                }
                foreach (GameObject go in new AssetReader(Resources.Load).ReadView(text))
                {
                    go.transform.SetParent(null, false);
                }
                done = true;
            }

            public override bool isDone
            {
                get { return done; }
            }
        }
    }
}
