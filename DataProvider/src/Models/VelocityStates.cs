/*
 * Declares one state class per velocity calculator. Each holds its inputs and its computed
 * velocity as decimals, which default to zero. Every class that implements ICalcModel sets a
 * public CalcType field to its own ECalcType value at construction. The four empty internal
 * classes carry no data and do not implement ICalcModel.
 */
using DataProvider.Contracts;

namespace DataProvider.Models
{
    public class VelocityConvertState : ICalcModel
    {
        /// <summary>
        /// CalcType is a writable field, not a property, so the type tag can be reassigned after
        /// construction.
        /// </summary>
        public ECalcType CalcType = ECalcType.VELOCITY_CONVERT;
        public decimal Speed { get; set; }
        public decimal Velocity { get; set; }
    }

    public class VelocityCsState : ICalcModel
    {
        public ECalcType CalcType = ECalcType.VELOCITY_CS;
        public decimal Radius { get; set; }
        public decimal CoF { get; set; }
        public decimal Velocity { get; set; }
    }

    internal class VelocityDaState { }

    internal class VelocityDfState { }

    public class VelocityFallState : ICalcModel
    {
        public ECalcType CalcType = ECalcType.VELOCITY_FALL;
        public decimal Distance { get; set; }
        public decimal Drop { get; set; }
        /// <summary>
        /// Both flags default to true, so a new state assumes a lower landing and an uphill takeoff
        /// until they are set otherwise.
        /// </summary>
        public bool LandsLower { get; set; } = true;
        public bool TakeoffUphill { get; set; } = true;
        public decimal AngleDegrees { get; set; }
        public decimal Velocity { get; set; }
    }

    public class VelocityKeState : ICalcModel
    {
        public ECalcType CalcType = ECalcType.VELOCITY_KE;
        public decimal KineticEnergy { get; set; }
        public decimal Weight { get; set; }
        /// <summary>
        /// The output is named VelocityKe, not Velocity as in the other states, so code that reads
        /// results by name must handle this case.
        /// </summary>
        public decimal VelocityKe { get; set; }
    }

    public class VelocityMaximumState : ICalcModel
    {
        public ECalcType CalcType = ECalcType.VELOCITY_MAXIMUM;
        public decimal Radius { get; set; }
        public decimal CoF { get; set; }
        public decimal AngleDegrees { get; set; }
        public decimal Velocity { get; set; }
    }

    public class VelocityMinimumState : ICalcModel
    {
        public ECalcType CalcType = ECalcType.VELOCITY_MINIMUM;
        public decimal Radius { get; set; }
        public decimal CoF { get; set; }
        public decimal AngleDegrees { get; set; }
        public decimal Velocity { get; set; }
    }

    public class VelocityRollPropState : ICalcModel
    {
        public ECalcType CalcType = ECalcType.VELOCITY_ROLL_PROP;
        public decimal Radius { get; set; }
        public decimal TrackWidth { get; set; }
        public decimal CgHeight { get; set; }
        public decimal Velocity { get; set; }
    }

    public class VelocityRollState : ICalcModel
    {
        public ECalcType CalcType = ECalcType.VELOCITY_ROLL;
        public decimal Radius { get; set; }
        /// <summary>
        /// Takes the roll propensity directly as an input, while VelocityRollPropState takes track
        /// width and CG height instead.
        /// </summary>
        public decimal PropensityToRoll { get; set; }
        public decimal Velocity { get; set; }
    }

    public class VelocitySeState : ICalcModel
    {
        public ECalcType CalcType = ECalcType.VELOCITY_SE;
        public decimal Radius { get; set; }
        public decimal CoF { get; set; }
        public decimal Superelevation { get; set; }
        public decimal Velocity { get; set; }
    }

    public class VelocitySlidingStopState : ICalcModel
    {
        public ECalcType CalcType = ECalcType.VELOCITY_SLIDING_STOP;
        public decimal Distance { get; set; }
        public decimal CoF { get; set; }
        public decimal Velocity { get; set; }
    }

    internal class VelocityTaState { }
    internal class VelocityTState { }
}
