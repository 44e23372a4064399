// Stand-in for Firebase's Firebase.Extensions.TaskExtension (Firebase Unity SDK): runs a task's continuation on the main thread, on a frame after the task is done.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation)
        {
            var done = new TaskCompletionSource<bool>();
            RunWhenDone(task, () =>
            {
                try { continuation(task); done.SetResult(true); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task;
        }

        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            var done = new TaskCompletionSource<bool>();
            RunWhenDone(task, () =>
            {
                try { continuation(task); done.SetResult(true); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task;
        }

        // Looks at the task once a frame, from the frame loop, and runs "action" there once the task is done.
        static void RunWhenDone(Task task, Action action)
        {
            new AsyncOperation(() =>
            {
                if (task.IsCompleted) action();
                else RunWhenDone(task, action);
            });
        }
    }
}
