using Inventor;

namespace SharedViews
{
   public class SharedViewsLicensing
   {
      private ISubscriptionStatusCheck _entitlementChecker;
      private ISubscriptionStatusCheck _subscriptionStatusChecker;

      public SharedViewsLicensing(ISubscriptionStatusCheck entitlementChecker, ISubscriptionStatusCheck subscriptionStatusChecker)
      {
         _entitlementChecker = entitlementChecker;
         _subscriptionStatusChecker = subscriptionStatusChecker;
      }

      public LicensingStatus GetLicensingStatus()
      {
         // This starting value is always overwritten by one of the branches below.
         var status = LicensingStatus.EntitledSubscriptionUser;

         // Perform initial check using the subscription status check
         var licenseStatus = _entitlementChecker.SubscriptionStatus;

         // Check if entitled to SVx
         if (licenseStatus == StatusEnum.kAuthorizedStatus)
         {
            status = LicensingStatus.EntitledSubscriptionUser;
         }
         else
         {
            // Query the our subscription state
            licenseStatus = _subscriptionStatusChecker.SubscriptionStatus;

            // Check if we have a subscription but no entitlement = NonEntitledSubscriptionUser
            if (licenseStatus == StatusEnum.kAuthorizedStatus)
            {
               status = LicensingStatus.NonEntitledSubscriptionUser;
            }
            // Check if we are under maintenance = MaintenanceUser
            else if (licenseStatus == StatusEnum.kNotAuthorizedStatus)
            {
               status = LicensingStatus.MaintenanceUser;
            }
            else
            {
               // Any status other than authorized or not authorized is treated as a licensing API
               // error.
               status = LicensingStatus.ClicApiError;
            }
         }

         return status;
      }
   }
}
