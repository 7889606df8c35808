namespace Calculators.VectorSumAnalysis;

public class TotalMomentumMagnitudeCalc
{
    // PT = sqrt(px^2 + py^2), given total momentum components px and py
    public decimal Calculate(decimal px, decimal py)
    {
        // A sum of squares is never negative, so this Sqrt never throws; (3, 4) gives 5.00.
        return MathUtil.Truncate2(
            (decimal)MathUtil.Sqrt(Math.Pow((double)px, 2) + Math.Pow((double)py, 2))
        );
    }
}
