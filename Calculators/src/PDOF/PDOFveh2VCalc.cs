namespace Calculators.PDOF;

public class PDOFveh2VCalc
{
    // Estimated CDC Delta V2 (ft/s): CDC_dV2 = Delta_V2_total / cos(pdof_rad)
    public decimal Calculate(decimal cyneNia2, decimal pdofDeg)
    {
        double pdofRad = (double)pdofDeg * Math.PI / 180.0;
        // Cosine is even, so -30 and 30 degrees give the same result.
        return MathUtil.Truncate2((decimal)((double)cyneNia2 / Math.Cos(pdofRad)));
    }
}
