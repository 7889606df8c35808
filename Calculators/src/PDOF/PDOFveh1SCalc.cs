namespace Calculators.PDOF;

public class PDOFveh1SCalc
{
    // Estimated CDC Delta S1 (mph or km/h): CDC_dS1 = Delta_S1_total / cos(pdof_rad)
    public decimal Calculate(decimal deltaS1, decimal pdofDeg)
    {
        double pdofRad = (double)pdofDeg * Math.PI / 180.0;
        // Cosine at 90 degrees is about 6e-17, so the result becomes very large rather than
        // failing.
        return MathUtil.Truncate2((decimal)((double)deltaS1 / Math.Cos(pdofRad)));
    }
}
