using System;
using System.IO;
using System.Linq;
using BookPainter.UI.HelperScene;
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
            Prepare(documents);
            UIManager.Load(typeof(Helper));
            Wait(seconds);
            return Application.persistentDataPath;
        }

        /// <summary>
        /// Resets the engine and points it at the Documents folder without loading a scene.
        /// </summary>
        public static string Prepare(string documents = null)
        {
            EngineLoop.Reset();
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

        public static void Touch(float x, float y)
        {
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
            string[] words = { "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };
            string question = Find("_questText").GetComponent<UnityEngine.UI.Text>().text;
            foreach (string word in question.Split(','))
            {
                Click("_togglesContainer/" + (Array.IndexOf(words, word.Trim()) + 1));
            }
            Wait(0.5f);
        }
        #endregion

        #region Queries
        /// <summary>
        /// The active object with that name (or path A/B), the newest first.
        /// </summary>
        public static GameObject Find(string name)
        {
            return BookPainter.Player.Program.FindActive(name);
        }

        public static T Active<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>().LastOrDefault(c => c.gameObject.activeInHierarchy);
        }

        public static string ModelPath
        {
            get { return Path.Combine(Application.persistentDataPath, "model.xml"); }
        }
        #endregion
    }
}
