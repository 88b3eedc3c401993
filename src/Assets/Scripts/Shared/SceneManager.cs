/*
 * Keeps one object alive across scene loads and starts the menu on its first frame. Every scene
 * switch goes through LoadSceneAsync, which records the outgoing scene name, disposes that scene's
 * managers, clears UI draw calls and unused assets, starts the load and then forces a collection.
 * IsReturnFromGameScene reads the recorded name once the new scene is running.
 */
using UnityEngine;

namespace Assets.Scripts.Shared
{
    public class SceneManager : MonoSingleton<MonoBehaviour>
    {
        public const string MENU_SCENE = "menu";
        public const string GAME_SCENE = "game";
        public static string PreviousScene = string.Empty;
        public static bool IsReturnFromGameScene
        {
            get { return PreviousScene == GAME_SCENE; }
        }

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void Start()
        {
            LoadSceneAsync(MENU_SCENE);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // PreviousScene has to be set before disposePreviousScene runs, because that method
            // chooses what to dispose by this name.
            PreviousScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            disposePreviousScene();
        
            UIDrawCall.ClearAll();
            Resources.UnloadUnusedAssets();
            var operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
            GCCollector.GCCollect();                       
            return operation;
        }

        private static void disposePreviousScene()
        {
            // Only the two known scene names trigger teardown. Any other active scene, such as the
            // first one loaded, skips it.
            if (PreviousScene == GAME_SCENE) {
                Puzzle.Instance.Dispose();
            } else if (PreviousScene == MENU_SCENE)
            {
                Game.UI.GameManager.Dispose();
                CoinsCounterUpdater.saveScoreBeforeGame();
            }
        }
    }
}
