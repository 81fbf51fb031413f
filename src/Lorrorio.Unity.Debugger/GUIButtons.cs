using UnityEngine;
using System.Collections.Generic;

namespace Lorrorio.Unity.Debugger {
    // The command panel window: a button per CommandPanel group and command; a command button runs its command.
    public class GUIButtons : GUIScrollWindowBase {
        [SerializeField]
        private KeyCode toggle = KeyCode.F1;

        private LocalCommandLine _commandLine = new LocalCommandLine();
        private CommandPanel.Group _group;

        private void Awake() {
            RegisterWithSharedGUI();
        }

        private void OnDestroy() {
            UnregisterFromSharedGUI();
        }

        private void OnGUI() {
            WindowGUI(toggle, DrawRuntimeGUI);
        }

        private void DrawRuntimeGUI() {
            if (_group == null) {
                _group = CommandPanel.GetRoot();
            }

            CommandPanel.Group group = _group;
            _windowRect = GUILayout.Window(103, new Rect(0, 0, Screen.width / 2, Screen.height), (int id) => {
                _scroll = GUILayout.BeginScrollView(_scroll, GUILayout.MaxWidth(Screen.width / 2));
                ViewScroll();

                if (group.parent != null && GUILayout.Button("..")) {
                    _group = group.parent;
                }

                for (int i = 0; i < group.children.Count; i++) {
                    if (GUILayout.Button(group.children[i].name)) {
                        _group = group.children[i];
                    }
                }

                foreach (KeyValuePair<string, string> command in new List<KeyValuePair<string, string>>(group.commands)) {
                    if (GUILayout.Button(command.Key)) {
                        _commandLine.Execute(command.Value);
                    }
                }

                GUILayout.EndScrollView();
            }, group.path);
        }
    }
}
