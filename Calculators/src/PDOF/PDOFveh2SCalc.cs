namespace Calculators.PDOF;

public class PDOFveh2SCalc
{
    // Estimated CDC Delta S2 (mph or km/h): CDC_dS2 = Delta_S2_total / cos(pdof_rad)
    public decimal Calculate(decimal deltaS2, decimal pdofDeg)
    {
        double pdofRad = (double)pdofDeg * Math.PI / 180.0;
        // The result grows as pdof nears 90 degrees; at 0 degrees deltaS2 is returned truncated.
        return MathUtil.Truncate2((decimal)((double)deltaS2 / Math.Cos(pdofRad)));
    }
}
