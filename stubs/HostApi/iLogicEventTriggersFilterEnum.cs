// Stand-in for the CAD host's API: which rules the iLogic event triggers may run (an application option).
namespace Inventor
{
    public enum iLogicEventTriggersFilterEnum
    {
        kiLogicFilterAllowAll,
        kiLogicFilterAllowOnlyAIE,
        kiLogicFilterAllowOnlyiLogicReservedNameAIE,
    }
}
