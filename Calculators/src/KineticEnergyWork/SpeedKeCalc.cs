namespace Calculators.KineticEnergyWork;

public class SpeedKeCalc
{
    // SPEED = SQRT(30 * KE / W)  — kinetic energy form (ft·lb) → speed (mph)
    public decimal Calculate(decimal ke, decimal weight)
    {
        // Inverse of KineticEnergySCalc: ke 90000 and weight 3000 give sqrt(900) = 30.00.
        return MathUtil.Truncate2(
            (decimal)MathUtil.Sqrt((30.0 * (double)ke) / (double)weight)
        );
    }
}
