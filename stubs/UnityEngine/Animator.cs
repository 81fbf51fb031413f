// Stand-in for UnityEngine.Animator (Unity 4 API): no state machine is evaluated. The animator keeps its parameters (bool, float, int,
// trigger; by name or by StringToHash id), its layer weights and the state that Play/CrossFade named, and reports them back;
// no clip lengths are known, so a played state's normalizedTime advances as a one-second clip's would.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum HumanBodyBones
	{
		Hips = 0, LeftUpperLeg = 1, RightUpperLeg = 2, LeftLowerLeg = 3, RightLowerLeg = 4, LeftFoot = 5, RightFoot = 6, Spine = 7, Chest = 8,
		Neck = 9, Head = 10, LeftShoulder = 11, RightShoulder = 12, LeftUpperArm = 13, RightUpperArm = 14, LeftLowerArm = 15, RightLowerArm = 16,
		LeftHand = 17, RightHand = 18, LeftToes = 19, RightToes = 20, LeftEye = 21, RightEye = 22, Jaw = 23
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal int m_Hash;
		internal float m_NormalizedTime;
		internal float m_Length;

		public int nameHash { get { return m_Hash; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }

		public bool IsName(string name)
		{
			int h = Animator.StringToHash(name);
			return h == m_Hash || m_Name != null && h == Animator.StringToHash("Base Layer." + m_Name);
		}

	}

	public class Animator : Behaviour, ITicking
	{
		static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();
		readonly Dictionary<int, object> m_parameters = new Dictionary<int, object>();
		readonly Dictionary<int, float> m_layerWeights = new Dictionary<int, float>();
		readonly Dictionary<int, AnimatorStateInfo> m_states = new Dictionary<int, AnimatorStateInfo>();

		public float speed = 1f;

		// Unity hashes names with CRC-32.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			int hash = (int)~crc;
			lock (s_names) s_names[hash] = name;
			return hash;
		}

		T Get<T>(int id) { object v; return m_parameters.TryGetValue(id, out v) && v is T ? (T)v : default(T); }

		public void SetBool(string name, bool value) { m_parameters[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { m_parameters[id] = value; }
		public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
		public bool GetBool(int id) { return Get<bool>(id); }
		public void SetFloat(string name, float value) { m_parameters[StringToHash(name)] = value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
		public void SetFloat(int id, float value) { m_parameters[id] = value; }
		public void SetFloat(int id, float value, float dampTime, float deltaTime) { SetFloat(id, value); }
		public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
		public float GetFloat(int id) { return Get<float>(id); }
		public void SetInteger(string name, int value) { m_parameters[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_parameters[id] = value; }
		public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
		public int GetInteger(int id) { return Get<int>(id); }
		public void SetTrigger(string name) { SetBool(name, true); }
		public void SetTrigger(int id) { SetBool(id, true); }

		public void SetLayerWeight(int layerIndex, float weight) { m_layerWeights[layerIndex] = weight; }
		public float GetLayerWeight(int layerIndex) { float w; return m_layerWeights.TryGetValue(layerIndex, out w) ? w : layerIndex == 0 ? 1f : 0f; }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			int l = layer < 0 ? 0 : layer;
			m_states[l] = new AnimatorStateInfo { m_Name = stateName, m_Hash = StringToHash(stateName), m_NormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime };
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { AnimatorStateInfo s; m_states.TryGetValue(layerIndex, out s); return s; }

		// No avatar is shipped: a bone is the descendant transform named after it (e.g. "Head"), if there is one.
		public Transform GetBoneTransform(HumanBodyBones humanBoneId)
		{
			string bone = humanBoneId.ToString();
			foreach (Transform t in GetComponentsInChildren<Transform>(true)) if (t.name == bone) return t;
			return null;
		}

		void ITicking.Tick(float deltaTime)
		{
			foreach (int layer in new List<int>(m_states.Keys))
			{
				AnimatorStateInfo s = m_states[layer];
				s.m_NormalizedTime += deltaTime * speed;
				m_states[layer] = s;
			}
		}
	}
}
