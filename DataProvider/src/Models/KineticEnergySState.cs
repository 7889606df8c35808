/*
 * Stores Weight, Speed and KineticEnergyS as zero-default decimals, with CalcType initialised to
 * KINETIC_ENERGY_S.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class KineticEnergySState : ICalcModel
{
    public decimal Weight { get; set; }
    public decimal Speed { get; set; }
    public decimal KineticEnergyS { get; set; }
    public ECalcType CalcType = ECalcType.KINETIC_ENERGY_S;
}
