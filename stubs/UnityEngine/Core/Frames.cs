// Stand-in for Unity's player loop (Unity engine): the host drives frames of 1/60 s; scripts get Start, FixedUpdate, Update, LateUpdate, coroutines and Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Frames
    {
        internal enum Phase { Starts = 1, Fixed = 2, Input = 3, Update = 4, Coroutines = 5, LateUpdate = 6, EndOfFrame = 7, Destroy = 8, Outside = 9 }

        /// <summary>Length of one frame in unscaled seconds.</summary>
        public const float FrameTime = 1f / 60f;

        internal static Phase CurrentPhase = Phase.Outside;
        internal static bool InFrame;
        internal static long FixedStepCount;

        /// <summary>Other stand-in areas clear their static state here when Reset runs.</summary>
        internal static event Action ResetHooks;

        sealed class PendingDestroy
        {
            public Object obj;
            public double due;
        }

        static readonly List<PendingDestroy> s_DestroyQueue = new List<PendingDestroy>();

        internal static void QueueDestroy(Object obj, float t)
        {
            s_DestroyQueue.Add(new PendingDestroy { obj = obj, due = Time.timeAsDouble + Math.Max(0f, t) });
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Step()
        {
            if (InFrame) throw new InvalidOperationException("Frames.Step can't run inside a frame.");
            InFrame = true;
            try
            {
                Time.s_FrameCount++;
                // Every frame lasts exactly FrameTime of unscaled time; Unity measures the real
                // time that has passed.
                Time.s_UnscaledDeltaTime = FrameTime;
                Time.s_UnscaledTime += FrameTime;
                Time.s_DeltaTime = FrameTime * Time.timeScale;
                Time.s_Time += Time.s_DeltaTime;

                CurrentPhase = Phase.Starts;
                ProcessDestroyQueue(); // Destroy calls made between frames (e.g. in Awake while a scene was built)
                RunStarts();

                CurrentPhase = Phase.Fixed;
                float fixedDt = Time.fixedDeltaTime;
                int guard = 0;
                // At most 20 fixed steps run in one frame, and then any remaining backlog is
                // dropped. Unity limits catching up through Time.maximumDeltaTime instead.
                while (Time.s_FixedTime + fixedDt <= Time.s_Time + 1e-7 && guard++ < 20)
                {
                    Time.s_FixedTime += fixedDt;
                    Time.s_InFixedStep = true;
                    try
                    {
                        RunStarts();
                        CallAll("FixedUpdate");
                        try { PhysicsWorld.Step(fixedDt); }
                        catch (Exception e) { Debug.LogException(e); }
                        FixedStepCount++;
                        Scheduler.Resume(Phase.Fixed);
                    }
                    finally
                    {
                        Time.s_InFixedStep = false;
                    }
                }
                if (guard >= 20) Time.s_FixedTime = Time.s_Time;

                CurrentPhase = Phase.Input;
                Input.NewFrame();
                MouseEvents.Process();

                CurrentPhase = Phase.Update;
                RunStarts();
                CallAll("Update");

                CurrentPhase = Phase.Coroutines;
                Scheduler.RunInvokes();
                Scheduler.Resume(Phase.Coroutines);

                CurrentPhase = Phase.LateUpdate;
                CallAll("LateUpdate");

                CurrentPhase = Phase.EndOfFrame;
                Scheduler.Resume(Phase.EndOfFrame);

                CurrentPhase = Phase.Destroy;
                ProcessDestroyQueue();
                AsyncOperation.Update();
                SceneManagement.SceneManager.ProcessPendingLoads();
            }
            finally
            {
                Time.s_InFixedStep = false;
                CurrentPhase = Phase.Outside;
                InFrame = false;
            }
        }

        /// <summary>Runs frames for that many seconds (unscaled).</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < n; i++) Step();
        }

        /// <summary>Runs frames until the condition holds (checked before and after each frame) or maxSeconds pass; returns whether it holds.</summary>
        public static bool RunUntil(Func<bool> cond, float maxSeconds)
        {
            if (cond()) return true;
            int n = (int)Math.Ceiling(maxSeconds / FrameTime - 1e-4);
            for (int i = 0; i < n; i++)
            {
                Step();
                if (cond()) return true;
            }
            return false;
        }

        /// <summary>The app goes to the background (true) or comes back (false): every active script gets OnApplicationPause.</summary>
        public static void Pause(bool pause)
        {
            foreach (Behaviour b in Registry.Behaviours.ToArray())
            {
                if (!b.m_Enabled || b.m_Destroyed || !b.m_GameObject.activeInHierarchy) continue;
                foreach (System.Reflection.MethodInfo m in Messages.Find(b.GetType(), "OnApplicationPause"))
                {
                    System.Reflection.ParameterInfo[] p = m.GetParameters();
                    if (p.Length == 1 && p[0].ParameterType == typeof(bool)) { Messages.Invoke(b, m, new object[] { pause }); break; }
                }
            }
        }

        /// <summary>A prefab asset: a GameObject outside every scene that gets no messages; Instantiate makes live copies.
        /// Parent children to it before adding their components.</summary>
        public static GameObject CreatePrefab(string name, params Type[] components)
        {
            GameObject go = new GameObject(name);
            go.m_IsPrefab = true;
            go.m_Scene = null;
            if (components != null)
                foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>Destroys every object and resets time, input, scenes, coroutines, PlayerPrefs cache and the Resources registry.</summary>
        public static void Reset()
        {
            if (InFrame) throw new InvalidOperationException("Frames.Reset can't run inside a frame.");
            Lifecycle.s_Suspend = 0;
            foreach (GameObject go in Registry.GameObjects.ToArray())
                if (!go.m_Destroyed && (go.m_Transform == null || go.m_Transform.m_Parent == null)) Lifecycle.DestroyNow(go);
            foreach (Object o in Object.s_Assets.ToArray()) Lifecycle.DestroyNow(o);
            Registry.GameObjects.Clear();
            Registry.Behaviours.Clear();
            Object.s_Assets.Clear();
            Scheduler.Reset();
            s_DestroyQueue.Clear();
            AsyncOperation.Reset();
            Time.Reset();
            Input.Reset();
            MouseEvents.Reset();
            SceneManagement.SceneManager.Reset();
            Resources.Reset();
            Application.Reset();
            PlayerPrefs.Reset();
            FixedStepCount = 0;
            ResetHooks?.Invoke();
        }

        static void ProcessDestroyQueue()
        {
            if (s_DestroyQueue.Count == 0) return;
            double now = Time.s_Time;
            List<PendingDestroy> due = new List<PendingDestroy>();
            foreach (PendingDestroy p in s_DestroyQueue)
                if (p.due <= now + 1e-9) due.Add(p);
            foreach (PendingDestroy p in due)
            {
                s_DestroyQueue.Remove(p);
                try { Lifecycle.DestroyNow(p.obj); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (Behaviour b in Registry.Behaviours.ToArray())
                {
                    if (b.m_Started || !b.m_Awoken || !b.m_Enabled || b.m_Destroyed || !b.m_GameObject.activeInHierarchy) continue;
                    b.m_Started = true;
                    any = true;
                    Messages.Call(b, "Start");
                }
                if (!any) return;
            }
        }

        static void CallAll(string message)
        {
            foreach (Behaviour b in Registry.Behaviours.ToArray())
            {
                if (!b.m_Started || !b.m_Enabled || b.m_Destroyed || !b.m_GameObject.activeInHierarchy) continue;
                System.Reflection.MethodInfo m = Messages.FindMessage(b.GetType(), message);
                if (m != null) Messages.Invoke(b, m, null);
            }
        }
    }
}
