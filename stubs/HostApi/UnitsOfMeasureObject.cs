// Stand-in for the CAD host's API: length units of a document (millimetres unless set) converted through centimetres.
namespace Inventor
{
    using System;
    using System.Collections.Generic;

    public partial class UnitsOfMeasureObject : UnitsOfMeasure
    {
        private static readonly Dictionary<UnitsTypeEnum, double> CentimetresPerUnit = new Dictionary<UnitsTypeEnum, double>
        {
            { UnitsTypeEnum.kDatabaseLengthUnits, 1.0 },
            { UnitsTypeEnum.kCentimeterLengthUnits, 1.0 },
            { UnitsTypeEnum.kMillimeterLengthUnits, 0.1 },
            { UnitsTypeEnum.kMeterLengthUnits, 100.0 },
            { UnitsTypeEnum.kInchLengthUnits, 2.54 },
            { UnitsTypeEnum.kFootLengthUnits, 30.48 },
        };

        public UnitsTypeEnum LengthUnits { get; set; } = UnitsTypeEnum.kMillimeterLengthUnits;

        public double ConvertUnits(double Value, UnitsTypeEnum InputUnits, UnitsTypeEnum OutputUnits)
        {
            // Micron, yard, mile, nautical mile and mil units throw here, though Inventor converts
            // them.
            if (!CentimetresPerUnit.TryGetValue(InputUnits, out double from) || !CentimetresPerUnit.TryGetValue(OutputUnits, out double to))
            {
                throw new ArgumentException("Units not known to the host stand-in.");
            }
            return Value * from / to;
        }
    }
}
