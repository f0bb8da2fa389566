// Stand-in for the engagement service (rte/v1) and the engagement configuration service (egmtconf/v1): a loopback HTTP server that identifies users, keeps sessions, records custom events and answers peeks and configuration queries from the products and engagements it is given.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace EngagementServices
{
    public class EngagementServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly object gate = new object();
        private readonly HashSet<string> sessions = new HashSet<string>();
        private readonly HashSet<string> triggered = new HashSet<string>();
        private readonly Dictionary<string, string> userIds = new Dictionary<string, string>();

        /// <summary>Product keys of the configuration service, by "productName/environment".</summary>
        public Dictionary<string, string> ProductKeys { get; } = new Dictionary<string, string>();

        /// <summary>The events that trigger an engagement, by product key.</summary>
        public Dictionary<string, string[]> Engagements { get; } = new Dictionary<string, string[]>();

        /// <summary>Every custom event received, as "session event".</summary>
        public List<string> Events { get; } = new List<string>();

        /// <summary>Every configuration request received, as "path query".</summary>
        public List<string> ConfigRequests { get; } = new List<string>();

        /// <summary>When set, identify answers OK with an empty body.</summary>
        public bool IdentifyWithoutBody { get; set; }

        public string BaseUrl { get; }

        public EngagementServer(int port)
        {
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string EngagementUrl => BaseUrl + "rte/v1/";

        public string ConfigurationUrl => BaseUrl + "egmtconf/v1/";

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                int status;
                string body;
                lock (gate) { status = Answer(context.Request, out body); }
                var bytes = Encoding.UTF8.GetBytes(body ?? "");
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private int Answer(HttpListenerRequest request, out string body)
        {
            var q = request.QueryString;
            var path = request.Url.AbsolutePath;
            body = "";
            if (path.StartsWith("/egmtconf/v1/"))
            {
                ConfigRequests.Add(path + " " + request.Url.Query);
                var auth = request.Headers["Authorization"];
                if (auth == null || !auth.StartsWith("Bearer ") || auth.Length == 7)
                    return 401;
                if (path.EndsWith("/Product"))
                {
                    if (!ProductKeys.TryGetValue(q["productName"] + "/" + q["environment"], out var key))
                        return 404;
                    body = JsonSerializer.Serialize(key);
                    return 200;
                }
                if (path.EndsWith("/Configuration"))
                {
                    Engagements.TryGetValue(q["applicationId"] ?? "", out var events);
                    body = JsonSerializer.Serialize(events ?? new string[0]);
                    return 200;
                }
                return 404;
            }
            var session = q["s"] ?? "";
            switch (path)
            {
                case "/rte/v1/sdk_command":
                    switch (q["et"])
                    {
                        case "identify":
                            if (IdentifyWithoutBody)
                                return 200;
                            using (var payload = JsonDocument.Parse(q["ep"]))
                            {
                                var user = payload.RootElement.GetProperty("usf").GetProperty("ide").GetString();
                                if (!userIds.TryGetValue(user, out var ai))
                                    userIds[user] = ai = "ai-" + (userIds.Count + 1);
                                body = JsonSerializer.Serialize(new Dictionary<string, string> { { "ai", ai } });
                            }
                            return 200;
                        case "sessionInitialized":
                            sessions.Add(session);
                            body = "{}";
                            return 200;
                        case "custom":
                            if (!sessions.Contains(session))
                                return 400;
                            var name = q["cet"];
                            Events.Add(session + " " + name);
                            if (Engagements.TryGetValue(q["p"] ?? "", out var rules) && rules.Contains(name))
                                triggered.Add(session);
                            body = "{}";
                            return 200;
                    }
                    return 400;
                case "/rte/v1/engagements/peek":
                    return triggered.Contains(session) ? 200 : 204;
                case "/rte/v1/engagement/rules":
                    Engagements.TryGetValue(q["p"] ?? "", out var names);
                    body = JsonSerializer.Serialize(new
                    {
                        customEvents = (names ?? new string[0]).Select(n => new { name = n, properties = new string[0] })
                    });
                    return 200;
            }
            return 404;
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }
}
