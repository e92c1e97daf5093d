// Stand-in for the Unity engine: UnityEngine.Networking (UnityWebRequest sends real HTTP through
// HttpClient on a task; a coroutine that yields SendWebRequest() resumes once the answer is in).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>The body sent with a request.</summary>
    public class UploadHandler
    {
        internal byte[] payload;
    }

    /// <summary>Sends the given bytes.</summary>
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) => payload = data;
    }

    /// <summary>Receives the body of the answer.</summary>
    public class DownloadHandler
    {
        internal byte[] bytes;

        public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes);
    }

    /// <summary>Keeps the answer in memory.</summary>
    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    /// <summary>What SendWebRequest returns; done when the answer is in.</summary>
    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) => webRequest = request;

        public UnityWebRequest webRequest { get; }

        internal override bool IsDone() => webRequest.isDone;
    }

    /// <summary>An HTTP request.</summary>
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// One shared client gives every request a fixed 30-second timeout, after which the error
        /// becomes "Request timeout"; Unity's UnityWebRequest has no timeout unless its timeout
        /// property is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Task<(long code, byte[] body, string error)> task;
        bool applied;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; }

        public string method { get; }

        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public long responseCode { get; private set; }

        public string error { get; private set; }

        public bool isDone
        {
            get
            {
                // The stub copies responseCode, error and the body into the request only when
                // something reads isDone, so they keep their first values until then; in Unity
                // they are filled in once the request finishes, whether or not isDone is read.
                if (!applied && task != null && task.IsCompleted)
                {
                    applied = true;
                    (responseCode, byte[] body, error) = task.Result;
                    if (downloadHandler != null)
                    {
                        downloadHandler.bytes = body;
                    }
                }
                return applied;
            }
        }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (task != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent.");
            }
            task = Task.Run(Send);
            lock (Engine.requests)
            {
                Engine.requests.Add(task);
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        async Task<(long, byte[], string)> Send()
        {
            try
            {
                using var message = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler?.payload != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.payload);
                    headers.TryGetValue("Content-Type", out string type);
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", type ?? "application/octet-stream");
                }
                foreach (var h in headers)
                {
                    if (!h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                using HttpResponseMessage answer = await client.SendAsync(message).ConfigureAwait(false);
                byte[] body = await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                int code = (int)answer.StatusCode;
                return (code, body, answer.IsSuccessStatusCode ? null : "HTTP/1.1 " + code + " " + answer.ReasonPhrase);
            }
            catch (Exception e)
            {
                return (0L, null, e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host");
            }
        }

        /// <summary>Nothing to free: the answer lives in managed memory.</summary>
        public void Dispose()
        {
        }
    }
}
