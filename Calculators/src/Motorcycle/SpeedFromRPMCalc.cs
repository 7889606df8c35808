namespace Calculators.Motorcycle;

public class SpeedFromRPMCalc
{
    // SP = (π * RPM * D) / (GR * FD * 1056) — miles per hour
    // D = tire diameter in inches; GR = gear ratio; FD = final drive ratio;
    // 1056 = 63360 in/mile / 60 min/h
    public decimal Calculate(decimal rpm, decimal tireDiameterInches, decimal gearRatio, decimal axleRatio)
    {
        // Example: 3000 rpm, a 26-inch tire, gear 1 and axle 3 give 245044 / 3168 = 77.34.
        return MathUtil.Truncate2(
            (decimal)(Math.PI * (double)rpm * (double)tireDiameterInches
                      / ((double)gearRatio * (double)axleRatio * 1056.0))
        );
    }
}
