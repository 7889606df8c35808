namespace Calculators.Momentum;

public class ThreeSixtyMomentumCombinedCalc
{
    // Combined interaction of 360° Momentum diagram with PDOF diagram.
    // Returns (dS1, dS2, dV1, dV2) — Delta-S and CyneNia estimates for vehicle 1 and 2.
    public (decimal ds1, decimal ds2, decimal dv1, decimal dv2) Calculate(
        decimal w1, decimal sf1, decimal dep1Deg,
        decimal w2, decimal sf2, decimal dep2Deg,
        decimal app2Deg)
    {
        double dep1Rad = (double)dep1Deg * Math.PI / 180.0;
        double dep2Rad = (double)dep2Deg * Math.PI / 180.0;
        // Only vehicle 2 has an approach angle, so the y balance below is solved by vehicle 2
        // alone.
        double app2Rad = (double)app2Deg * Math.PI / 180.0;

        double sumY = (double)w1 * (double)sf1 * Math.Sin(dep1Rad) + (double)w2 * (double)sf2 * Math.Sin(dep2Rad);
        // ds2 must be computed before ds1, because ds1 subtracts vehicle 2's x share.
        double sumX = (double)w1 * (double)sf1 * Math.Cos(dep1Rad) + (double)w2 * (double)sf2 * Math.Cos(dep2Rad);

        // Delta-Speed vehicle 2
        double ds2 = sumY / ((double)w2 * Math.Sin(app2Rad));

        // Delta-Speed vehicle 1
        double ds1 = (sumX - (double)w2 * ds2 * Math.Cos(app2Rad)) / (double)w1;

        // Delta-Velocity — S * (FPS/MPH) = S * 22/15
        double dv1 = ds1 * 22.0 / 15.0;
        double dv2 = ds2 * 22.0 / 15.0;

        // An app2 of 0 makes the sine zero, so the results become infinite or NaN and the casts
        // throw.
        return (
            MathUtil.Truncate2((decimal)ds1),
            MathUtil.Truncate2((decimal)ds2),
            MathUtil.Truncate2((decimal)dv1),
            MathUtil.Truncate2((decimal)dv2)
        );
    }
}
