// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest (Unity engine): sends the request with System.Net.Http on a background task; the operation finishes on a later frame once the answer (or the network error) is in.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        private const string kHttpVerbGET = "GET";
        private const string kHttpVerbPOST = "POST";

        private static readonly HttpClient s_Client = new HttpClient();

        private string m_Url;
        private bool m_Sent;

        internal UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };
        }

        /// <summary>A POST of the given text as the body, with that content type.</summary>
        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            return new UnityWebRequest(uri, kHttpVerbPOST) { downloadHandler = new DownloadHandlerBuffer(), m_Body = postData, m_ContentType = contentType };
        }

        private string m_Body;
        private string m_ContentType;

        // Like Unity, an address without a scheme is taken as http.
        internal string url
        {
            get => m_Url;
            set => m_Url = value != null && !value.Contains("://") ? "http://" + value : value;
        }

        internal string method { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public Result result { get; private set; } = Result.InProgress;

        public string error { get; private set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Sent) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            m_Sent = true;
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation { webRequest = this };
            Task<Answer> sending = Task.Run(Send);
            WaitForAnswer(operation, sending);
            return operation;
        }

        // Checked once a frame (by the frame loop's pending operations) until the background task has the answer.
        // Frames run faster than real time here, so while the request is out each frame lasts at least a real 1/60 s.
        private void WaitForAnswer(UnityWebRequestAsyncOperation operation, Task<Answer> sending)
        {
            new AsyncOperation(() =>
            {
                if (!sending.Wait(TimeSpan.FromSeconds(1.0 / 60.0)))
                {
                    WaitForAnswer(operation, sending);
                    return;
                }
                Answer answer = sending.Result;
                result = answer.result;
                error = answer.error;
                downloadHandler?.SetData(answer.data);
                operation.Complete();
            });
        }

        private sealed class Answer
        {
            public Result result;
            public string error;
            public byte[] data;
        }

        private async Task<Answer> Send()
        {
            try
            {
                using HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url);
                if (m_Body != null) message.Content = new StringContent(m_Body, Encoding.UTF8, m_ContentType);
                using HttpResponseMessage response = await s_Client.SendAsync(message).ConfigureAwait(false);
                byte[] data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                int code = (int)response.StatusCode;
                if (code >= 400)
                {
                    return new Answer { result = Result.ProtocolError, error = "HTTP/1.1 " + code + " " + response.ReasonPhrase, data = data };
                }
                return new Answer { result = Result.Success, data = data };
            }
            catch (TaskCanceledException)
            {
                return new Answer { result = Result.ConnectionError, error = "Request timeout" };
            }
            catch (Exception e)
            {
                // No server at the address, no network, or an address that is not valid.
                return new Answer { result = Result.ConnectionError, error = e.Message };
            }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class DownloadHandler
    {
        private byte[] m_Data;

        internal void SetData(byte[] data) => m_Data = data;

        public string text => m_Data != null && m_Data.Length > 0 ? Encoding.UTF8.GetString(m_Data) : "";
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public DownloadHandlerBuffer() { }
    }
}
