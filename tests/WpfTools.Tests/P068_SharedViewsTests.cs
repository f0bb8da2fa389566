/*
 * Tests the add-in's licensing rule and its upload sessions. The licensing object is built from
 * two status checks, entitlement and then subscription. Each check is a small fake whose answer
 * comes from a delegate, so a test can steer the answers and record which checks were asked.
 * Upload sessions are internal, so they are created by reflection, filled with properties and
 * watched for change notifications. They are then registered with a shared manager, and removing a
 * session by id also deletes its folder.
 */
namespace WpfTools.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Inventor;
    using File = System.IO.File;
    using SharedViews;
    using Xunit;

    // The add-in server does not load under mono (a field names a WPF window); its licensing rule and upload
    // sessions do.
    public class P068_SharedViewsTests
    {
        /// <summary>
        /// Fake check that calls its delegate on every read of SubscriptionStatus, so the answer is
        /// produced when the licensing code asks, not when the fake is built.
        /// </summary>
        private sealed class Status : ISubscriptionStatusCheck
        {
            private readonly Func<StatusEnum> m_answer;

            public Status(Func<StatusEnum> answer) => m_answer = answer;

            public StatusEnum SubscriptionStatus => m_answer();
        }

        [Fact]
        public void Entitlement_FromTheHostAnswers_IsMaintenanceUser()
        {
            // The page's entitlement query asks the host's licence manager for the plug-in, then its subscription.
            var application = new ApplicationObject();
            NameValueMap options = application.TransientObjects.CreateNameValueMap();
            options.Add("licenseRole", LicenseRoleEnum.kCommercialUserRole);
            var licensing = new SharedViewsLicensing(
                new Status(() => application.GetPluginLicenseManager2("svc0000086", options).IsAuthorized ? StatusEnum.kAuthorizedStatus : StatusEnum.kNotAuthorizedStatus),
                new Status(() => application.SubscriptionStatus));

            Assert.Equal(LicensingStatus.MaintenanceUser, licensing.GetLicensingStatus());
        }

        [Theory]
        [InlineData(StatusEnum.kAuthorizedStatus, StatusEnum.kNotAuthorizedStatus, LicensingStatus.EntitledSubscriptionUser)]
        [InlineData(StatusEnum.kNotAuthorizedStatus, StatusEnum.kAuthorizedStatus, LicensingStatus.NonEntitledSubscriptionUser)]
        [InlineData(StatusEnum.kNotAuthorizedStatus, (StatusEnum)7, LicensingStatus.ClicApiError)]
        public void Licensing_TakesTheEntitlementFirst_ThenTheSubscription(StatusEnum entitlement, StatusEnum subscription, LicensingStatus expected)
        {
            // Set only if the licensing code reads the second check.
            bool subscriptionAsked = false;
            var licensing = new SharedViewsLicensing(new Status(() => entitlement),
                new Status(() => { subscriptionAsked = true; return subscription; }));

            Assert.Equal(expected, licensing.GetLicensingStatus());
            // The subscription check is read exactly when the entitlement is not authorized, so in
            // the first row the entitlement alone decides.
            Assert.Equal(entitlement != StatusEnum.kAuthorizedStatus, subscriptionAsked);
        }

        [Fact]
        public void UploadSessions_ReportProgress_AndRemovingOneByIdDeletesItsFiles()
        {
            // Both classes are internal to the add-in: reached by reflection.
            Type sessionType = typeof(SharedViewsLicensing).Assembly.GetType("SharedViews.SVxUploadingSession");
            Type managerType = typeof(SharedViewsLicensing).Assembly.GetType("SharedViews.SVxUploadingSessionManager");
            // Passing true lets Activator use a non-public parameterless constructor.
            object session = Activator.CreateInstance(sessionType, true);
            void Set(string name, object value) => sessionType.GetProperty(name).SetValue(session, value);
            object Get(string name) => sessionType.GetProperty(name).GetValue(session);
            // A fresh folder for each run, so the final existence check sees only what this test
            // created.
            string folder = Path.Combine(Path.GetTempPath(), "p068-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string thumbnail = Path.Combine(folder, "thumb.png");
            File.WriteAllText(thumbnail, "");
            var changed = new List<string>();
            ((System.ComponentModel.INotifyPropertyChanged)session).PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            Set("FileDirectory", folder);
            Set("ThumbnailFile", thumbnail);
            Set("FileSize", 3L);
            Set("UploadedSize", 1L);
            Set("DisplayName", "Bracket.ipt");
            // UploadedSize 1 of FileSize 3 is expected as "33%", a whole-number percentage.
            Assert.Equal("33%", Get("UploadedPercentageString"));
            // The title is expected as the display name without its extension: "Bracket.ipt" gives
            // "Bracket".
            Assert.Equal("Bracket", Get("Title"));
            Assert.Contains("UploadedPercentageString", changed);
            Assert.Contains("Title", changed);
            Set("UploadURL", "https://viewer.example/v/1");
            Assert.Contains("UploadURL", changed);

            // Instance is static, so it is read with a null target; the session is removed at the
            // end, leaving no entry in the shared manager.
            object manager = managerType.GetProperty("Instance").GetValue(null);
            object Find(string key) => managerType.GetMethod("Find").Invoke(manager, new object[] { key });
            string id = (string)Get("Id");
            managerType.GetMethod("Add").Invoke(manager, new[] { id, session });
            Assert.Same(session, Find(id));
            // Selects the Remove overload that takes a string id.
            managerType.GetMethod("Remove", new[] { typeof(string) }).Invoke(manager, new object[] { id });
            Assert.Null(Find(id));
            // Removing by id also deleted the FileDirectory set earlier, not just the manager
            // entry.
            Assert.False(Directory.Exists(folder));
        }
    }
}
