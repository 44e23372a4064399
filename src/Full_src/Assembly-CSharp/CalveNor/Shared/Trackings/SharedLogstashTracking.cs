using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.Shared.Trackings
{
    internal abstract class SharedLogstashTracking : ITracking
    {
        private string targetUrl;

        private Sender sender;

        private string userId
        {
            get
            {
                return null;
            }
        }

        public bool trackIfSandboxBroken
        {
            get
            {
                bool result = default(bool);
                return result;
            }
        }

        public virtual void Initialize()
        {
        }

        private void HandleUnityLog(string condition, string stackTrace, LogType type)
        {
        }

        private void OnStartConsent(bool targetedAds)
        {
        }

        private void OnStartSession(int sessionCount)
        {
        }

        private void OnNotificationClick(string key)
        {
        }

        private void OnAdRequest(string network, string adType, string placement)
        {
        }

        private void OnAdOpenDelay(string network, string adType, string placement, float delay)
        {
        }

        private void OnAdLoaded(string network, string adType, string placement, float timeSinceStartup, float loadDuration)
        {
        }

        private void OnAdImpression(string network, string adType, string placement)
        {
        }

        private void OnAdFailedToLoad(string network, string adType, string placement, string error)
        {
        }

        private void OnAdFailedToShow(string network, string adType, string placement, string error)
        {
        }

        private void OnFirebaseInstallState(string state, int initializeCount)
        {
        }

        private void OnRemoteConfigDelay(float delay)
        {
        }

        private protected Dictionary<string, object> GetFields(string action)
        {
            return null;
        }

        private protected void Track(Dictionary<string, object> fields)
        {
        }

        private protected virtual void PopulateFields(Dictionary<string, object> fields)
        {
        }

        private class Sender : MonoBehaviour
        {
            private static readonly int MAX_QUEUE_SIZE;

            private bool sending;

            private Queue<IEnumerator> queue;

            internal void Send(string targetUrl, string json)
            {
            }

            private IEnumerator SendCo(string targetUrl, string json)
            {
                return null;
            }

            private IEnumerator SendQueueCo()
            {
                return null;
            }

            static Sender()
            {
            }
        }
    }
}
