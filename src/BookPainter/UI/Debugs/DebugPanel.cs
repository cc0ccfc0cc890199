/*
 * An on-screen debug console drawn with immediate-mode GUI. At start the panel registers for Unity
 * log callbacks and appends each message to one growing text buffer. It tints its toggle button
 * yellow or red by severity, and it writes the buffer to a per-session file whenever a non-Log
 * message is kept. A small button cycles State through three values, and only in Activate does
 * OnGUI draw the console, which splits the buffer into pages of rows and offers paging, clearing
 * and copying. DebugPanelAttribute links the panel to the diagnostics system: it fetches the
 * singleton on start and destroys its game object on release.
 */
using System;
using System.IO;
using System.Reflection;
using BookPainter.States;
using SyroLio.Core;
using SyroLio.Data;
using SyroLio.Data.Serialization;
using SyroLio.UI;
using SyroLio.UI.Storage;
using UnityEngine;

namespace BookPainter.UI.Debugs
{
    /// <summary>
    /// Diagnostic hook for the panel: OnStart caches the panel singleton and the client version,
    /// OnRelease destroys the panel's game object, and ToString reports the cached version after
    /// the text "Version:".
    /// </summary>
    public class DebugPanelAttribute : SyroLio.UI.Diagnostics.DiagnosticAttribute
    {
        DebugPanel _panel;
        int _version;

        #region implemented abstract members of DiagnosticAttribute

        public override void OnStart()
        {
            _panel = MonoSingleton<DebugPanel>.Instance;

            _version = AppConfig.ClienVersion;
        }

        public override void OnUpdate()
        {

        }

        public override void OnRelease()
        {
            // _panel stays null until OnStart runs, so releasing before that does nothing.
            if (null != _panel)
            {
                UnityEngine.Object.Destroy(_panel.gameObject);
            }
        }

        #endregion

        public override string ToString()
        {
            return "Version:" + _version;
        }
    }

    public class DebugPanel : MonoSingleton<DebugPanel>
    {
        /// <summary>
        /// Used as a row count, not a character count: SplitByCountRows puts this many text rows on
        /// each console page.
        /// </summary>
        const int kMaxCountLogSymbols = 100;

        /// <summary>
        /// The whole log as one string; every kept message is appended to it and Clear resets it to
        /// empty.
        /// </summary>
        string _debugLog = string.Empty;
        /// <summary>
        /// Captured once when the panel is created, so every SaveLogs call in a session writes to
        /// the same file name.
        /// </summary>
        readonly DateTime _sessionTime = DateTime.Now;

        DebugPanelState _state = DebugPanelState.Deactivate;

        DebugPanelPage _currentPage = DebugPanelPage.Console;

        Vector2 _scroll = new Vector2(0f, 0f);

        public enum DebugPanelState
        {
            Deactivate,
            ShowHelpers,
            Activate,
        }

        /// <summary>
        /// Extra object that is active only while State is ShowHelpers; the State setter skips it
        /// while it is null.
        /// </summary>
        GameObject _nguiDebug;
        /// <summary>
        /// _page is the console page on screen; _needMoveToEnd asks the next DrawConsole to jump to
        /// the last page.
        /// </summary>
        int _page = 0;
        bool _needMoveToEnd = false;

        enum DebugPanelPage
        {
            Console,
        }

        GUIStyle _buttonStyle;

        #region implemented abstract members of MonoSingleton
        protected override void Start()
        {
            base.Start();

            // Both the main-thread and the threaded callback point at LogCallback;
            // OnReleaseResources clears both by passing null.
            Application.RegisterLogCallback(LogCallback);
            Application.RegisterLogCallbackThreaded(LogCallback);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            Application.RegisterLogCallback(null);
            Application.RegisterLogCallbackThreaded(null);
        }
        #endregion
        
        /// <summary>
        /// Created lazily because GUI.skin can only be read from inside OnGUI; the copy keeps the
        /// skin's button look with font size 20, and ButtonColor tints this same copy.
        /// </summary>
        private GUIStyle GetButtonStyle()
        {
            if (_buttonStyle == null)
            {
                _buttonStyle = new GUIStyle(GUI.skin.button);
                _buttonStyle.fontSize = 20;
            }
            return _buttonStyle;
        }

        /// <summary>
        /// Text colour of the toggle button, used as a severity light. Until GetButtonStyle has
        /// created the style, the getter reports white and the setter does nothing, so a warning or
        /// error logged before the first OnGUI leaves no tint.
        /// </summary>
        private Color ButtonColor
        {
            get { 
                if (_buttonStyle != null) 
                {
                    return _buttonStyle.normal.textColor;
                }
                return Color.white;
            }
            set { 
                if (_buttonStyle != null) 
                {
                
                    _buttonStyle.normal.textColor = value;
                    _buttonStyle.active.textColor = value;
                    _buttonStyle.focused.textColor = value;
                    _buttonStyle.hover.textColor = value;
                }
            }
        }

        public DebugPanelState State 
        {
            get { return _state; }
            set 
            { 
                // The UI blocker is shown only on the transition into Activate and hidden only on
                // the transition out, so setting the same state twice does not show or hide it
                // again.
                if (_state == DebugPanelState.Activate && value != DebugPanelState.Activate)
                {
                    UIManager.HideBlocker();
                }
                else if (_state != DebugPanelState.Activate && value == DebugPanelState.Activate)
                {
                    UIManager.ShowBlocker();
                }

                _state = value; 
                // Any state change makes the console open on its newest page.
                _needMoveToEnd = true;

                if (null != _nguiDebug)
                    _nguiDebug.SetActive(_state == DebugPanelState.ShowHelpers);
            }
        }

        /// <summary>
        /// Runs for every GUI event. On a 1000-pixel-tall screen the toggle button is 100 wide and
        /// 60 high, with its top at 730, which is 27% of the height above the bottom edge.
        /// </summary>
        void OnGUI()
        {
            float charHeight = 0.05F;

            var buttonHeight = Screen.height * charHeight * 1.2f;
            var buttonWidth = Screen.height * charHeight * 2F;

            if (GUI.Button(new Rect(0, Screen.height - Screen.height * 0.27f, buttonWidth, buttonHeight), "...", GetButtonStyle()))
            {
                // Cycles Deactivate, ShowHelpers, Activate and wraps. The wrap passes through the
                // setter twice: first the out-of-range value, which hides the blocker, then
                // Deactivate.
                ++State;
                if (State > DebugPanelState.Activate)
                {
                    State = DebugPanelState.Deactivate;
                }
            }
                
            if (State == DebugPanelState.ShowHelpers)
            {
                DrawHelpers();
            }

            if (State != DebugPanelState.Activate)
                return;

            var width  = Screen.width;

            var height = Screen.height;

            GUI.Box(new Rect(50, 40, width - (50 + 50), height - 50), "Debug Panel");

            GUILayout.BeginArea(new Rect(60, 60, width - (60 + 60), height - (60 + 140)));

            GUILayout.BeginHorizontal();

            if (GUILayout.Button("Console"))
            {
                _currentPage = DebugPanelPage.Console;
            }

            GUILayout.EndHorizontal();

            GUILayout.EndArea();

            switch (_currentPage)
            {
                case DebugPanelPage.Console:
                    DrawConsole(width, height);
                    break;
            }
        }

        /// <summary>
        /// Receives every Unity log message. Plain Log entries are stored without a stack trace.
        /// Warnings, errors, asserts and exceptions are stored with one, unless their text contains
        /// the serialization-layout message; such a message is left out of the buffer but still
        /// tints the button.
        /// </summary>
        void LogCallback(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Log)
            {
                _debugLog += type.ToString() + ":\n" + condition + "\n";
            }
            else
            {
                var isMessageContainsError = !condition.Contains("A script behaviour has a different serialization layout when loading.");
                if (isMessageContainsError)
                {
                    _debugLog += type.ToString() + ":\n" + condition + "\n" + stackTrace + "\n";
                }


                // Yellow never replaces red, so the button shows the worst severity since the last
                // Clear.
                if (type == LogType.Warning && ButtonColor != Color.red)
                {
                    ButtonColor = Color.yellow;
                }

                if (type != LogType.Log && type != LogType.Warning)
                {
                    ButtonColor = Color.red;
                }

                // The whole buffer is rewritten to the session file after each kept non-Log
                // message, so the file stays current up to the latest warning or error.
                if (isMessageContainsError)
                {
                    SaveLogs();
                }
            }
            // Follows the tail only when the user is already on the last page; if they paged back,
            // new messages do not pull them forward.
            _needMoveToEnd = _page == SplitByCountRows(_debugLog, kMaxCountLogSymbols).Length - 1;
        }

        /// <summary>
        /// Splits on newlines and groups the rows into pages. For example, 250 rows at 100 per page
        /// give ceil(2.5) = 3 pages holding rows 0-99, 100-199 and 200-249, and the last page takes
        /// min(100, 50) = 50 rows. An empty string still yields one empty row, and Max(1, …)
        /// guarantees at least one page, so page 0 can always be indexed.
        /// </summary>
        string[] SplitByCountRows(string strValue, int splitCountRows)
        {
            var rows = strValue.Split('\n');
            int partsCount = (int)Mathf.Ceil(rows.Length/(float)splitCountRows);
            partsCount = Mathf.Max(1,partsCount);
            string[] pages = new string[partsCount];
            for (int i = 0; i < partsCount; i++)
            {
                pages[i] = string.Join("\n", rows, i*splitCountRows, Mathf.Min(splitCountRows, rows.Length - (i*splitCountRows)));
            }
            return pages;
        }

        /// <summary>
        /// Re-splits the whole buffer each time it is drawn, so the page count always matches the
        /// current text.
        /// </summary>
        void DrawConsole(float width, float height)
        {
            GUILayout.BeginArea(new Rect(60, 80, width - 120F, height - 100));
            _scroll = GUILayout.BeginScrollView(_scroll);

            var curValue = SplitByCountRows(_debugLog, kMaxCountLogSymbols);
            if (_needMoveToEnd)
            {
                _needMoveToEnd = false;
                _page = curValue.Length - 1;
            }

            // Clamping is needed because Clear can shrink the buffer to one page while _page still
            // points further on.
            _page = Mathf.Clamp(_page, 0, curValue.Length - 1);
            GUILayout.Label(curValue[_page]);

            GUILayout.EndScrollView();
            GUILayout.EndArea();

            var buttonSize = new {
                width = 80F,
                height = 60F
            };

            // Previous and Next appear only when there is a page in that direction, so they never
            // move _page out of range.
            if (_page > 0 && GUI.Button(new Rect(width - 160F, height - 340F, buttonSize.width, buttonSize.height), "Previous"))
            {
                --_page;
            }

            if (_page < curValue.Length - 1 && GUI.Button(new Rect(width - 160F, height - 240F, buttonSize.width, buttonSize.height), "Next"))
            {
                ++_page;
            }

            if (GUI.Button(new Rect(width - 160F, height - 150F, buttonSize.width, buttonSize.height), "Clear"))
            {
                ButtonColor = Color.white;
                _debugLog = string.Empty;
            }

            if (GUI.Button(new Rect(width - 160F, height - 70F, buttonSize.width, buttonSize.height), "Copy"))
            {
                // Writes the clipboard through GUIUtility's non-public static systemCopyBuffer
                // property, found by reflection.
                var systemCopyBuffer = typeof(GUIUtility).GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.NonPublic);
                systemCopyBuffer.SetValue(null, _debugLog, null);

                SaveLogs();

                // The marker is appended after copying and saving, so it shows in the on-screen
                // log but not in the clipboard or the file.
                _debugLog += "\nCopy success";
            }
        }

        /// <summary>
        /// Writes the whole buffer to a file in the Documents storage folder, creating the folder
        /// if needed. The name comes from the session start date and time, with '/' and ':' turned
        /// into '_'. File.CreateText overwrites an existing file, so each save replaces that
        /// session's file.
        /// </summary>
        public void SaveLogs()
        {
            string path = Config<AppModel, XmlSerializationPolicy>.GetPath(StorageType.Documents);
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            
            path = Path.Combine(path, string.Format("log{0}__({1}).txt", _sessionTime.ToShortDateString().Replace("/", "_"), _sessionTime.ToShortTimeString().Replace(":","_")));

            using (StreamWriter sw = File.CreateText(path)) 
                sw.Write(_debugLog);

            MonoLog.Log(MonoLogChannel.Configs, "Saving log " + path);
        }

        /// <summary>
        /// Places button number i in a grid of columns six slots tall, growing upward from 30% of
        /// the screen height above the bottom. On a 1000-pixel screen the slots are 200 wide and
        /// 100 high. For i = 7 the column is 1 (left edge 210) and the row is 2 from the bottom, so
        /// the button's top is 1000 - 200 - 300 - 20 = 480.
        /// </summary>
        private bool DrawButton(string message, int i)
        {
            float charHeight = 0.05F;

            var buttonHeight = Screen.height * charHeight * 2F;
            var buttonWidth = Screen.height * charHeight * 4F;
            var space = 10F;

            var statsHeight = Screen.height * 0.3F;

            var buttonLeft = Mathf.Floor(i / 6F) * buttonWidth + space * Mathf.Floor(i / 6F);
            i = i - (Mathf.FloorToInt(i / 6F)*6) + 1;

            return GUI.Button(new Rect(buttonLeft, Screen.height - buttonHeight * i - statsHeight - space*i, buttonWidth, buttonHeight), message);
        }

        /// <summary>
        /// Uses the same slot as DrawButton, but the button fills only 1.4 of the slot's 2.0 height
        /// units, leaving room at the bottom of the slot.
        /// </summary>
        private bool DrawHalfSizedButton(string message, int i)
        {
            float charHeight = 0.05F;

            var buttonHeight = Screen.height * charHeight * 2F;
            var buttonHalfHeight = Screen.height * charHeight * 1.4F;
            var buttonWidth = Screen.height * charHeight * 4F;
            var space = 10F;

            var statsHeight = Screen.height * 0.3F;

            var buttonLeft = Mathf.Floor(i / 6F) * buttonWidth + space * Mathf.Floor(i / 6F);
            i = i - (Mathf.FloorToInt(i / 6F)*6) + 1;

            return GUI.Button(new Rect(buttonLeft, Screen.height - buttonHeight * i - statsHeight - space*i, buttonWidth, buttonHalfHeight), message);
        }

        /// <summary>
        /// Editable text field in the lower part of slot i: it starts 1.3 units below the slot top
        /// and is 0.7 units high, so it ends at the slot's bottom edge. Returns the edited text,
        /// which the caller must store to keep the edit.
        /// </summary>
        private string DrawLabel(string message, int i)
        {
            float charHeight = 0.05F;

            var buttonHeight = Screen.height * charHeight * 2F;
            var labelHeight = Screen.height * charHeight * 0.7F;
            var buttonWidth = Screen.height * charHeight * 4F;
            var space = 10F;

            var statsHeight = Screen.height * 0.3F;

            var buttonLeft = Mathf.Floor(i / 6F) * buttonWidth + space * Mathf.Floor(i / 6F);
            i = i - (Mathf.FloorToInt(i / 6F) * 6) + 1;

            return GUI.TextField(new Rect(buttonLeft, Screen.height - buttonHeight * i - statsHeight - space * i + Screen.height * charHeight * 1.3f, buttonWidth, labelHeight), message);
        }

        /// <summary>
        /// Draws per-page helper controls while State is ShowHelpers; the Console case draws
        /// nothing.
        /// </summary>
        private void DrawHelpers()
        {
            switch (_currentPage)
            {
            case DebugPanelPage.Console:
                {
                    break;
                }
            }
        }
    }
}
