using UnityEngine;

namespace Lorrorio.Unity.Debugger {
    // A debugger window: its visibility, focus, rect and scroll, known to DebuggerSharedGUI.
    public abstract class GUIScrollWindowBase : MonoBehaviour {
        protected bool _visible;
        protected bool _focused;
        protected Rect _windowRect;
        protected Vector2 _scroll;

        public bool visible {
            get {
                return _visible;
            }
        }

        public Rect windowRect {
            get {
                return _windowRect;
            }
        }

        protected void RegisterWithSharedGUI() {
            DebuggerSharedGUI.RegisterGUIWindow(this);
        }

        protected void UnregisterFromSharedGUI() {
            DebuggerSharedGUI.UnRegisterGUIWindow(this);
        }

        protected GUISkin GetSharedSkin() {
            return DebuggerSharedGUI.GetSkinInstance();
        }

        public void SetVisible(bool show) {
            _visible = show;
        }

        // Draws the window while it is visible (a click inside focuses it); its key shows or hides it.
        protected void WindowGUI(KeyCode toggle, System.Action drawWindow) {
            if(_visible) {
                if(Event.current.button == 0 && Event.current.type == EventType.mouseDown) {
                    _focused = _windowRect.Contains(DebuggerSharedGUI.MousePosition);
                }
                drawWindow();
            }
            else {
                _focused = false;
            }

            if(Event.current.type == EventType.keyDown && Event.current.keyCode == toggle) {
                SetVisible(!_visible);
            }
        }

        // On a device the view scrolls by dragging a finger over the focused window.
        protected void ViewScroll() {
            if(_focused && Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved) {
                _scroll.y += Input.GetTouch(0).deltaPosition.y;
            }
        }
    }
}
