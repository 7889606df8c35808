/*
 * Stores Mass, Velocity and KineticEnergy as zero-default decimals; CalcType starts as
 * KINETIC_ENERGY.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class KineticEnergyState : ICalcModel
{
    public decimal Mass { get; set; }
    public decimal Velocity { get; set; }
    public decimal KineticEnergy { get; set; }
    public ECalcType CalcType = ECalcType.KINETIC_ENERGY;
}
