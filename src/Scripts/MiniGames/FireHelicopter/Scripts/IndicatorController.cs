/*
 * Keeps one off-screen indicator per target object, created on "CreateIndicator" and destroyed on
 * "DestroyIndicator". Each indicator is parented under this object and given the Player-tagged
 * object and the target. Every frame, an indicator is shown only while Enabled is true and its
 * target is outside the viewport as judged by MathUtil.IsInViewport. Enabled starts false, so
 * indicators stay hidden until something sets it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Minigame.FireHelicopter
{
	public class IndicatorController : MonoBehaviour 
	{
		private const string kCreateIndicatorMessageKey = "CreateIndicator";
		private const string kDestroyIndicatorMessageKey = "DestroyIndicator";
		private const string kPlayerTag = "Player";

		[SerializeField]
		private GameObject 				m_fireIndicatorPrefab;
        [SerializeField]
        private GameObject              m_waterIndicatorPrefab;

		private GameObject 				m_player;

        private bool                    m_enabled;

        public bool Enabled
        {
            get
            {
                return m_enabled;
            }
            set
            {
                m_enabled = value;
            }
        }

        /// <summary>
        /// The dictionary is keyed by target, and Dictionary.Add throws if the same target is
        /// registered twice.
        /// </summary>
        private Dictionary<GameObject, GameObject>	m_indicators = new Dictionary<GameObject, GameObject>();

        void Awake() 
        {
            Messenger<GameObject, IndicatorType>.AddListener(kCreateIndicatorMessageKey, OnCreateIndicator);
            Messenger<GameObject>.AddListener(kDestroyIndicatorMessageKey, OnDestroyIndicator);

            // The player is looked up only once here, so it must exist by Awake.
            m_player = GameObject.FindWithTag(kPlayerTag);
        }

        void OnDestroy ()
        {
            Messenger<GameObject, IndicatorType>.RemoveListener(kCreateIndicatorMessageKey, OnCreateIndicator);
            Messenger<GameObject>.RemoveListener(kDestroyIndicatorMessageKey, OnDestroyIndicator);
        }
        
        void Update () 
        {
            foreach (KeyValuePair<GameObject, GameObject> indicator in m_indicators)
            {
                // The loop reads each key's transform, so targets need a DestroyIndicator message
                // before they are destroyed.
                if(MathUtil.IsInViewport(indicator.Key.transform.position) || !m_enabled)
                { 
                    indicator.Value.SetActive(false);
                }
                else
                { 
                    indicator.Value.SetActive(true);
                }
            }
        }

        private GameObject GetPrefabForType(IndicatorType type)
        {
            switch(type)
            {
                case IndicatorType.Fire:
                return m_fireIndicatorPrefab;

                case IndicatorType.Water:
                return m_waterIndicatorPrefab;

                // Unknown types yield null, which cannot be instantiated, so only Fire and Water
                // work.
                default:
                return null;
            }
        }

		private void OnCreateIndicator(GameObject target, IndicatorType type)
		{
            GameObject indicatorPrefab = GetPrefabForType(type);
            
			GameObject indicatorInstance = Instantiate(indicatorPrefab) as GameObject;
			indicatorInstance.transform.parent = transform;
            // Reparenting through transform.parent keeps the world scale. Restoring the prefab's
            // local scale gives the indicator its authored size under this parent.
            indicatorInstance.transform.localScale = indicatorPrefab.transform.localScale;

			indicatorInstance.GetComponent<OffScreenIndicator>().player = m_player.transform;
			indicatorInstance.GetComponent<OffScreenIndicator>().target = target.transform;

			m_indicators.Add(target, indicatorInstance);
		}

		private void OnDestroyIndicator(GameObject target)
		{
			GameObject indicatorToDestroy = null;
			// Unknown targets are ignored, so a second destroy for the same target does nothing.
			if (!m_indicators.TryGetValue(target, out indicatorToDestroy))
			{
				return;
			}

			Destroy(indicatorToDestroy);
			m_indicators.Remove(target);
		}
	}
}
