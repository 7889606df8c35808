/*
 * Stores five zero-default decimals, RPM and three ratio-style inputs among them, with the public
 * CalcType field initialised to SPEED_TO_RPM.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class SpeedFromRPMState : ICalcModel
{
    public decimal RPM { get; set; }
    public decimal TireDiameterInches { get; set; }
    public decimal GearRatio { get; set; }
    public decimal AxleRatio { get; set; }
    public decimal Speed { get; set; }
    public ECalcType CalcType = ECalcType.SPEED_TO_RPM;
}
