/*
 * Keeps only one of two on-screen buttons active and moves that role to a side chosen by where a
 * new touch starts. Awake switches the EasyTouch joystick into its NGUI mode for the GUI layer and
 * this object's child UI camera, and OnDestroy undoes those settings. Start activates Side.Left.
 * After that, Update re-picks a side on each touch that begins while neither button is hovered or
 * pressed: it first resets both buttons, then enables one collider and one button state.
 */
using UnityEngine;

namespace Minigame.FireHelicopter {
    public class ButtonPositionHandler : MonoBehaviour {
        [SerializeField]
        private GameObject m_leftButton;

        [SerializeField]
        private GameObject m_rightButton;

        private UIButton m_leftUIButton;

        private UIButton m_rightUIButton;

        private EasyTouch m_joystick;

        private enum Side {
            Right,
            Left
        }

        /// <summary>
        /// Projects world bounds on the z = 0 plane to a GUI rect with a top-left origin.
        /// </summary>
        public Rect BoundsToScreenRect(Bounds bounds) {
            // The (min.x, max.y) corner maps to the upper left on screen because screen y grows
            // upward; the opposite corner gives the width and a positive height.
            Vector3 bottomLeftCorner = Camera.main.WorldToScreenPoint(new Vector3(bounds.min.x, bounds.max.y, 0));
            Vector3 topRightCorner = Camera.main.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.min.y, 0));

            float width = topRightCorner.x - bottomLeftCorner.x;
            float height = bottomLeftCorner.y - topRightCorner.y;

            // Flipping y turns screen space into GUI space; for example, a screen height of 768
            // and a top y of 600 give a rect y of 168.
            return new Rect(bottomLeftCorner.x, Screen.height - bottomLeftCorner.y, width, height);
        }

        private void Awake() {
            m_leftUIButton = m_leftButton.GetComponent<UIButton>();
            m_rightUIButton = m_rightButton.GetComponent<UIButton>();

            m_joystick = FindObjectOfType(typeof(EasyTouch)) as EasyTouch;

            m_joystick.enabledNGuiMode = true;
            // The mask has only the GUI layer's bit set.
            m_joystick.nGUILayers = 1 << LayerMask.NameToLayer("GUI");
            m_joystick.nGUICameras.Add(GetComponentInChildren<UICamera>().camera);
        }

        private void OnDestroy() {
            m_joystick.enabledNGuiMode = false;
            m_joystick.nGUILayers = 0;
            m_joystick.nGUICameras.Clear();
        }

        private void Start() {
            SetColliderStates(Side.Left);
            SetState(Side.Left);
        }

        private void Update() {
            //Kind of an edge case, but if you want to keep the same button while hovering or pressing it don't change side
            if ((m_rightUIButton.state != UIButtonColor.State.Hover && m_rightUIButton.state != UIButtonColor.State.Pressed) 
                    && (m_leftUIButton.state != UIButtonColor.State.Hover && m_leftUIButton.state != UIButtonColor.State.Pressed)) {
                var touchCount = Input.touchCount;
                for (var index = 0; index < touchCount; index++) {
                    var touchPos = Input.GetTouch(index).position;
                    if (Input.GetTouch(index).phase == TouchPhase.Began) {
                        ResetUIProperties();

                        // A touch right of center selects Side.Left and a touch left of center
                        // selects Side.Right; on a 1024-wide screen, x 700 picks Left. If several
                        // touches begin in one frame, the last one decides.
                        Side side = touchPos.x > Screen.width / 2 ? Side.Left : Side.Right;

                        SetState(side);
                        SetColliderStates(side);
                    }
                }
            }
        }

        /// <summary>
        /// Only the selected side's collider stays on, so only that button can be hit.
        /// </summary>
        private void SetColliderStates(Side side) {
            if (side == Side.Left) {
                m_leftButton.collider.enabled = true;
                m_rightButton.collider.enabled = false;
            } else {
                m_rightButton.collider.enabled = true;
                m_leftButton.collider.enabled = false;
            }
        }

        private void SetState(Side side) {
            if (side == Side.Left) {
                m_leftUIButton.SetState(UIButtonColor.State.Normal, true);
                m_rightUIButton.SetState(UIButtonColor.State.Disabled, true);
            } else {
                m_leftUIButton.SetState(UIButtonColor.State.Disabled, true);
                m_rightUIButton.SetState(UIButtonColor.State.Normal, true);
            }
        }

        /// <summary>
        /// Disables both colliders and both buttons before a new side is chosen.
        /// </summary>
        private void ResetUIProperties() {
            m_leftButton.collider.enabled = false;
            m_rightButton.collider.enabled = false;

            m_leftUIButton.SetState(UIButtonColor.State.Disabled, true);
            m_rightUIButton.SetState(UIButtonColor.State.Disabled, true);
        }
    }
}
