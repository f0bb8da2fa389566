/*
 * Covers the app manager's version comparison, product info lookups, icon loading and store update
 * check. UpdateStatus reads the store address from APPMANAGER_STORE_URL, so each network test sets
 * the variable and clears it in finally. The store is an AppStoreServer with listings and
 * purchases, a bare HttpListener giving one fixed reply, or a free port with nothing listening.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using AppManager;
using AppStore;
using Xunit;
using V = AppManager.SoftwareVersion.SoftwareVersionTypeEnum;

namespace SmallLibs.Tests
{
    public class P018_AppManagerTests
    {
        private const string Ns = "com.example.tools";

        /// <summary>
        /// Port 0 lets the OS choose a free port. It is released at once, so a server can take it,
        /// or, left unused, it gives an address that refuses connections.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Fills the long Apps.Add argument list with fixed values, so each test only picks name,
        /// product code, upgrade code and icons. Every app gets ACADM as its short product code and
        /// Ns as its namespace.
        /// </summary>
        private static App Add(Apps apps, string name, string productCode, string upgradeCode, string smallIcon = "", string largeIcon = "")
        {
            return apps.Add(name, "", smallIcon, largeIcon, "1.0", "1 MB", "ACADM", productCode, upgradeCode, Ns, "Example", "2026-12-01", "", "", "", true);
        }

        [Fact]
        public void SoftwareVersion_ComparesPartByPart_MissingPartsByType()
        {
            var installed = new SoftwareVersion("v2.1.5 beta", V.SoftwareVersionSpecific);
            Assert.True(installed.IsLessThan(new SoftwareVersion("2.1", V.SoftwareVersionMax)));
            Assert.True(installed.IsGreaterThan(new SoftwareVersion("2.1", V.SoftwareVersionMin)));
            Assert.True(installed.IsLessThanOrEqualTo(new SoftwareVersion("2.1.5", V.SoftwareVersionMin)));
            Assert.True(installed.IsGreaterThanOrEqualTo(new SoftwareVersion("2.1.5.0", V.SoftwareVersionSpecific)));
            Assert.False(new SoftwareVersion("2.1", V.SoftwareVersionMin).IsEqualTo(new SoftwareVersion("2.1", V.SoftwareVersionMax)));
        }

        [Fact]
        public void ProductInfo_WithoutMsi_IsEmpty_DisplayNamesMapShortCodes()
        {
            // A random product code matches no installed package, so the lookup must return an
            // empty string rather than fail.
            Assert.Equal("", PublicFunctions.GetProductInfo("{" + Guid.NewGuid() + "}", "VersionString"));
            var app = Add(new Apps(), "Tool", "", "");
            // The app shows GetProductDisplayName's name for ACADM, not the code itself; an
            // unknown code comes back unchanged.
            Assert.NotEqual("ACADM", app.AutodeskApplicationDisplayName);
            Assert.Equal(PublicFunctions.GetProductDisplayName("ACADM"), app.AutodeskApplicationDisplayName);
            Assert.Equal("Unknown", PublicFunctions.GetProductDisplayName("Unknown"));
        }

        [Fact]
        public void AppIcons_ResizedToTheirSize_MissingFileGetsThePlaceholder()
        {
            var png = Path.Combine(Path.GetTempPath(), "p018-" + Guid.NewGuid().ToString("N") + ".png");
            // A 32x24 image shows that icons are scaled to a fixed square size rather than kept at
            // the file's size.
            using (var b = new Bitmap(32, 24))
                b.Save(png, ImageFormat.Png);
            try
            {
                var app = Add(new Apps(), "Tool", "", "", png, png + ".gone");
                Assert.Equal(png, app.SmallIconFilename);
                Assert.Equal(new Size(16, 16), app.SmallIcon.Size);
                // The large icon's file does not exist, so the app falls back to Missing64.png at
                // 64 by 64.
                Assert.Equal("Missing64.png", app.LargeIconFilename);
                Assert.Equal(new Size(64, 64), app.LargeIcon.Size);
            }
            finally
            {
                File.Delete(png);
            }
        }

        [Fact]
        public void UpdateStatus_UnpaidStoreFindsNothing_BoughtAppsGetTheirStatusAndPage()
        {
            using (var store = new AppStoreServer(FreePort()))
            {
                // Each listing maps namespace:upgrade code to the store's version and the app's
                // page. UP-OLD's version differs from the installed product code, so it should be
                // reported as an update; UP-CUR's version matches. Only these two are bought, so
                // UP-UNPAID must come back as not on the store.
                store.Listings[Ns + ":UP-OLD"] = Tuple.Create("{22222222-0000-0000-0000-000000000000}", "https://store.example/app/old");
                store.Listings[Ns + ":UP-CUR"] = Tuple.Create("{11111111-0000-0000-0000-000000000000}", "https://store.example/app/cur");
                store.Listings[Ns + ":UP-UNPAID"] = Tuple.Create("{33333333-0000-0000-0000-000000000000}", "https://store.example/app/unpaid");
                store.Buy(Ns + ":UP-OLD");
                store.Buy(Ns + ":UP-CUR");
                var apps = new Apps();
                var old = Add(apps, "Old", "{11111111-0000-0000-0000-000000000000}", "UP-OLD");
                var cur = Add(apps, "Cur", "{11111111-0000-0000-0000-000000000000}", "UP-CUR");
                var unpaid = Add(apps, "Unpaid", "{11111111-0000-0000-0000-000000000000}", "UP-UNPAID");

                Environment.SetEnvironmentVariable("APPMANAGER_STORE_URL", store.UpdatesUrl);
                try { apps.UpdateStatus(); }
                finally { Environment.SetEnvironmentVariable("APPMANAGER_STORE_URL", null); }

                // All apps go in a single request, each with its namespaced id and its installed
                // product code as the version.
                Assert.Contains("<id>" + Ns + ":UP-OLD</id><version>{11111111-0000-0000-0000-000000000000}</version>", store.Requests.Single());
                Assert.Equal(App.AppStatusEnum.UpdateAvailable, old.Status);
                Assert.Equal("https://store.example/app/old", old.StoreUrl);
                Assert.Equal(App.AppStatusEnum.UpToDate, cur.Status);
                Assert.Equal(App.AppStatusEnum.NotOnStore, unpaid.Status);
                // Apps are indexed from 1 by position and by upgrade code regardless of case: cur,
                // the second app added, is apps[2] and apps["up-cur"].
                Assert.Same(cur, apps[2]);
                Assert.Same(cur, apps["up-cur"]);
            }
        }

        [Fact]
        public void UpdateStatus_AReplyWithoutLineBreaks_GivesEachAppItsStatus()
        {
            var prefix = "http://127.0.0.1:" + FreePort() + "/";
            using (var store = new HttpListener())
            {
                store.Prefixes.Add(prefix);
                store.Start();
                // The listener answers exactly one request, with a reply on a single line, so the
                // parsing must not depend on line breaks.
                store.BeginGetContext(result =>
                {
                    var context = store.EndGetContext(result);
                    var reply = System.Text.Encoding.UTF8.GetBytes("<Response><Apps><App><id>" + Ns + ":UP</id><updateStatus>Client has current version.</updateStatus>" +
                        "<updateAvailable>false</updateAvailable><via>https://store.example/app</via></App></Apps></Response>");
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                }, null);
                var apps = new Apps();
                var app = Add(apps, "Tool", "{11111111-0000-0000-0000-000000000000}", "UP");
                Environment.SetEnvironmentVariable("APPMANAGER_STORE_URL", prefix + "apps/v1/updates");
                try { apps.UpdateStatus(); }
                finally { Environment.SetEnvironmentVariable("APPMANAGER_STORE_URL", null); }

                Assert.Equal(App.AppStatusEnum.UpToDate, app.Status);
                Assert.Equal("https://store.example/app", app.StoreUrl);
            }
        }

        [Fact]
        public void UpdateStatus_StoreUnreachable_EveryAppCannotConnect()
        {
            var apps = new Apps();
            var app = Add(apps, "Tool", "{11111111-0000-0000-0000-000000000000}", "UP");
            // Nothing listens on the freed port, so the request fails; each app must be marked
            // CannotConnect and lastResponse left empty.
            Environment.SetEnvironmentVariable("APPMANAGER_STORE_URL", "http://127.0.0.1:" + FreePort() + "/apps/v1/updates");
            try { apps.UpdateStatus(); }
            finally { Environment.SetEnvironmentVariable("APPMANAGER_STORE_URL", null); }

            Assert.Equal(App.AppStatusEnum.CannotConnect, app.Status);
            Assert.Equal("", apps.lastResponse);
        }
    }
}
