// Stand-in for the web app bridge library: a small HTTP server on the loopback (HttpListener) that serves each
// registered web app from the web app folder under /<appId>/ and passes messages both ways:
//   GET  /<appId>/bridge/connect           the page is connected: the app's handler gets OnConnectionReady
//   POST /<appId>/bridge/message?name=N     the body reaches the handler as a message N (OnMessageReceived)
//   POST /<appId>/bridge/command?id=C       the body reaches the handler as the arguments of command C (OnCommand)
//   GET  /<appId>/bridge/messages           what .NET sent through the app's dispatcher since the last call, as JSON
// Anything else under /<appId>/ is a file of the folder (index.html for the folder itself), 404 when missing.
namespace WebAppBridge
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;
    using WebAppBridge.Data;
    using WebAppBridge.Messaging;

    public class AppBridge
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly Dictionary<string, WebService> m_services = new Dictionary<string, WebService>(StringComparer.OrdinalIgnoreCase);
        private readonly string m_webAppDirectory;
        private readonly string m_host;
        private readonly int m_port;

        public AppBridge(string webAppDirectory, string hostName, int port)
        {
            m_webAppDirectory = Path.GetFullPath(string.IsNullOrEmpty(webAppDirectory) ? "." : webAppDirectory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            m_host = string.IsNullOrEmpty(hostName) ? "localhost" : hostName;
            m_port = port;
            m_listener.Prefixes.Add("http://" + m_host + ":" + port + "/");
        }

        public string GetAppUrl(string appId) => "http://" + m_host + ":" + m_port + "/" + appId + "/";

        public string GetAppUrl(string appId, string endpoint) => GetAppUrl(appId) + (endpoint ?? string.Empty).TrimStart('/');

        public bool IsRunning() => m_listener.IsListening;

        public IMessageDispatcher RegisterWebService(string appId, IMessageHandler handler)
        {
            lock (m_services)
            {
                var service = new WebService(handler);
                m_services[appId] = service;
                return service;
            }
        }

        public void Start()
        {
            m_listener.Start();
            Task.Run(() => Serve());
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
                Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            using (HttpListenerResponse response = context.Response)
            {
                string[] parts = context.Request.Url.AbsolutePath.TrimStart('/').Split(new[] { '/' }, 2);
                WebService service;
                lock (m_services)
                {
                    m_services.TryGetValue(parts[0], out service);
                }
                if (service == null)
                {
                    response.StatusCode = (int)HttpStatusCode.NotFound;
                    return;
                }
                string rest = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : string.Empty;
                try
                {
                    if (rest.StartsWith("bridge/", StringComparison.Ordinal))
                        Bridge(service, rest.Substring("bridge/".Length), context.Request, response);
                    else
                        ServeFile(rest, response);
                }
                catch (Exception e)
                {
                    response.StatusCode = (int)HttpStatusCode.InternalServerError;
                    Write(response, "text/plain", e.Message);
                }
            }
        }

        private static void Bridge(WebService service, string call, HttpListenerRequest request, HttpListenerResponse response)
        {
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            switch (request.HttpMethod + " " + call)
            {
                case "GET connect":
                    service.Handler.OnConnectionReady();
                    response.StatusCode = (int)HttpStatusCode.NoContent;
                    break;
                case "POST message":
                    service.Handler.OnMessageReceived(new Message(request.QueryString["name"], body));
                    response.StatusCode = (int)HttpStatusCode.NoContent;
                    break;
                case "POST command":
                    service.Handler.OnCommand(request.QueryString["id"], body);
                    response.StatusCode = (int)HttpStatusCode.NoContent;
                    break;
                case "GET messages":
                    Write(response, "application/json", service.TakeSentAsJson());
                    break;
                default:
                    response.StatusCode = (int)HttpStatusCode.NotFound;
                    break;
            }
        }

        private void ServeFile(string relativePath, HttpListenerResponse response)
        {
            string path = Path.GetFullPath(Path.Combine(m_webAppDirectory, relativePath.Length == 0 ? "index.html" : relativePath));
            if (Directory.Exists(path))
                path = Path.Combine(path, "index.html");
            if (!path.StartsWith(m_webAppDirectory, StringComparison.Ordinal) || !File.Exists(path))
            {
                response.StatusCode = (int)HttpStatusCode.NotFound;
                return;
            }
            byte[] content = File.ReadAllBytes(path);
            response.ContentType = ContentType(Path.GetExtension(path));
            response.ContentLength64 = content.Length;
            response.OutputStream.Write(content, 0, content.Length);
        }

        private static string ContentType(string extension)
        {
            switch (extension.ToLowerInvariant())
            {
                case ".html": case ".htm": return "text/html; charset=utf-8";
                case ".js": return "text/javascript; charset=utf-8";
                case ".css": return "text/css; charset=utf-8";
                case ".json": return "application/json";
                case ".svg": return "image/svg+xml";
                case ".png": return "image/png";
                default: return "application/octet-stream";
            }
        }

        private static void Write(HttpListenerResponse response, string contentType, string text)
        {
            byte[] content = Encoding.UTF8.GetBytes(text);
            response.ContentType = contentType;
            response.ContentLength64 = content.Length;
            response.OutputStream.Write(content, 0, content.Length);
        }

        private sealed class WebService : IMessageDispatcher
        {
            private readonly List<IMessage> m_sent = new List<IMessage>();

            public WebService(IMessageHandler handler)
            {
                Handler = handler;
            }

            public IMessageHandler Handler { get; }

            public void Send(IMessage message)
            {
                lock (m_sent)
                {
                    m_sent.Add(message);
                }
            }

            public string TakeSentAsJson()
            {
                var json = new StringBuilder("[");
                lock (m_sent)
                {
                    foreach (IMessage message in m_sent)
                        json.Append(json.Length > 1 ? "," : "").Append("{\"name\":").Append(Quote(message.Name)).Append(",\"payload\":").Append(Quote(message.Payload)).Append('}');
                    m_sent.Clear();
                }
                return json.Append(']').ToString();
            }

            private static string Quote(string text)
            {
                var quoted = new StringBuilder("\"");
                foreach (char c in text ?? string.Empty)
                {
                    if (c == '"' || c == '\\')
                        quoted.Append('\\').Append(c);
                    else if (c < ' ')
                        quoted.Append("\\u").Append(((int)c).ToString("x4"));
                    else
                        quoted.Append(c);
                }
                return quoted.Append('"').ToString();
            }
        }
    }
}
