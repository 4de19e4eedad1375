/*
 * Receives Oracle Cloud notification callbacks over HTTP and refreshes cached configuration for
 * the provider URLs being watched. AddProviderUrl files each URL under its listener resource id
 * and its listener prefix, and starts the HttpListener on first use. RemoveProviderUrl undoes both
 * mappings. One background loop accepts requests; for each request it reads the body into
 * ProcessMessage and then sends an empty reply. A message with a confirmation URL confirms a
 * subscription by POSTing to that address, and an object-storage event passes its resource id to
 * UpdateCache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;

namespace Oracle.ManagedDataAccess.Oci
{
    /// <summary>
    /// The listener, HTTP client, task set and loop task are static, so every instance shares them.
    /// </summary>
    internal class OciWatcher : AbstractURLWatcher
    {
        internal const string HTTP_PREFIX = "http://";
        internal const string HTTPS_PREFIX = "https://";
        private const string OCI_NOTIF_EVENTTYPE = "eventType";
        private const string OCI_NOTIF_EVENTTYPE_OBJECTSTORAGE = "com.oraclecloud.objectstorage";
        private const string OCI_NOTIF_CONFIRMATIONURL = "ConfirmationURL";
        /// <summary>
        /// The leading dot means a bare "oraclecloud.com" host fails the suffix test, while
        /// "x.oraclecloud.com" passes it.
        /// </summary>
        private const string OCI_NOTIF_CONFIRMATIONURL_DOMAIN = ".oraclecloud.com";
        private const string OCI_NOTIF_SOURCE = "source";
        private const string OCI_NOTIF_SOURCE_OBJECTSTORAGE = "ObjectStorage";
        private const string OCI_NOTIF_DATA = "data";
        private const string OCI_NOTIF_RESOURCEID = "resourceId";
        private static HttpListener? m_httpListener;
        private static HttpClient? m_httpClient;
        /// <summary>
        /// Maps each listener prefix to the resource ids registered under it, so the prefix leaves
        /// the listener only when its last id is removed.
        /// </summary>
        private Dictionary<string, HashSet<string>> m_listenerPrefixToResourceId;
        /// <summary>
        /// Holds the pending accept task and every in-flight request pipeline, and the loop waits
        /// on whichever of these finishes first.
        /// </summary>
        private static HashSet<Task> m_processingTasks;
        /// <summary>
        /// Stays null until the first Start, so later calls to Start never begin a second accept
        /// loop.
        /// </summary>
        private static Task m_handleConnectionsAsyncTask;
        private CancellationTokenSource m_cancellationTokenSource;

        internal OciWatcher(UrlProviderCache cache) : base(cache)
        {
            m_httpListener = new HttpListener();
            m_listenerPrefixToResourceId = new Dictionary<string, HashSet<string>>();
            m_processingTasks = new HashSet<Task>();
            m_cancellationTokenSource = new CancellationTokenSource();
        }

        ~OciWatcher()
        {
            Stop();
        }

        /// <summary>
        /// Non-OCI URLs and URLs without EVENT_LISTENER_PATH metadata are skipped silently. Two
        /// URLs that share a prefix but have different resource ids add that prefix once and put
        /// both ids in its set.
        /// </summary>
        public override void AddProviderUrl(ProviderUrl providerUrl)
        {
            if (providerUrl.ProviderType != UrlProviderType.OCI)
                return;
            OciConfigUrl ociConfigUrl = (OciConfigUrl)providerUrl;
            if (!providerUrl.m_changeNotificationMeta.ContainsKey("EVENT_LISTENER_PATH"))
                return;
            try
            {
                string eventPath = ociConfigUrl.ListenerResourceId;
                string listenerPrefix = ociConfigUrl.ListenerPrefix;

                // The base map is keyed by resource id, the same string that a notification later
                // passes to UpdateCache.
                if (!m_watchedConfigUrls.ContainsKey(eventPath))
                    m_watchedConfigUrls[eventPath] = new HashSet<ProviderUrl>();
                m_watchedConfigUrls[eventPath].Add(providerUrl);

                if (!m_listenerPrefixToResourceId.ContainsKey(listenerPrefix))
                {
                    m_listenerPrefixToResourceId[listenerPrefix] = new HashSet<string>();
                    m_httpListener!.Prefixes.Add(listenerPrefix);
                }
                m_listenerPrefixToResourceId[listenerPrefix].Add(eventPath);
                if (!m_httpListener!.Prefixes.Contains(listenerPrefix))
                    m_httpListener.Prefixes.Add(listenerPrefix);


                // Once the listener is running, later calls only add prefixes to it.
                if (!m_httpListener!.IsListening)
                {
                    Start();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// A prefix is dropped only when no resource id is left under it, and the listener keeps
        /// running either way.
        /// </summary>
        public override void RemoveProviderUrl(ProviderUrl providerUrl)
        {
            if (!IsProviderUrlWatched(providerUrl))
                return;
            string eventPath = ((OciConfigUrl)providerUrl).ListenerResourceId;
            string listenerPrefix = ((OciConfigUrl)providerUrl).ListenerPrefix;

            if (m_listenerPrefixToResourceId.ContainsKey(listenerPrefix))
            {
                m_listenerPrefixToResourceId[listenerPrefix].Remove(eventPath);
                if (m_listenerPrefixToResourceId[listenerPrefix].Count == 0)
                {
                    m_httpListener!.Prefixes.Remove(listenerPrefix);
                }
            }
            m_watchedConfigUrls[eventPath].Remove(providerUrl);
        }

        /// <summary>
        /// This uses the same filter as AddProviderUrl, so any URL that AddProviderUrl would skip
        /// returns false here, and RemoveProviderUrl then does nothing.
        /// </summary>
        public override bool IsProviderUrlWatched(ProviderUrl providerUrl)
        {
            if (providerUrl.ProviderType != UrlProviderType.OCI ||
                !providerUrl.m_changeNotificationMeta.ContainsKey("EVENT_LISTENER_PATH"))
                return false;
            string eventPath = ((OciConfigUrl)providerUrl).ListenerResourceId;
            return m_watchedConfigUrls.ContainsKey(eventPath) && m_watchedConfigUrls[eventPath].Contains(providerUrl);
        }

        private void Start()
        {
            m_httpListener!.Start();
            foreach (string prefix in m_httpListener.Prefixes)
                Console.WriteLine("Listening for connections on {0}", prefix);

            if (m_handleConnectionsAsyncTask == null)
            {
                m_handleConnectionsAsyncTask = StartProcessingAsync(m_cancellationTokenSource.Token);
            }
        }

        /// <summary>
        /// Cancellation comes first so the loop exits at its next check. Each pending task then
        /// gets up to 10 seconds, so three pending tasks plus the loop can block for up to 40
        /// seconds. After that the listener is closed and the client disposed.
        /// </summary>
        private void Stop()
        {
            m_cancellationTokenSource.Cancel();
            foreach (var task in new List<Task>(m_processingTasks))
            {
                task.Wait(TimeSpan.FromSeconds(10));
                m_processingTasks.Remove(task);
            }
            if (m_handleConnectionsAsyncTask != null)
            {
                m_handleConnectionsAsyncTask.Wait(TimeSpan.FromSeconds(10));
            }
            m_httpListener!.Stop();
            m_httpListener.Close();
            if (m_httpClient != null)
            {
                m_httpClient.Dispose();
            }
        }

        /// <summary>
        /// The loop seeds one accept task. Each time an accept completes, it queues that request's
        /// pipeline and a fresh accept, so one accept is always pending. A finished pipeline is
        /// only removed from the set. The token is checked only after some task completes, and any
        /// exception ends the loop silently.
        /// </summary>
        private async Task StartProcessingAsync(CancellationToken token)
        {
            try
            {
                m_processingTasks.Add(m_httpListener!.GetContextAsync());
                while (!token.IsCancellationRequested)
                {
                    Task task = await Task.WhenAny(m_processingTasks);
                    m_processingTasks.Remove(task);
                    if (task is Task<HttpListenerContext>)
                    {
                        HttpListenerContext context = ((Task<HttpListenerContext>)task).Result;
                        // The response step is chained with ContinueWith and no options, so it
                        // runs even if reading or handling the request faulted.
                        m_processingTasks.Add(ProcessRequestAsync(context, token)
                            .ContinueWith(_ => ProcessResponseAsync(context, token)).Unwrap());
                        m_processingTasks.Add(m_httpListener.GetContextAsync());
                    }
                }
            }
            catch
            {
                // Ignore exceptions
            }
        }

        /// <summary>
        /// The whole body is read as text and handled before the reader closes, and the response is
        /// sent only after this task ends.
        /// </summary>
        private async Task ProcessRequestAsync(HttpListenerContext context, CancellationToken token)
        {
            HttpListenerRequest request = context.Request;
            var body = request.InputStream;
            StreamReader reader = new StreamReader(body);
            string message = await reader.ReadToEndAsync();
            ProcessMessage(message);
            reader.Close();
        }

        /// <summary>
        /// The reply has a zero-length body, and closing the response sends it to the caller.
        /// </summary>
        private async Task ProcessResponseAsync(HttpListenerContext context, CancellationToken token)
        {
            HttpListenerResponse response = context.Response;
            byte[] buffer = Encoding.UTF8.GetBytes("");
            response.ContentType = "text/plain";
            response.ContentEncoding = Encoding.UTF8;
            response.ContentLength64 = buffer.Length;
            await response.OutputStream.WriteAsync(buffer, 0, buffer.Length, token);
            response.OutputStream.Close();
            response.Close();
        }

        /// <summary>
        /// An empty message, text that will not parse, or a JSON null is ignored without error.
        /// </summary>
        protected override void ProcessMessage(string message)
        {
            if (string.IsNullOrEmpty(message))
                return;
            JsonNode? json = null;
            try
            {
                json = JsonNode.Parse(message);
                if (json == null)
                    return;
            }
            catch (Exception)
            {
                return;
            }
            JsonObject jsonObject = json.AsObject();
            // A confirmation URL takes precedence, so a message that carries both keys is never
            // treated as an event.
            if (jsonObject.ContainsKey(OCI_NOTIF_CONFIRMATIONURL))
            {
                ProcessConfirmation(jsonObject);
            }
            else if (jsonObject.TryGetPropertyValue(OCI_NOTIF_EVENTTYPE, out var value) &&
                value.ToString().StartsWith(OCI_NOTIF_EVENTTYPE_OBJECTSTORAGE))
            {
                ProcessNotification(jsonObject);
            }
        }

        /// <summary>
        /// Returns true only when the POST gets a 200 reply, but ProcessMessage discards the
        /// result. The call blocks the request thread until the reply arrives.
        /// </summary>
        private bool ProcessConfirmation(JsonObject messageJson)
        {
            string? confirmationUrl = messageJson[OCI_NOTIF_CONFIRMATIONURL]!.ToString();
            // Only the notification service's confirmation address is posted to: HTTPS on the OCI domain.
            if (confirmationUrl == null || !Uri.TryCreate(confirmationUrl, UriKind.Absolute, out Uri? uri) || uri.Scheme != Uri.UriSchemeHttps ||
                !uri.Host.EndsWith(OCI_NOTIF_CONFIRMATIONURL_DOMAIN, StringComparison.OrdinalIgnoreCase))
                return false;
            // One client is created on first confirmation and reused for all later ones.
            if (m_httpClient == null)
            {
                m_httpClient = new HttpClient();
            }
            var content = new StringContent("");
            var response = m_httpClient.PostAsync(confirmationUrl, content).GetAwaiter().GetResult();
            return response.StatusCode == HttpStatusCode.OK;
        }

        /// <summary>
        /// The source must equal ObjectStorage exactly, and data must hold a resourceId. That id is
        /// the same key AddProviderUrl took from ListenerResourceId, so UpdateCache reaches the
        /// matching URLs.
        /// </summary>
        private bool ProcessNotification(JsonObject messageJson)
        {
            if (!messageJson.TryGetPropertyValue(OCI_NOTIF_SOURCE, out var source) ||
                source.ToString() != OCI_NOTIF_SOURCE_OBJECTSTORAGE ||
                !messageJson.TryGetPropertyValue(OCI_NOTIF_DATA, out var data) ||
                data[OCI_NOTIF_RESOURCEID] == null)
            {
                return false;
            }
            string eventPath = data[OCI_NOTIF_RESOURCEID]!.ToString();
            UpdateCache(eventPath);
            return true;
        }
    }
}
