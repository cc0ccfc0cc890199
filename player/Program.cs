/*
 * Drives the game headless from standard input. Main sets the data folders, loads the first scene
 * through UIManager and runs one frame, then hands each input line to Execute until "quit" or end
 * of input. Execute splits a line into a command word and arguments, feeds simulated touches,
 * keys, focus changes, clicks or typed text to the engine, and then runs a frame so the effect is
 * visible to the next command. Click and Type resolve names with FindActive. Tree prints the
 * active hierarchy and the GUI labels of the last frame.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BookPainter.UI.HelperScene;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BookPainter.Player
{
    /// <summary>
    /// Plays the Unity player's part: sets the data folders, loads the first scene,
    /// runs frames and reads input lines until quit or end of input.
    /// </summary>
    public static class Program
    {
        #region Start
        public static void Main(string[] args)
        {
            string documents = Environment.GetEnvironmentVariable("BOOKPAINTER_DOCUMENTS");
            // When BOOKPAINTER_DOCUMENTS is unset or empty, saved data goes to a "Documents"
            // folder under the current working directory, made absolute.
            Application.persistentDataPath = Path.GetFullPath(string.IsNullOrEmpty(documents) ? "Documents" : documents);
            // Read-only assets resolve from the executable's folder, not the working directory.
            Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            Resources.RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

            UIManager.Load(typeof(Helper));
            // One frame runs before the first command is read.
            EngineLoop.RunFrame();

            string line;
            // ReadLine returns null at end of input, which ends the loop just like "quit".
            while ((line = Console.ReadLine()) != null)
            {
                if (!Execute(line.Trim()))
                {
                    break;
                }
            }
        }
        #endregion

        #region Commands
        private static bool Execute(string line)
        {
            // RemoveEmptyEntries lets arguments be separated by several spaces; a blank line
            // yields no parts and is skipped.
            string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return true;
            }
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "wait":
                    // InvariantCulture makes "0.5" parse the same on every system locale.
                    EngineLoop.RunSeconds(float.Parse(parts[1], CultureInfo.InvariantCulture));
                    break;
                case "touch":
                    Input.SimulateTouchDown(ReadPoint(parts));
                    EngineLoop.RunFrame();
                    break;
                case "move":
                    Input.SimulateTouchMove(ReadPoint(parts));
                    EngineLoop.RunFrame();
                    break;
                case "release":
                    Input.SimulateTouchUp();
                    EngineLoop.RunFrame();
                    break;
                case "click":
                    // Substring(6) drops "click " (five letters and a space), so the name keeps
                    // inner spaces, e.g. "click Menu/Play Now" gives "Menu/Play Now".
                    Click(line.Substring(6).Trim());
                    break;
                case "type":
                    // At most three pieces, so the text keeps its spaces: "type Name hello world"
                    // gives Name and "hello world"; without text the field is emptied.
                    string[] typed = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                    Type(typed[1], typed.Length > 2 ? typed[2].Trim() : string.Empty);
                    break;
                case "key":
                    // The argument must be a KeyCode member name; Enum.Parse is case-sensitive
                    // here.
                    Input.SimulateKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), parts[1]));
                    EngineLoop.RunFrame();
                    break;
                case "focus":
                    EngineLoop.SendApplicationFocus(bool.Parse(parts[1]));
                    EngineLoop.RunFrame();
                    break;
                case "tree":
                    // Write, not WriteLine, because Tree already ends every line.
                    Console.Write(Tree());
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
            return true;
        }

        private static Vector2 ReadPoint(string[] parts)
        {
            return new Vector2(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
        }

        private static void Click(string name)
        {
            // A scene object wins over an immediate-mode GUI button with the same label; a frame
            // runs even when nothing matched.
            GameObject target = FindActive(name);
            if (target != null)
            {
                EventSystem.SimulateClick(target);
            }
            else if (GUI.FrameLabels.Contains(name))
            {
                GUI.SimulateButtonClick(name);
            }
            else
            {
                Console.WriteLine("nothing active named " + name);
            }
            EngineLoop.RunFrame();
        }

        private static void Type(string name, string text)
        {
            GameObject target = FindActive(name);
            // No object, or an object without an InputField, both end in the "no input field"
            // message.
            UnityEngine.UI.InputField field = target == null ? null : target.GetComponent<UnityEngine.UI.InputField>();
            if (field != null)
            {
                field.text = text;
            }
            else
            {
                Console.WriteLine("no input field active named " + name);
            }
            EngineLoop.RunFrame();
        }
        #endregion

        #region Objects
        /// <summary>
        /// The active object with that name (or path A/B), the newest first.
        /// </summary>
        public static GameObject FindActive(string name)
        {
            // "A/B" means an object B whose parent is A; a single name matches that name at any
            // depth.
            string[] path = name.Split('/');
            // The first active match in reversed FindObjectsOfType order is returned.
            foreach (Transform transform in UnityEngine.Object.FindObjectsOfType<Transform>().Reverse())
            {
                if (transform.gameObject.activeInHierarchy && Matches(transform, path))
                {
                    return transform.gameObject;
                }
            }
            return null;
        }

        private static bool Matches(Transform transform, string[] path)
        {
            // Walks the path from its last part upward through parents: ["Menu","Play"] matches
            // Play whose parent is Menu, whatever sits above Menu.
            for (int i = path.Length - 1; i >= 0; i--)
            {
                // Running out of parents before the path ends means the path is longer than the
                // chain, so no match.
                if (transform == null || transform.name != path[i])
                {
                    return false;
                }
                transform = transform.parent;
            }
            return true;
        }

        /// <summary>
        /// The active objects as an indented list, with the text of each Text.
        /// </summary>
        public static string Tree()
        {
            StringBuilder builder = new StringBuilder();
            foreach (Transform transform in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                // Only roots start a walk; Append reaches every child.
                if (transform.parent == null)
                {
                    Append(builder, transform, 0);
                }
            }
            foreach (string label in GUI.FrameLabels)
            {
                builder.AppendLine("[GUI] " + label);
            }
            return builder.ToString();
        }

        private static void Append(StringBuilder builder, Transform transform, int depth)
        {
            // An inactive object hides its whole subtree, so the listing shows only objects active
            // in the hierarchy.
            if (!transform.gameObject.activeSelf)
            {
                return;
            }
            // Two spaces of indent per level.
            builder.Append(new string(' ', depth * 2)).Append(transform.name);
            UnityEngine.UI.Text text = transform.GetComponent<UnityEngine.UI.Text>();
            if (text != null && !string.IsNullOrEmpty(text.text))
            {
                // Newlines become spaces so each object stays on one output line.
                builder.Append(" \"").Append(text.text.Replace("\n", " ")).Append('"');
            }
            builder.AppendLine();
            for (int i = 0; i < transform.childCount; i++)
            {
                Append(builder, transform.GetChild(i), depth + 1);
            }
        }
        #endregion
    }
}
