namespace Calculators.Time;

public class TimeVaCalc
{
    /// <summary>
    /// The sign of the result follows cyneNia and a; a zero a throws DivideByZeroException.
    /// </summary>
    public decimal Calculate(decimal cyneNia, decimal a)
    {
        return MathUtil.Truncate2(cyneNia / a);
    }
}
