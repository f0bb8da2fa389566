using Inventor;

namespace SharedViews
{
    public interface ISubscriptionStatusCheck
    {
        StatusEnum SubscriptionStatus { get; }
    }

    public enum LicensingStatus
    {
        MaintenanceUser,
        NonEntitledSubscriptionUser,
        EntitledSubscriptionUser,
        EntitlementServiceError,
        ClicApiError
    }
}
