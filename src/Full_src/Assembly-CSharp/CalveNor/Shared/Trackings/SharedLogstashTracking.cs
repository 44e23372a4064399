/*
 * Sends game events and Unity error logs as JSON objects by HTTP POST to the Logstash address read
 * from the app settings. GetFields builds each event's dictionary, with the action name plus the
 * common device, app and time fields from PopulateFields, which subclasses may extend. Track
 * serializes the dictionary and passes it to the nested Sender component. Sender queues the
 * requests and runs them one after another on a persistent GameObject. Initialize must run before
 * Track, because it creates the sender and reads the URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using UnityEngine.Networking;

namespace CalveNor.Shared.Trackings
{
    /// <summary>
    /// Il tracking verso il server logstash dello studio: ogni evento è un oggetto JSON (l'azione e i suoi campi) mandato
    /// in POST all'indirizzo dell'impostazione Tracking.Logstash, uno alla volta; senza rete o senza server l'evento va perso.
    /// </summary>
    internal abstract class SharedLogstashTracking : ITracking
    {
        /// <summary>
        /// Allowing named float literals lets NaN or Infinity values in fields serialize as strings
        /// instead of making serialization throw.
        /// </summary>
        private static readonly JsonSerializerOptions OPZIONI_JSON = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };

        private string targetUrl;

        private Sender sender;

        private string userId
        {
            get
            {
                return SystemInfo.deviceUniqueIdentifier;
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
            // The URL and sender are set before subscribing to the log, so an error logged right
            // away can already be sent.
            targetUrl = AppSetting.Local.Tracking.Logstash.value;
            var oggetto = new GameObject("LogstashSender");
            // Keeps the sender alive across scene loads, so its running coroutines and queued
            // requests are not stopped.
            GameObject.DontDestroyOnLoad(oggetto);
            sender = oggetto.AddComponent<Sender>();
            // Each call to Initialize adds another handler and another sender, so every logged
            // error would be sent once per call.
            Application.logMessageReceived += HandleUnityLog;
        }

        // Gli errori e le eccezioni del log vanno al server, con dove sono avvenuti
        private void HandleUnityLog(string condition, string stackTrace, LogType type)
        {
            // Only Error, Exception and Assert entries are sent, while Log and Warning entries are
            // ignored.
            if (type != LogType.Error && type != LogType.Exception && type != LogType.Assert) return;
            var fields = GetFields("unity_log");
            fields["log_type"] = type.ToString();
            fields["message"] = condition;
            fields["stack_trace"] = stackTrace;
            Track(fields);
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
            // The action goes in first, so a PopulateFields override that writes "action" would
            // replace it.
            var fields = new Dictionary<string, object> { ["action"] = action };
            PopulateFields(fields);
            return fields;
        }

        private protected void Track(Dictionary<string, object> fields)
        {
            // The dictionary's object values are serialized by their runtime type, and the result
            // is one JSON object per event.
            sender.Send(targetUrl, JsonSerializer.Serialize(fields, OPZIONI_JSON));
        }

        // I campi di ogni evento: chi, quale app e quando
        private protected virtual void PopulateFields(Dictionary<string, object> fields)
        {
            fields["user_id"] = userId;
            fields["app"] = Application.identifier;
            fields["app_version"] = Application.version;
            fields["platform"] = Application.platform.ToString();
            // The round-trip "o" format gives an ISO 8601 UTC time with a trailing Z.
            fields["timestamp"] = DateTime.UtcNow.ToString("o");
        }

        private class Sender : MonoBehaviour
        {
            private static readonly int MAX_QUEUE_SIZE;

            private bool sending;

            private Queue<IEnumerator> queue = new Queue<IEnumerator>();

            // In coda, un invio alla volta; oltre MAX_QUEUE_SIZE eventi in attesa i nuovi si perdono
            internal void Send(string targetUrl, string json)
            {
                // The count covers only waiting requests, since the running one is already
                // dequeued. With 100 waiting, the 101st event is dropped.
                if (queue.Count >= MAX_QUEUE_SIZE) return;
                queue.Enqueue(SendCo(targetUrl, json));
                // The flag keeps a single drain loop running, and a Send made during a drain is
                // picked up by that same loop.
                if (!sending) StartCoroutine(SendQueueCo());
            }

            // Senza rete o senza server la richiesta riporta l'errore e l'evento è perso: l'app va avanti
            private IEnumerator SendCo(string targetUrl, string json)
            {
                yield return UnityWebRequest.Post(targetUrl, json, "application/json").SendWebRequest();
            }

            private IEnumerator SendQueueCo()
            {
                sending = true;
                while (queue.Count > 0)
                    yield return queue.Dequeue();
                sending = false;
            }

            static Sender()
            {
                // Caps the pending requests at 100.
                MAX_QUEUE_SIZE = 100;
            }
        }
    }
}
