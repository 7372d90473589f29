// Stand-in for UnityEngine.Networking.UnityWebRequest, UnityWebRequestAsyncOperation, DownloadHandler(Buffer/Script/AudioClip) and UnityWebRequestMultimedia (Unity engine): file:// reads local files (and a request to the content server's placeholder host cdn.example reads the folder the setting GAME_CDN_URL names), http(s) goes to loopback only (on a background task); any other host fails; a request is done on a frame after the one it was sent in.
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

        public byte[] data => GetData();

        public string text
        {
            get
            {
                var bytes = GetData();
                // Always decoded as UTF-8, whatever charset the response names; Unity picks the
                // encoding from the charset in the Content-Type header.
                return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes);
            }
        }

        protected virtual byte[] GetData()
        {
            return received;
        }

        /// <summary>Called on the main thread with the body (here in one piece); the base keeps it.</summary>
        protected virtual bool ReceiveData(byte[] data, int dataLength)
        {
            received = data;
            return true;
        }

        internal void Deliver(byte[] body)
        {
            ReceiveData(body, body.Length);
        }

        public void Dispose()
        {
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    /// <summary>A handler whose subclass takes the data; it keeps none itself, as in Unity.</summary>
    public class DownloadHandlerScript : DownloadHandler
    {
        protected override byte[] GetData()
        {
            return null;
        }

        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            return true;
        }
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

        /// <summary>The clip, named after the URL's file.</summary>
        public AudioClip audioClip
        {
            get
            {
                if (_clip == null && received != null)
                {
                    Uri uri;
                    var path = Uri.TryCreate(_url, UriKind.Absolute, out uri) ? uri.AbsolutePath : _url;
                    _clip = AudioClip.FromBytes(Path.GetFileNameWithoutExtension(path), received, _type);
                }
                return _clip;
            }
        }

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
        static readonly List<UnityWebRequest> InFlight = new List<UnityWebRequest>();

        static UnityWebRequest()
        {
            PlayerLoop.updateHooks += FinishTransfers;
            PlayerLoop.resetHooks += () => InFlight.Clear();
        }

        // Each frame: requests whose transfer is over, sent in an earlier frame, are done.
        static void FinishTransfers()
        {
            foreach (var request in InFlight.ToArray())
            {
                if (request._transfer.IsCompleted && Time.frameCount > request._sentFrame)
                {
                    InFlight.Remove(request);
                    if (request._body != null && request.downloadHandler != null)
                    {
                        request.downloadHandler.Deliver(request._body);
                    }
                    request._operation.Complete();
                }
            }
        }

        readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        Task _transfer;
        UnityWebRequestAsyncOperation _operation;
        int _sentFrame;
        volatile bool _aborted;
        string _error;
        long _responseCode;
        byte[] _body;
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
        /// <summary>
        /// Defaults to false here, so Dispose leaves the handler alone unless this is set; in Unity
        /// it defaults to true.
        /// </summary>
        public bool disposeDownloadHandlerOnDispose { get; set; }
        /// <summary>Seconds; 0 waits as long as it takes.</summary>
        public int timeout { get; set; }

        public void SetRequestHeader(string name, string value)
        {
            // Any name and value are stored, even after the request was sent, and only http(s)
            // requests pass them on; Unity throws for a null or empty name and for a request
            // already sent.
            _headers[name] = value;
        }

        /// <summary>The transfer is over (or failed or was aborted), seen by a frame after the one it was sent in.</summary>
        public bool isDone => _operation != null && _operation.isDone;

        public bool isNetworkError => isDone && (_aborted || _networkError);
        public bool isHttpError => isDone && !isNetworkError && _responseCode >= 400;
        public long responseCode => isDone && !_aborted ? _responseCode : 0;
        public string error => isDone ? (_aborted ? "Request aborted" : _error) : null;
        /// <summary>
        /// Only 0 or 1 here: there is no partial value while the transfer runs, as Unity reports
        /// during a download.
        /// </summary>
        public float downloadProgress => isDone ? 1f : 0f;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call returns the same operation and sends nothing; Unity throws
            // InvalidOperationException for a request that was already sent.
            if (_operation == null)
            {
                _sentFrame = Time.frameCount;
                _operation = new UnityWebRequestAsyncOperation(this);
                _transfer = Start();
                InFlight.Add(this);
            }
            return _operation;
        }

        /// <summary>The older name of SendWebRequest.</summary>
        public UnityWebRequestAsyncOperation Send()
        {
            return SendWebRequest();
        }

        public void Abort()
        {
            if (_operation != null && !isDone)
            {
                _aborted = true;
                InFlight.Remove(this);
                _operation.Complete();
            }
        }

        public void Dispose()
        {
            if (disposeDownloadHandlerOnDispose && downloadHandler != null)
            {
                downloadHandler.Dispose();
            }
        }

        void Fail(string message)
        {
            if (_aborted)
            {
                return;
            }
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
            // The content server's placeholder host is the folder the setting GAME_CDN_URL names (stubs/cdn).
            string cdn = Environment.GetEnvironmentVariable("GAME_CDN_URL");
            if (uri.Host == "cdn.example" && !string.IsNullOrEmpty(cdn))
            {
                uri = new Uri(new Uri(cdn), uri.AbsolutePath.TrimStart('/'));
            }
            if (uri.IsFile)
            {
                // Read at once, so a file request always finishes on the next frame.
                ReadFile(uri.LocalPath);
                return Task.CompletedTask;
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
            if (_aborted)
            {
                return;
            }
            _responseCode = code;
            _body = body;
        }
    }
}
