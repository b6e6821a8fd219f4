/*
 * Loads scenes additively by their index in sceneNames and unloads the most recently loaded scene,
 * tracking loaded names through SceneManager callbacks. Awake subscribes to the active-scene,
 * loaded and unloaded events, and OnDestroy removes the same handlers. LoadScene checks
 * loadedScenes, which only SceneLoaded adds to and only SceneUnloaded removes from, so a scene is
 * counted once its load has finished. Added scenes that are not active get their edit helper,
 * cameras and lights disabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using RecyclingIsMurder;


namespace RecyclingIsMurder
{
    public class LevelLoader : MonoBehaviour
    {
        private List<Scene> scenes;
        public string[] sceneNames;

        /// <summary>
        /// Serialized, so Unity creates the list and shows it in the inspector; LoadScene and both
        /// handlers rely on it existing.
        /// </summary>
        [SerializeField]
        private List<string> loadedScenes;


        private void Awake()
        {
            scenes = new List<Scene>();
            // These handlers are removed again in OnDestroy; otherwise the static SceneManager
            // events would keep calling a destroyed loader.
            SceneManager.activeSceneChanged += SceneChanged;
            SceneManager.sceneLoaded += SceneLoaded;
            SceneManager.sceneUnloaded += SceneUnloaded;

        }

        private void OnDestroy()
        {
            SceneManager.activeSceneChanged -= SceneChanged;
            SceneManager.sceneLoaded -= SceneLoaded;
            SceneManager.sceneUnloaded -= SceneUnloaded;
        }

        public void LoadScene(int index)
        {
            // An index outside sceneNames throws, e.g. index 4 with the four test names Game
            // assigns.
            string sceneName = sceneNames[index];

            // Kolla om den redan är laddad
            if (!loadedScenes.Contains(sceneName))
            {
                // Additive mode keeps the open scenes loaded; the name is recorded only when
                // SceneLoaded fires, so two calls made before the first load completes both start
                // a load.
                SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            }
            else
            {
                Debug.Log("Scene " + sceneName + " already loaded");
            }

        }

        public void UnloadScene()
        {
            // With a sceneCount of 3, the scene at index 2 is taken as the latest; when only one
            // scene is loaded, nothing is unloaded.
            int sceneCount = SceneManager.sceneCount;

            // minst 2 scener laddade
            if (sceneCount > 1)
            {
                // plocka ut aktuell senaste scen
                Scene unloadScene = SceneManager.GetSceneAt(sceneCount - 1);

                // ta bort från scen-listan
                scenes.Remove(unloadScene);

                // ta bort via namn
                string sceneName = unloadScene.name;

                // Unloading by name leads to SceneUnloaded, which drops the name from
                // loadedScenes.
                SceneManager.UnloadSceneAsync(sceneName);

                Debug.Log("Unloading scene " + sceneName);

                Resources.UnloadUnusedAssets();
                
            }
            else
            {
                Debug.Log("No more scenes to unload");
            }

        }

        public void SceneChanged(Scene previousScene, Scene nextScene)
        {
            // current scene changed to?
            Scene current = SceneManager.GetActiveScene();
            Debug.Log("Scene " + current.name + " was loaded, previous was " + previousScene.name + ", next was " + nextScene.name);
        }

        /// <summary>
        /// Note that this only fires when scene loaded
        /// </summary>
        /// <param name="loadedScene"></param>
        /// <param name="mode"></param>
        public void SceneLoaded(Scene loadedScene, LoadSceneMode mode)
        {
            Scene scene = SceneManager.GetSceneByName(loadedScene.name);

            // Inaktivera editor helpers om det är en ny scen som laddas upp som inte är den aktiva
            if (scene != SceneManager.GetActiveScene())
            {
                GameObject[] gos = scene.GetRootGameObjects();

                // Sätt inaktiv på dess helper-object
                foreach (GameObject go in gos)
                {
                    // A root object is disabled if it is named SceneEditHelper or has a Camera or
                    // Light, so added scenes do not bring their own root camera or light.
                    if (go.name == "SceneEditHelper" || go.GetComponent<Camera>() != null || go.GetComponent<Light>() != null)
                    {
                        go.SetActive(false);
                    }
                }
            }

            Debug.Log("Scene " + scene.name + " was loaded, loadedScene was " + loadedScene.name + ", mode was " + mode);

            int k = SceneManager.sceneCount;
            for (int i = 0; i < k; i++)
            {
                Debug.Log("Scene " + i + ": " + SceneManager.GetSceneAt(i).name);
            }

            // This list is what LoadScene checks for duplicates.
            loadedScenes.Add(loadedScene.name);
        }

        public void SceneUnloaded(Scene unloadedScene)
        {
            Debug.Log("Scene " + unloadedScene.name + " was unloaded");

            // List.Remove drops only the first matching name if the name was added twice.
            loadedScenes.Remove(unloadedScene.name);
        }
    }
}
