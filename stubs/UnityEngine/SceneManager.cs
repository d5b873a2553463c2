// Stand-in for UnityEngine.SceneManagement.SceneManager. A scene is the prefab the host registers as
// "Scenes/<name>" (its asset table holds it). Loading one destroys every object not kept with
// DontDestroyOnLoad, then puts a copy of the scene's objects in, which wake as they come. The copy's
// children are the scene's root objects.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            foreach (var go in Engine.SceneObjects())
                if ((object)go.transform.parent == null && !go.dontDestroyOnLoad) Object.DestroyImmediate(go);
            var asset = (GameObject)Resources.Load("Scenes/" + sceneName);
            asset.isScene = true;
            var scene = (GameObject)Object.Instantiate(asset);
            scene.name = sceneName;
        }
    }
}
