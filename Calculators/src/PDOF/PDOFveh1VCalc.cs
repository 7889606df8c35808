namespace Calculators.PDOF;

public class PDOFveh1VCalc
{
    // Estimated CDC Delta V1 (ft/s): CDC_dV1 = Delta_V1_total / cos(pdof_rad)
    public decimal Calculate(decimal cyneNia1, decimal pdofDeg)
    {
        double pdofRad = (double)pdofDeg * Math.PI / 180.0;
        // Angles past 90 degrees make the cosine negative and flip the sign of the result.
        return MathUtil.Truncate2((decimal)((double)cyneNia1 / Math.Cos(pdofRad)));
    }
}
