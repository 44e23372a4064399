/*
 * Loads a game's scenes additively behind a loader view, with only one loader kept alive across
 * scene changes. The first loader to wake stays alive and becomes the shared instance, while any
 * later one stands down and unloads its own active scene. Load starts a coroutine that turns off
 * the EventSystem's object and loads the initial scenes one at a time. It then shows the
 * presentation view, waits until the view is initialized, plays it, and loads the remaining
 * scenes. After each load, every IOnSceneStart component in that scene is called, and once all
 * scenes are in, input, the camera and the canvas scale are restored.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace CalveNor.Shared.Loader
{
    public abstract class SceneLoader : MonoBehaviour
    {
        /// <summary>
        /// Set only by the first Awake that finds it null, and never cleared here.
        /// </summary>
        internal static SceneLoader instance;
        private string[]            gameAllScenes;
        private string[]            gameInitialScenes;
        [SerializeField] private bool autoLoad;

        /// <summary>
        /// Reports whether a scene named "Loader" is loaded, not whether the loading coroutine is
        /// running.
        /// </summary>
        internal bool isLoading
        {
            get
            {
                return SceneManager.GetSceneByName("Loader").isLoaded;
            }
        }

        private List<string> scenesToLoad;
        private string       sceneNameCurrentlyLoading;
        private Camera       mainCamera;

        private HashSet<string> loadedScenes;
        private string          ownSceneName;
        private bool            initialized;

        /// <summary>
        /// gameAllScenes may list the initial scenes too, because the second loading pass skips
        /// them.
        /// </summary>
        private protected SceneLoader(string[] gameAllScenes, string[] gameInitialScenes)
        {
            this.gameAllScenes     = gameAllScenes;
            this.gameInitialScenes = gameInitialScenes;
        }

        /// <summary>
        /// A null gameInitialScenes returns before any registration and turns autoLoad off, so a
        /// later Load call does nothing.
        /// </summary>
        internal void Awake()
        {
            // se non ci stanno le scene iniziali è il caso in cui si vuole lanciare direttamente
            // un giochino (come ad es. le mie macchine)
            if (gameInitialScenes == null)
            {
                autoLoad = false;
                return;
            }

            if (instance == null)
            {
                DontDestroyOnLoad(gameObject);
                print("[LOAD] __boss at awake of " + name);
                instance     = this;
                mainCamera   = Camera.main;
                loadedScenes = new HashSet<string>();
                ownSceneName = SceneManager.GetActiveScene().name;
            }
            else
            {
                print("[LOAD] loader disabled " + name);
                // Hands this scene's camera to the surviving loader, which turns it on in
                // AllScenesLoaded.
                instance.mainCamera = Camera.main;
                enabled             = false;
                SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene());
            }
        }

        internal void Initialize() { print("[LOAD] init"); }

        internal void Load()
        {
            if (!autoLoad)
            {
                print("[LOAD] Autoload disabled");
                return;
            }

            if (initialized)
            {
                print("[LOAD] Already initialized");
                return;
            }

            StartCoroutine(LoadNextSceneCo());
        }

        private IEnumerator LoadNextSceneCo()
        {
            // Waits one frame before loading, and initialized is only set after that frame.
            yield return null;
            print("[LOAD] Starting Scene Loading");
            initialized = true;

            // Input stays off until AllScenesLoaded, which finds the EventSystem again with
            // inactive objects included.
            EventSystem.current.gameObject.SetActive(false);

            foreach (var scene in gameInitialScenes)
            {
                yield return LoadSceneCo(scene);
            }
            // l'intera GAMEPLAY è stata caricata, si attiva
            // la prima schermata per l'inizio.
            if ( ! LoaderView.instance.isFading)
                LoaderView.instance.LoadPresentationView();

            // The pattern also matches a null instance, so this waits for the view to exist and
            // report isInitialized.
            while (LoaderView.instance is not {isInitialized: true})
                yield return null;

            LoaderView.instance.Play();

            // Except keeps the order of gameAllScenes and removes repeats, so all {A,B,C} with
            // initial {A} loads B and then C.
            foreach (var scene in gameAllScenes.Except(gameInitialScenes))
            {
                yield return LoadSceneCo(scene);
            }

            AllScenesLoaded();

            print("[LOAD] Scene Loading Completed.");
        }

        public IEnumerator LoadSceneCo(string sceneName)
        {
            // Additive mode keeps the loader scene and any earlier loads in place.
            var loading = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            loading.allowSceneActivation = true;

            while (loading is {isDone: false})
            {
                yield return null;
            }

            // Waits until the end of the frame before recording the scene and running its
            // starters.
            yield return new WaitForEndOfFrame();

            loadedScenes.Add(sceneName);

            PostProcessScene(sceneName);
        }

        internal IEnumerator UnloadSceneCo(string sceneName)
        {
            print("unload scene " + sceneName);
            // Yielding the operation removes the name only after the unload has finished.
            yield return SceneManager.UnloadSceneAsync(sceneName);
            loadedScenes.Remove(sceneName);
        }

        private void PostProcessScene(string sceneName)
        {
            ActivateGameObjectsOnStart(sceneName);
        }

        private void ActivateGameObjectsOnStart(string sceneName)
        {
            var objs = new List<GameObject>();

            var currentScene = SceneManager.GetSceneByName(sceneName);

            // GetSceneByName finds nothing loaded for an unknown or pending name, so nothing is
            // called.
            if (!currentScene.isLoaded) return;

            currentScene.GetRootGameObjects(objs);

            // Without the includeInactive flag, only starters on active objects are found.
            foreach (var obj in objs)
                foreach (var starter in obj.GetComponentsInChildren<IOnSceneStart>())
                    starter.OnSceneStart();
        }

        private void AllScenesLoaded()
        {
            LoaderView.instance.AllScenesLoaded();
            LoaderView.instance.DisattivaLoading();

            FindObjectOfType<EventSystem>(true).gameObject.SetActive(true);
            // This is the camera captured in Awake, which a later loader may have replaced.
            mainCamera.gameObject.SetActive(true);

            // leva il layout dall'editor in game e setta le coordinate di canvas
            GetComponent<Canvas>().scaleFactor = Screen.width / (LoaderView.appScreenWidth * 2);
        }

        private List<T>
            FindComponents<T>()
        {
            var objsInScene = new List<T>();

            foreach (var scene in gameAllScenes)
            {
                // Skips the loader's own scene; scenes that are not loaded return null and add
                // nothing.
                if (scene == "Loader") continue;

                var comps = FindComponentsInScene<T>(scene);
                if (comps != null) objsInScene.AddRange(comps);
            }

            return objsInScene;
        }

        private List<T>
            FindComponentsInScene<T>(string sceneName)
        {
            var objsInScene = new List<T>();
            var rootObjects = new List<GameObject>();

            var currentScene = SceneManager.GetSceneByName(sceneName);

            if ( ! currentScene.isLoaded)
            {
                print("scena: " + sceneName + " NON LOADED - findcomponents");
                return null;
            }

            currentScene.GetRootGameObjects(rootObjects);

            // Only components on active objects are collected.
            foreach (var obj in rootObjects)
                objsInScene.AddRange(obj.GetComponentsInChildren<T>());

            return objsInScene;
        }
    }
}
