/*
 * Lists the level-of-detail choices, from ExtraLow (0) up to ExtraHigh, plus Custom; the two
 * compound names carry Description attributes with spaced text.
 */
using System.ComponentModel;

namespace Selmevex.Core.Component.Cad.Implementation.Formats
{
    public enum HoopsLOD
    {
        [Description("Extra Low")]
        ExtraLow = 0,
        Low,
        Medium,
        High,
        [Description("Extra High")]
        ExtraHigh,
        Custom
    }
}
