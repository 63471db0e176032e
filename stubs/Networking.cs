// Stand-in for UnityEngine.Networking.UnityWebRequest over System.Net.Http.HttpClient, with only what
// EventHandler.Authorise uses: a GET with request headers, sent in the background and awaited by a coroutine.

using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>One web request. SendWebRequest starts it; read the results once the operation is done.</summary>
    public class UnityWebRequest
    {
        static readonly HttpClient s_client = new HttpClient();
        HttpRequestMessage m_message;

        /// <summary>True when the request failed without an answer from the server.</summary>
        public bool isNetworkError { get; private set; }
        /// <summary>The failure's description, or null.</summary>
        public string error { get; private set; }
        /// <summary>The HTTP status code of the answer, or 0.</summary>
        public long responseCode { get; private set; }
        /// <summary>The answer's body.</summary>
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        /// <summary>A GET request for the address.</summary>
        public static UnityWebRequest Get(string url) =>
            new UnityWebRequest { m_message = new HttpRequestMessage(HttpMethod.Get, url) };

        /// <summary>Sets a header sent with the request.</summary>
        public void SetRequestHeader(string name, string value) =>
            m_message.Headers.TryAddWithoutValidation(name, value);

        /// <summary>Starts the request; the operation is done once the answer is in or it failed.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest() =>
            new UnityWebRequestAsyncOperation { m_task = Send() };

        async Task Send()
        {
            try
            {
                using HttpResponseMessage response = await s_client.SendAsync(m_message).ConfigureAwait(false);
                responseCode = (long)response.StatusCode;
                downloadHandler.text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
            catch (System.Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                isNetworkError = true;
                error = e.Message;
            }
        }
    }

    /// <summary>The body of a web request's answer.</summary>
    public class DownloadHandler
    {
        /// <summary>The body as text.</summary>
        public string text { get; internal set; }
    }

    /// <summary>A sent web request, done when its task ends; a coroutine can yield it.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task m_task;

        /// <summary>True once the request has finished, well or badly.</summary>
        public override bool isDone => m_task.IsCompleted;
    }
}
