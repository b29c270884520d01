// Stands in for the Unity engine: WWW and UnityWebRequest, doing real file reads and HTTP GETs on this machine.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    // One read, started at once on a worker thread. Hosts named in EngineHost.HostMap go to the mapped
    // address; any other host that is not this machine is unreachable.
    class WebFetch
    {
        /// <summary>
        /// Every HTTP read gives up after ten seconds and reports a connection error, whereas a
        /// UnityWebRequest has no timeout unless one is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        readonly Task task;
        internal byte[] data = new byte[0];
        internal string error;
        internal long code;

        internal WebFetch(string url)
        {
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                var uri = new Uri(url);
                if (EngineHost.HostMap.TryGetValue(uri.Host, out string address))
                {
                    url = uri.Scheme + "://" + address + uri.PathAndQuery;
                }
                else if (!uri.IsLoopback)
                {
                    error = "Cannot resolve destination host";
                    task = Task.CompletedTask;
                    return;
                }
                task = Task.Run(() => Get(url));
            }
            else
            {
                string path = url.StartsWith("file://") ? url.Substring(7) : url;
                task = Task.Run(() => Read(path));
            }
        }

        internal bool isDone
        {
            get { return task.IsCompleted; }
        }

        internal WebFetch Wait()
        {
            task.Wait();
            return this;
        }

        void Get(string url)
        {
            try
            {
                using (HttpResponseMessage response = client.GetAsync(url).Result)
                {
                    code = (long)response.StatusCode;
                    data = response.Content.ReadAsByteArrayAsync().Result;
                    if (!response.IsSuccessStatusCode)
                    {
                        error = "HTTP/1.1 " + code + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception)
            {
                error = "Cannot connect to destination host";
            }
        }

        void Read(string path)
        {
            if (File.Exists(path))
            {
                data = File.ReadAllBytes(path);
            }
            else
            {
                error = "Cannot connect to destination host";
            }
        }
    }

    public class WWW
    {
        readonly WebFetch fetch;

        public WWW(string url)
        {
            fetch = new WebFetch(url);
        }

        public bool isDone
        {
            get { return fetch.isDone; }
        }

        // These wait for the answer.
        public string error
        {
            get { return fetch.Wait().error; }
        }

        public byte[] bytes
        {
            get { return fetch.Wait().data; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        internal void Wait()
        {
            fetch.Wait();
        }
    }

    public class AsyncOperation
    {
        internal WebFetch fetch;

        public bool isDone
        {
            get { return fetch.isDone; }
        }

        internal void Wait()
        {
            fetch.Wait();
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        readonly string url;
        internal WebFetch fetch;

        public UnityWebRequest(string url)
        {
            this.url = url;
            downloadHandler = new DownloadHandler { request = this };
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        // Nothing native to free here.
        public void Dispose()
        {
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            fetch = new WebFetch(url);
            return new UnityWebRequestAsyncOperation { fetch = fetch, webRequest = this };
        }

        public DownloadHandler downloadHandler { get; }

        // These wait for the answer.
        public string error
        {
            // Blocks until the read ends; in Unity, error does not wait and stays null while the
            // request runs.
            get { return fetch.Wait().error; }
        }

        public bool isNetworkError
        {
            get { return fetch.Wait().error != null && fetch.code == 0; }
        }

        public bool isHttpError
        {
            get { return fetch.Wait().code >= 400; }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class DownloadHandler
    {
        internal UnityWebRequest request;

        public string text
        {
            get { return Encoding.UTF8.GetString(request.fetch.Wait().data); }
        }
    }
}
