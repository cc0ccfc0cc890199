using System;
using System.IO;
using System.Linq;
using System.Threading;
using BookPainter.UI.HelperScene;
using BookPainter.UI.ThemeScene;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BookPainter.Tests
{
    /// <summary>
    /// Drives the game as the player does: fresh Documents, the first scene, frames, touches and clicks.
    /// </summary>
    public static class Game
    {
        #region Start
        /// <summary>
        /// Each call makes a new folder under the temp path, so no test reads another test's saved
        /// model, pictures or statistic maps.
        /// </summary>
        public static string NewDocuments()
        {
            string documents = Path.Combine(Path.GetTempPath(), "bookpainter-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(documents);
            return documents;
        }

        /// <summary>
        /// Resets the engine, points it at the Documents folder and loads the first scene as the player does.
        /// </summary>
        public static string Start(string documents = null, float seconds = 5f)
        {
            // Prepare comes before Load, so the first scene already finds the Documents folder and
            // the asset roots set there.
            Prepare(documents);
            UIManager.Load(typeof(Helper));
            // The default 5 s lets the first scene finish its start-up before the caller touches
            // anything.
            Wait(seconds);
            return Application.persistentDataPath;
        }

        /// <summary>
        /// Resets the engine and points it at the Documents folder without loading a scene.
        /// </summary>
        public static string Prepare(string documents = null)
        {
            EngineLoop.Reset();
            // Null gives a fresh folder; passing an earlier one starts on that folder's saved
            // state, as a later launch does.
            Application.persistentDataPath = documents ?? NewDocuments();
            Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            Resources.RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
            return Application.persistentDataPath;
        }
        #endregion

        #region Input
        public static void Wait(float seconds)
        {
            EngineLoop.RunSeconds(seconds);
        }

        /// <summary>Runs a second of frames at a time, giving worker threads a tenth of a real second between them, until done (at most 100 s).</summary>
        public static void WaitUntil(Func<bool> done)
        {
            // done is checked before any frame, so a condition that already holds costs nothing.
            // After 100 rounds (100 s of frames, about 10 s real) it returns without failing, so
            // the caller must assert the outcome itself.
            for (int i = 0; i < 100 && !done(); i++)
            {
                Thread.Sleep(100);
                Wait(1f);
            }
        }

        public static void Touch(float x, float y)
        {
            // Every input runs exactly one frame, so the next call sees the press, move or release
            // already handled.
            Input.SimulateTouchDown(new Vector2(x, y));
            EngineLoop.RunFrame();
        }

        public static void Move(float x, float y)
        {
            Input.SimulateTouchMove(new Vector2(x, y));
            EngineLoop.RunFrame();
        }

        public static void Release()
        {
            Input.SimulateTouchUp();
            EngineLoop.RunFrame();
        }

        public static void Click(string name)
        {
            GameObject target = Find(name);
            // Fails with the missing name, instead of handing null to SimulateClick.
            Assert.True(target != null, "nothing active named " + name);
            EventSystem.SimulateClick(target);
            EngineLoop.RunFrame();
        }

        public static void Key(KeyCode key)
        {
            Input.SimulateKeyDown(key);
            EngineLoop.RunFrame();
        }

        /// <summary>
        /// Taps the open parental gate's numbers in the order its question names them.
        /// </summary>
        public static void PassGate()
        {
            // Runs the frame the last tap left pending, then half a second for the gate to close.
            PassGateBeforeTheStoreAnswers();
            EngineLoop.RunFrame();
            Wait(0.5f);
        }

        /// <summary>
        /// Taps the gate's numbers without running the last tap's frame, so a test may approve the purchase the gate starts
        /// before the store stand-in answers it unpaid.
        /// </summary>
        public static void PassGateBeforeTheStoreAnswers()
        {
            // Expects exactly three numbers. The third tap runs no frame, unlike Click.
            int[] numbers = GateNumbers();
            Click("_togglesContainer/" + numbers[0]);
            Click("_togglesContainer/" + numbers[1]);
            EventSystem.SimulateClick(Find("_togglesContainer/" + numbers[2]));
        }

        /// <summary>
        /// From the menu: the parents button, the gate passed, then the tab (0 Statistics, 1 Options, 2 More).
        /// </summary>
        public static void OpenParentsHub(int tab)
        {
            Click("OptionsButton");
            PassGate();
            // The tab buttons are named _tabButtons0 to _tabButtons2.
            Click("_tabButtons" + tab);
        }
        #endregion

        #region Scenes
        /// <summary>
        /// Changes the saved model, then starts again on the same Documents as a later launch, the tutorial already seen.
        /// </summary>
        public static void Relaunch(string documents, Action<AppModel> change)
        {
            // Saved before Start resets the engine, so the change is on disk in the same Documents
            // folder when the game starts again.
            change(AppModel.Instance);
            AppModel.Instance.Save();
            // Without this flag a restart would show the first-run tutorial again.
            PlayerPrefs.SetInt("TutorialShown", 1);
            Start(documents);
        }

        /// <summary>
        /// Starts the game, then opens the theme as a menu card does; a returning player has visited it before.
        /// </summary>
        public static ThemeSceneController OpenTheme(string theme, bool returning, string documents = null)
        {
            Start(documents);
            if (returning)
            {
                // Only a returning player gets the theme listed as activated; a first visit leaves
                // the list as the start built it.
                AppModel.Instance.ActivatedThemes = new[] { theme };
            }
            UIManager.LoadLevelImmidiatly(typeof(ThemeSceneController), theme);
            Wait(3);
            return Active<ThemeSceneController>();
        }
        #endregion

        #region Queries
        /// <summary>
        /// The numbers the open parental gate asks for, in order.
        /// </summary>
        public static int[] GateNumbers()
        {
            // For example, "three, seven, one" gives {3, 7, 1}. A word not in the list gives 0.
            string[] words = { "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };
            string question = Find("_questText").GetComponent<UnityEngine.UI.Text>().text;
            return question.Split(',').Select(w => Array.IndexOf(words, w.Trim()) + 1).ToArray();
        }

        /// <summary>
        /// The active object with that name (or path A/B), the newest first.
        /// </summary>
        public static GameObject Find(string name)
        {
            return BookPainter.Player.Program.FindActive(name);
        }

        public static T Active<T>() where T : Component
        {
            // Null when no instance is active.
            return UnityEngine.Object.FindObjectsOfType<T>().LastOrDefault(c => c.gameObject.activeInHierarchy);
        }

        public static string ModelPath
        {
            // Follows persistentDataPath, so it names the model file of the last Start or Prepare.
            get { return Path.Combine(Application.persistentDataPath, "model.xml"); }
        }
        #endregion
    }
}
