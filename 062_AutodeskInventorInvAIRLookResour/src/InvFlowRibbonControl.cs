using Autodesk.Ribbon.FlowRibbon;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonControl : FlowRibbonControl
    {
        /// <summary>
        /// Reads a toolbar item's cookie "Tab=&lt;tab&gt;/Panel=&lt;panel&gt;/Item=&lt;item&gt;" into its ids; a part that
        /// is missing leaves its id as it was.
        /// </summary>
        public static void ParseQATCookie(string cookie, ref string tabId, ref string panelId, ref string itemId)
        {
            if (cookie == null)
            {
                return;
            }
            foreach (string part in cookie.Split('/'))
            {
                int equals = part.IndexOf('=');
                if (equals < 0)
                {
                    continue;
                }
                string value = part.Substring(equals + 1);
                switch (part.Substring(0, equals))
                {
                    case "Tab": tabId = value; break;
                    case "Panel": panelId = value; break;
                    case "Item": itemId = value; break;
                }
            }
        }
    }
}
