using System;
using System.Collections.Generic;
using AddinNETFramework;

namespace SharedViews
{
    public class CIPUtil
    {
        /// <summary>
        /// Member names are sent as text via ToString, so renaming a member changes the waypoint
        /// name that gets reported.
        /// </summary>
        public enum CIPWaypointName
        {
            ///Add-In initialized the dialog
            WSVDialogOpened,
            ///User requested to preview the dialog
            WSVShareButtonClicked,
            ///A Shared Views with preview information is uploaded
            WSVShareUploaded,
            ///A Shared Views with preview information has failed uploading
            WSVShareUploadFailed
        }

        public enum CIPStateName
        {
            SSVSharedViews,
        }

        public enum CIPAttributeName
        {
            AUploadFailureMessage,
        }

        /// <summary>
        /// A null stateName gives the state a null name. Attributes pass through unchanged, null
        /// included.
        /// </summary>
        public static void CreateWaypoint(CIPWaypointName waypointName, CIPStateName? stateName = null, Dictionary<String, String>? attributes = null)
        {
            var state = new CIPState(stateName?.ToString(), attributes);
            var waypoint = new CIPWaypoint(waypointName.ToString(), state);
            waypoint.SendCIP(SharedViewsAddInServer.Instance.InventorApplication);
        }
    }
}
