/*
 * Finds the scene's InputManager in Start and keeps a reference to it. OnPress receives the
 * pressed state.
 */
using UnityEngine;

namespace Minigame.FireHelicopter
{
    public class UIButtonPress : MonoBehaviour
    {
        private InputManager m_inputManager;

        void Start()
        {
            m_inputManager = FindObjectOfType<InputManager>();
        }

        void OnPress(bool pressed)
        {
        }
    }
}
