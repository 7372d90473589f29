// Stand-in for UnityEngine.Networking.UnityWebRequest, UnityWebRequestAsyncOperation, DownloadHandler(Buffer/AudioClip) and UnityWebRequestMultimedia (Unity engine): file:// reads local files, http(s) goes to loopback only; any other host fails at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] received;

        public byte[] data => received;

        public string text => received == null ? null : System.Text.Encoding.UTF8.GetString(received);

        public void Dispose()
        {
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly string _url;
        readonly AudioType _type;
        AudioClip _clip;

        public DownloadHandlerAudioClip(string url, AudioType audioType)
        {
            _url = url;
            _type = audioType;
        }

        public AudioClip audioClip => received == null ? null : (_clip ?? (_clip = AudioClip.FromBytes(Path.GetFileNameWithoutExtension(new Uri(_url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(_url).AbsolutePath : _url), received, _type)));

        public static AudioClip GetContent(UnityWebRequest www)
        {
            var handler = www.downloadHandler as DownloadHandlerAudioClip;
            if (handler == null)
            {
                throw new InvalidOperationException("The request has no DownloadHandlerAudioClip.");
            }
            return handler.audioClip;
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET) { downloadHandler = new DownloadHandlerAudioClip(uri, audioType) };
        }
    }

    /// <summary>Finishes on a frame after the one the request was sent in, once the transfer is over.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        static readonly HttpClient Client = new HttpClient();

        readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        Task _transfer;
        int _sentFrame;
        bool _aborted;
        string _error;
        long _responseCode;
        bool _networkError;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        /// <summary>Seconds; 0 waits as long as it takes.</summary>
        public int timeout { get; set; }

        public void SetRequestHeader(string name, string value)
        {
            _headers[name] = value;
        }

        /// <summary>The transfer is over (or failed or was aborted) and a frame has begun since it was sent.</summary>
        public bool isDone => _aborted || (_transfer != null && _transfer.IsCompleted && Time.frameCount > _sentFrame);

        public bool isNetworkError => isDone && _networkError;
        public bool isHttpError => isDone && !_networkError && _responseCode >= 400;
        public long responseCode => isDone ? _responseCode : 0;
        public string error => isDone ? _error : null;
        public float downloadProgress => isDone ? 1f : 0f;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (_transfer == null)
            {
                _sentFrame = Time.frameCount;
                _transfer = Start();
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        /// <summary>The older name of SendWebRequest.</summary>
        public UnityWebRequestAsyncOperation Send()
        {
            return SendWebRequest();
        }

        public void Abort()
        {
            if (!isDone)
            {
                _aborted = true;
                _networkError = true;
                _error = "Request aborted";
            }
        }

        public void Dispose()
        {
        }

        void Fail(string message)
        {
            _networkError = true;
            _error = message;
        }

        Task Start()
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                Fail("Cannot resolve destination host");
                return Task.CompletedTask;
            }
            if (uri.IsFile)
            {
                return Task.Run(() => ReadFile(uri.LocalPath));
            }
            if ((uri.Scheme == "http" || uri.Scheme == "https") && uri.IsLoopback)
            {
                var request = new HttpRequestMessage(new HttpMethod(method), uri);
                foreach (var header in _headers)
                {
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                return Task.Run(() => Fetch(request));
            }
            // Only this machine is reachable: any other host fails as an unreachable one does.
            Fail("Cannot resolve destination host");
            return Task.CompletedTask;
        }

        void ReadFile(string path)
        {
            try
            {
                var bytes = File.ReadAllBytes(path);
                Receive(200, bytes);
            }
            catch (FileNotFoundException)
            {
                Receive(404, new byte[0]);
                _error = "HTTP/1.1 404 Not Found";
            }
            catch (DirectoryNotFoundException)
            {
                Receive(404, new byte[0]);
                _error = "HTTP/1.1 404 Not Found";
            }
            catch (Exception e)
            {
                Fail("Cannot connect to destination host: " + e.Message);
            }
        }

        void Fetch(HttpRequestMessage request)
        {
            try
            {
                using (var cancel = new System.Threading.CancellationTokenSource())
                {
                    if (timeout > 0)
                    {
                        cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
                    }
                    using (var response = Client.Send(request, cancel.Token))
                    {
                        var body = new MemoryStream();
                        response.Content.ReadAsStream(cancel.Token).CopyTo(body);
                        Receive((long)response.StatusCode, body.ToArray());
                        if ((int)response.StatusCode >= 400)
                        {
                            _error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                Fail("Request timeout");
            }
            catch (Exception e)
            {
                Fail("Cannot connect to destination host: " + e.Message);
            }
        }

        void Receive(long code, byte[] body)
        {
            _responseCode = code;
            if (downloadHandler != null)
            {
                downloadHandler.received = body;
            }
        }
    }
}
