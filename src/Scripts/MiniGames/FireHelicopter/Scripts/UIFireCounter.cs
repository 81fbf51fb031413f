/*
 * Shows "extinguished/spawned" from the scene's FireController on the required UILabel, for
 * example "3/8", refreshing every frame. The public field is overwritten in Awake with the
 * controller found. If none is found, the label is left unchanged.
 */
using UnityEngine;

namespace Minigame.FireHelicopter
{
    [RequireComponent(typeof(UILabel))]
    public class UIFireCounter : MonoBehaviour {

        public FireController m_fireController;

        private UILabel label;

        void Awake ()
        {
            label = GetComponent<UILabel>();
            m_fireController = FindObjectOfType(typeof(FireController)) as FireController;
        }

        void Update()
        {
            if (m_fireController != null)
            {
                label.text = m_fireController.TotalExtinguishedFires.ToString() + "/" + m_fireController.TotalSpawnedFires.ToString();
            }
        }
    }
}
