/*
 * Holds the inputs and results for two work calculators. Each sets its CalcType field to its own
 * ECalcType value, and its decimal values default to zero.
 */
using DataProvider.Contracts;

namespace DataProvider.Models
{
    public class WorkCoFState : ICalcModel
    {
        public ECalcType CalcType = ECalcType.WORK_COF;
        public decimal CoF { get; set; }
        public decimal Weight { get; set; }
        public decimal Distance { get; set; }
        public decimal WorkCoF { get; set; }
    }

    public class WorkState : ICalcModel
    {
        public ECalcType CalcType = ECalcType.WORK;
        public decimal Force { get; set; }
        public decimal Distance { get; set; }
        public decimal Work { get; set; }
    }
}
