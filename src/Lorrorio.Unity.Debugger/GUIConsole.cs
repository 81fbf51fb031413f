using UnityEngine;

namespace Lorrorio.Unity.Debugger {
    // The console window: Unity's log and the command line.
    public class GUIConsole : GUIScrollWindowBase {
        [SerializeField]
        private KeyCode toggle = KeyCode.BackQuote;

        private Console _console = new Console();
        private LocalCommandLine _commandLine = new LocalCommandLine();
        private string _input = string.Empty;
        private int _historyIndex;
        private bool _autoComplete;
        private bool _snapToEnd;

        private void Awake() {
            RegisterWithSharedGUI();
            UnityConsoleAppender.SetConsole(_console);
        }

        private void OnDestroy() {
            UnregisterFromSharedGUI();
        }

        private void OnGUI() {
            WindowGUI(toggle, DrawRuntimeGUI);
        }

        private void DrawRuntimeGUI() {
            _windowRect = GUILayout.Window(102, new Rect(0, 0, Screen.width, Screen.height / 2), (int id) => {
                _scroll = GUILayout.BeginScrollView(_scroll);
                ViewScroll();
                ConsoleDrawer.Draw(_console, GUI.skin.label);
                GUILayout.EndScrollView();

                _input = CommandLineDrawer.Draw(_commandLine, _input, ref _historyIndex, ref _autoComplete, ref _snapToEnd);
            }, "Console");
        }
    }
}
