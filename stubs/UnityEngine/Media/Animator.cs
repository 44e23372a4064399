// Stand-in for Unity's UnityEngine.Animator (Unity engine): keeps parameters, the state played and its time; animates nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Parameters by name hash, as Unity keys them.
        private Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        private Dictionary<int, int> m_Integers = new Dictionary<int, int>();
        private Dictionary<int, bool> m_Triggers = new Dictionary<int, bool>();

        // The state last played and how far it has run, in state lengths (an empty state lasts 1 s, as in Unity).
        [System.NonSerialized] private int m_StateHash;
        [System.NonSerialized] private float m_NormalizedTime;
        private float m_Speed = 1f;

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            m_Triggers[id] = true;
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }

        public void SetBool(int id, bool value)
        {
            m_Bools[id] = value;
        }

        public void SetInteger(string name, int value)
        {
            SetInteger(StringToHash(name), value);
        }

        public void SetInteger(int id, int value)
        {
            m_Integers[id] = value;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        // Like Unity: starts the state from normalizedTime, or from 0 when none is given.
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_StateHash = stateNameHash;
            m_NormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        // The state last played; its length is that of an empty state, 1 s.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_StateHash, m_NormalizedTime, 1f);
        }

        private void Update()
        {
            m_NormalizedTime += Time.deltaTime * m_Speed;
        }

        // Unity hashes names with CRC-32.
        public static int StringToHash(string name)
        {
            if (name == null) return 0;
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return unchecked((int)~crc);
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly int m_Hash;

        internal AnimatorStateInfo(int hash, float normalizedTime, float length)
        {
            m_Hash = hash;
            this.normalizedTime = normalizedTime;
            this.length = length;
        }

        public float normalizedTime { get; }

        public float length { get; }

        public bool IsName(string name) => Animator.StringToHash(name) == m_Hash;
    }
}
