/*
 * Serves HTTP on a free loopback port and answers each request from a background loop. The
 * constructor picks the port, starts the listener and then starts Loop. Loop records each request
 * in Requests before handing it to the handler and writing back its reply. Dispose stops the
 * listener, which ends the loop.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace DriverPlugins.Tests
{
  /// <summary>
  /// A local HTTP endpoint on 127.0.0.1 that the tests point cloud SDK clients at; each request is
  /// recorded and answered by the handler the test gives.
  /// </summary>
  sealed class LocalHttpServer : IDisposable
  {
    public sealed class Request
    {
      public string Method;
      public string Path;
      public string Query;
      public WebHeaderCollection Headers = new WebHeaderCollection();
      public string Body;
    }

    readonly HttpListener m_listener = new HttpListener();
    /// <summary>
    /// The handler's body must not be null, since Loop reads its Length.
    /// </summary>
    readonly Func<Request, (int status, string contentType, byte[] body)> m_handler;

    public ConcurrentQueue<Request> Requests { get; } = new ConcurrentQueue<Request>();
    public string Url { get; }

    public LocalHttpServer(Func<Request, (int status, string contentType, byte[] body)> handler)
    {
      m_handler = handler;
      // Port 0 lets the operating system pick a free port; the probe is stopped so HttpListener
      // can bind that port.
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      Url = "http://127.0.0.1:" + port;
      // HttpListener only accepts prefixes that end with a slash.
      m_listener.Prefixes.Add(Url + "/");
      m_listener.Start();
      Task.Run(Loop);
    }

    async Task Loop()
    {
      while (m_listener.IsListening)
      {
        HttpListenerContext ctx;
        try { ctx = await m_listener.GetContextAsync(); } catch { return; }
        var req = new Request { Method = ctx.Request.HttpMethod, Path = ctx.Request.Url.AbsolutePath, Query = ctx.Request.Url.Query };
        foreach (string h in ctx.Request.Headers.AllKeys)
          req.Headers[h] = ctx.Request.Headers[h];
        using (var sr = new StreamReader(ctx.Request.InputStream))
          req.Body = sr.ReadToEnd();
        Requests.Enqueue(req);
        var (status, contentType, body) = m_handler(req);
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = contentType;
        // Setting the length first sends the body with Content-Length rather than chunked.
        ctx.Response.ContentLength64 = body.Length;
        ctx.Response.OutputStream.Write(body, 0, body.Length);
        ctx.Response.Close();
      }
    }

    public void Dispose()
    {
      m_listener.Stop();
      m_listener.Close();
    }
  }
}
