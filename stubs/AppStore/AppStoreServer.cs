// Stand-in for the app store's update service (POST apps/v1/updates): a loopback HTTP server that answers each app of a request from the listings it is given, as for a customer who has paid for nothing: an app the customer has not bought is "not found"; only a test's own Buy call makes it otherwise.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace AppStore
{
    public class AppStoreServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly HashSet<string> bought = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The store's apps by id ("namespace:upgrade code"): the product code of the latest version and the app's page.</summary>
        public Dictionary<string, Tuple<string, string>> Listings { get; } = new Dictionary<string, Tuple<string, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Every request body received.</summary>
        public List<string> Requests { get; } = new List<string>();

        public string UpdatesUrl { get; }

        public AppStoreServer(int port)
        {
            var prefix = "http://127.0.0.1:" + port + "/";
            UpdatesUrl = prefix + "apps/v1/updates";
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>Records a purchase of the app for this customer; only a test calls it.</summary>
        public void Buy(string id)
        {
            lock (bought) bought.Add(id);
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                var request = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                byte[] reply;
                lock (bought)
                {
                    Requests.Add(request);
                    reply = context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath == "/apps/v1/updates"
                        ? Encoding.UTF8.GetBytes(Answer(XDocument.Parse(request)).ToString())
                        : null;
                }
                context.Response.StatusCode = reply == null ? 404 : 200;
                context.Response.ContentType = "application/xml;charset=UTF-8";
                if (reply != null)
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }

        private XDocument Answer(XDocument request)
        {
            var apps = new XElement("Apps");
            foreach (var app in request.Descendants("App"))
            {
                var id = (string)app.Element("id") ?? "";
                var version = (string)app.Element("version") ?? "";
                string status, via = "", update = "false";
                Tuple<string, string> listing;
                if (!Listings.TryGetValue(id, out listing) || !bought.Contains(id))
                    status = "Content is not found.";
                else if (version == "")
                    status = "No version nor updated was provided.";
                else if (string.Equals(version, listing.Item1, StringComparison.OrdinalIgnoreCase))
                {
                    status = "Client has current version.";
                    via = listing.Item2;
                }
                else
                {
                    status = "Update available.";
                    via = listing.Item2;
                    update = "true";
                }
                apps.Add(new XElement("App", new XElement("id", id), new XElement("updateStatus", status),
                    new XElement("updateAvailable", update), new XElement("via", via)));
            }
            return new XDocument(new XElement("Response", apps));
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }
}
