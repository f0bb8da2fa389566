/*
 * A test case: a scoped action that carries product and build metadata, the user name and per-case
 * settings. Its AutomationId is fixed to the test case id, and serialization leaves that out along
 * with Name and UISource.
 */
namespace Autodesk.Inventor.UiaModel
{
    public class UiaCase : ScopedAction
    {
        public string ProductName { get; set; } = string.Empty;

        public string BuildInfo { get; set; } = string.Empty;

        public string BuildNumber { get; set; } = string.Empty;

        public string BuildTime { get; set; } = string.Empty;

        public string UserName { get; set; } = string.Empty;

        public UiaCaseSetting Settings { get; set; } = new UiaCaseSetting();

        public UiaCase()
            : base()
        {
            AutomationId = Consts.TESTCASE_AUTOMATIONID;
        }

        /// <summary>
        /// Copies the metadata but not the Actions list. Settings is assigned by reference, so both
        /// cases share one dictionary and a change made through either case shows in the other.
        /// </summary>
        public UiaCase(UiaCase theCase)
            : base()
        {
            AutomationId = Consts.TESTCASE_AUTOMATIONID;
            ProductName = theCase.ProductName;
            BuildInfo = theCase.BuildInfo;
            BuildNumber = theCase.BuildNumber;
            BuildTime = theCase.BuildTime;
            UserName = theCase.UserName;

            Settings = theCase.Settings;
        }

        #region WriteXml

        protected override bool _ShouldSerializeAutomationId()
        {
            return false;
        }
        protected override bool _ShouldSerializeName()
        {
            return false;
        }
        protected override bool _ShouldSerializeUISource()
        {
            return false;
        }

        #endregion
    }
}
