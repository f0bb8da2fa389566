/*
 * Outcomes of an entitlement check: entitled, not entitled, or one of three failure kinds.
 */
namespace SharedViews
{
    public enum ServiceEntitlement
    {
        Entitled,
        NotEntitled,
        ConnectionFailure,
        TokenExpired,
        OtherFailure
    };
}
