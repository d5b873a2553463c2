// Stand-in for UnityEngine.SceneManagement.SceneManager. A scene is the prefab the host registers as
// "Scenes/<name>" (its asset table holds it). Loading one destroys every object not kept with
// DontDestroyOnLoad, then puts a copy of the scene's objects in, which wake as they come.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            foreach (var go in Engine.SceneObjects())
                if ((object)go.transform.parent == null && !go.dontDestroyOnLoad) Object.DestroyImmediate(go);
            var scene = (GameObject)Object.Instantiate(Resources.Load("Scenes/" + sceneName));
            scene.name = sceneName;
        }
    }
}
