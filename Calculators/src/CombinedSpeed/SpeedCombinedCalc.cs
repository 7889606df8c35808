namespace Calculators.CombinedSpeed;

public class SpeedCombinedCalc
{
    // isAdd: the 30 * distance * CoF term is added (true) or subtracted (false)
    public decimal Calculate(decimal speed_original, decimal distance, decimal CoF, bool isAdd = true)
    {
        // Subtracting can push the radicand below zero, which throws NegativeRadicandException;
        // the default adds.
        double a = isAdd ? 1 : -1;
        return MathUtil.Truncate2(
            (decimal)MathUtil.Sqrt(Math.Pow((double)speed_original, 2) + a * 30.0 * (double)distance * (double)CoF)
        );
    }
}
