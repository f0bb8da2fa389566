namespace Foundation.Tests
{
    using System;
    using Autodesk.iLogic.Common.Configuration;
    using Autodesk.iLogic.Common.InventorUtils;
    using Inventor;
    using Xunit;

    public class P070_iLogicCommonTests
    {
        /// <summary>
        /// No dot returns the whole string, "2027.1.3" gives "2027", and null passes through.
        /// </summary>
        [Theory]
        [InlineData("2027", "2027")]
        [InlineData("2027.1.3", "2027")]
        [InlineData(null, null)]
        public void GetYear_CutsAtTheFirstDot(string displayVersion, string year)
        {
            Assert.Equal(year, VersionYear.GetYear(displayVersion));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SetSilentOperation_SetsAndRestoresTheStartingValue(bool start)
        {
            // Both starting values are tried, so the scope must restore the value it found, not
            // just turn the flag off.
            var application = new ApplicationObject { SilentOperation = start };

            using (new SetSilentOperation(application))
            {
                Assert.True(application.SilentOperation);
            }

            Assert.Equal(start, application.SilentOperation);
        }

        [Theory]
        [InlineData("Design Tracking Properties", true)]
        [InlineData("No Such Set", false)]
        public void FindPropertySet_ReturnsTheNamedSetOrNull(string name, bool found)
        {
            Document document = new ApplicationObject().Documents.Add(DocumentTypeEnum.kPartDocumentObject);

            // The null-conditional turns a missing set into null, which the "No Such Set" row
            // expects.
            Assert.Equal(found ? name : null, iProperties.FindPropertySet(document, name)?.Name);
        }

        [Fact]
        public void SecurityModeSite_RegistersOnceAndResetsOnlyWithTheOwnerToken()
        {
            // Register returns an owner token; only that token can reset the site.
            object token = SecurityModeSite.Register(ResolvedSecurityMode.HighSecurity, true);
            try
            {
                // While registered, a second registration and a reset with another object both
                // throw and leave the mode and flag unchanged.
                Assert.Throws<InvalidOperationException>(() => SecurityModeSite.Register(ResolvedSecurityMode.Standard, false));
                Assert.Throws<InvalidOperationException>(() => SecurityModeSite.Reset(new object()));
                Assert.Equal(ResolvedSecurityMode.HighSecurity, SecurityModeSite.Mode);
                Assert.True(SecurityModeSite.ControlledByPolicy);
            }
            finally
            {
                SecurityModeSite.Reset(token);
            }

            // After reset the site reports Standard and not policy-controlled.
            Assert.Equal(ResolvedSecurityMode.Standard, SecurityModeSite.Mode);
            Assert.False(SecurityModeSite.ControlledByPolicy);
            // Registering again after reset must work; resetting at once leaves the site
            // unregistered for later tests.
            SecurityModeSite.Reset(SecurityModeSite.Register(ResolvedSecurityMode.Standard, false));
        }
    }
}
