// Stand-in for Unity's UnityEngine.AsyncOperation and ResourceRequest (Unity engine): operations that finish on a later frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();

        bool m_IsDone;
        float m_Progress;
        bool m_AllowSceneActivation = true;
        int m_StartFrame;
        internal Action m_Work;
        Action<AsyncOperation> m_Completed;

        public AsyncOperation() { }

        /// <summary>An operation whose work runs on a later frame (at the end of the frame), then it is done.</summary>
        internal AsyncOperation(Action work)
        {
            m_Work = work;
            m_StartFrame = Time.frameCount;
            s_Pending.Add(this);
        }

        public bool isDone => m_IsDone;
        public float progress => m_IsDone ? 1f : m_Progress;
        /// <summary>
        /// Stored only; it never changes when an operation completes here.
        /// </summary>
        public int priority { get; set; }

        public bool allowSceneActivation
        {
            get => m_AllowSceneActivation;
            set => m_AllowSceneActivation = value;
        }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_IsDone) value?.Invoke(this);
                else m_Completed += value;
            }
            remove { m_Completed -= value; }
        }

        internal void Complete()
        {
            if (m_IsDone) return;
            s_Pending.Remove(this);
            try
            {
                m_Work?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            m_IsDone = true;
            m_Progress = 1f;
            Action<AsyncOperation> c = m_Completed;
            m_Completed = null;
            if (c == null) return;
            foreach (Action<AsyncOperation> h in c.GetInvocationList())
            {
                try { h(this); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>Called by the frame loop at the end of each frame.</summary>
        internal static void Update()
        {
            foreach (AsyncOperation op in s_Pending.ToArray())
            {
                // An operation finishes on the first frame after the one that created it, at end
                // of frame, however long its work would take.
                if (Time.frameCount <= op.m_StartFrame) continue;
                if (!op.m_AllowSceneActivation)
                {
                    op.m_Progress = 0.9f;
                    continue;
                }
                op.Complete();
            }
        }

        internal static void Reset() => s_Pending.Clear();
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        public ResourceRequest() { }

        internal ResourceRequest(Func<Object> load) : base(null)
        {
            m_Work = () => m_Asset = load();
        }

        public Object asset
        {
            get
            {
                if (!isDone) Complete();
                return m_Asset;
            }
        }
    }
}
