// Stand-in for the identity web service: a small local HTTP server that answers GET
// /identity/v1/users/@me/analytics with the analytics id of the user whose bearer token is sent, and 401 for
// any other token. It listens on the prefix it is given (a loopback address) and counts the requests it gets.
namespace IdentityService
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    public class IdentityServer : IDisposable
    {
        public const string AnalyticsPath = "/identity/v1/users/@me/analytics";

        private readonly HttpListener m_listener = new HttpListener();
        private readonly Dictionary<string, string> m_analyticsIds = new Dictionary<string, string>();
        private readonly string m_prefix;
        private int m_requestCount;

        public IdentityServer(string prefix)
        {
            m_prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
            m_listener.Prefixes.Add(m_prefix);
        }

        public string AnalyticsUrl => m_prefix.TrimEnd('/') + AnalyticsPath;

        public int RequestCount => Volatile.Read(ref m_requestCount);

        public void AddUser(string token, string analyticsId)
        {
            lock (m_analyticsIds)
            {
                m_analyticsIds[token] = analyticsId;
            }
        }

        public void Start()
        {
            m_listener.Start();
            Task.Run(() => Serve());
        }

        public void Stop()
        {
            if (m_listener.IsListening)
            {
                m_listener.Stop();
            }
        }

        public void Dispose()
        {
            Stop();
            m_listener.Close();
        }

        private void Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (Exception) when (!m_listener.IsListening)
                {
                    return;
                }
                Interlocked.Increment(ref m_requestCount);
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            using (HttpListenerResponse response = context.Response)
            {
                // Any other method or path gets 404 with an empty body here; the real identity
                // service serves other paths too.
                if (context.Request.HttpMethod != "GET" || context.Request.Url.AbsolutePath != AnalyticsPath)
                {
                    response.StatusCode = (int)HttpStatusCode.NotFound;
                    return;
                }
                string analyticsId = null;
                string authorization = context.Request.Headers["Authorization"] ?? "";
                if (authorization.StartsWith("Bearer ", StringComparison.Ordinal))
                {
                    lock (m_analyticsIds)
                    {
                        // A token counts only if AddUser stored it, and it never expires here,
                        // unlike a real access token.
                        m_analyticsIds.TryGetValue(authorization.Substring("Bearer ".Length), out analyticsId);
                    }
                }
                if (analyticsId == null)
                {
                    response.StatusCode = (int)HttpStatusCode.Unauthorized;
                    return;
                }
                byte[] body = Encoding.UTF8.GetBytes("{\"analyticsId\":\"" + analyticsId.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"}");
                response.ContentType = "application/json";
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
        }
    }
}
