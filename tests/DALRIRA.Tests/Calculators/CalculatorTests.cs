using Calculators;
using Calculators._360Momentum;
using Calculators.AccelerationDecelerationFactors;
using Calculators.AccelerationDecelerationRate;
using Calculators.Airborne;
using Calculators.AnglePercentgrade;
using Calculators.CenterOfMass;
using Calculators.ChangeVelocityScalar;
using Calculators.CombinedSpeed;
using Calculators.ConstantUniformAverageKinematic;
using Calculators.Conversions;
using Calculators.CriticalSpeed;
using Calculators.Distance;
using Calculators.GradeSuperelevation;
using Calculators.HorizontalVerticalSpeed;
using Calculators.InLineMomentum;
using Calculators.KineticEnergyWork;
using Calculators.Momentum;
using Calculators.Motorcycle;
using Calculators.PDOF;
using Calculators.PedestrianBicycleProjection;
using Calculators.Radius;
using Calculators.Searle;
using Calculators.SwerveToAvoid;
using Calculators.Time;
using Calculators.VectorSumAnalysis;
using Formulas.KineticEnergyEquivalent;

namespace DALRIRA.Tests.Calculators;

/// <summary>
/// One calculator of each family, its expected value worked out by hand from the formula in its
/// comments and truncated (not rounded) to the calc's places.
/// </summary>
public class CalculatorTests
{
    public static TheoryData<string, Func<decimal>, decimal> Families => new()
    {
        // f = S² / (30 d) = 900 / 1350 = 0.666…
        { "AccelerationDecelerationFactors", () => new CoFSkidCalc().Calculate(30m, 45m), 0.66m },
        // a = f g = 0.8 × 32.2
        { "AccelerationDecelerationRate", () => new AccelerationDecelerationRateCalc().Calculate(0.8m, 32.2m), 25.76m },
        // a = (V sin A)² / 64.4 = (50 × 0.5)² / 64.4 = 625 / 64.4 = 9.7049…
        { "Airborne", () => new ApogeeCalc().Calculate(50m, 30m), 9.70m },
        // m = tan 30° = 0.57735…
        { "AnglePercentgrade", () => new GradePercentCalc().Calculate(30m), 0.5773m },
        // X = W_right × TW / W = 1800 × 60 / 3000
        { "CenterOfMass", () => new CoMLateralLeftCalc().Calculate(1800m, 60m, 3000m), 36m },
        // ΔS = √(30 f d) = √(30 × 0.6 × 40) = √720 = 26.832…
        { "ChangeVelocityScalar", () => new DeltaS1Calc().Calculate(0.6m, 40m), 26.83m },
        // S = √(S₀² − 30 d f) = √(2500 − 300) = √2200 = 46.904…
        { "CombinedSpeed", () => new SpeedCombinedCalc().Calculate(50m, 20m, 0.5m, false), 46.90m },
        // d = S² / (30 f) = 1600 / 24 = 66.666…
        { "ConstantUniformAverageKinematic", () => new DistanceCalc().Calculate(40m, 0.8m), 66.66m },
        // S = V × 60 / 88 = 6000 / 88 = 68.181…
        { "Conversions", () => new SpeedConvertCalc().Calculate(100m), 68.18m },
        // S = 3.86 √(R f) = 3.86 × √90 = 3.86 × 9.4868 = 36.619…
        { "CriticalSpeed", () => new SpeedCsCalc().Calculate(300m, 0.3m), 36.61m },
        // d = ½ a t² = 0.5 × 12 × 4
        { "Distance", () => new DistanceTCalc().Calculate(12m, 2m), 24m },
        // S = √(30 d f) = √(30 × 120 × 0.6) = √2160 = 46.475…
        { "Formulas", () => new SpeedSlidingStopCalc().Calculate(120m, 0.6m), 46.47m },
        // m = rise / run = 3 / 40 = 0.075
        { "GradeSuperelevation", () => new GradeCalc().Calculate(3m, 40m), 0.07m },
        // S = cos 60° × 50
        { "HorizontalVerticalSpeed", () => new SpeedHorizontalCalc().Calculate(60m, 50m), 25m },
        // (w1 v3 + w2 v4 − w2 v2) / w1 = (90000 + 50000 − 40000) / 3000 = 33.333…
        { "InLineMomentum", () => new InlineMomentumCalc().Calculate(3000m, 2000m, 20m, 30m, 25m, false), 33.33m },
        // KE = ½ m V² = 0.5 × 100 × 900
        { "KineticEnergyWork", () => new KineticEnergyCalc().Calculate(100m, 30m), 45000m },
        // M = W S / 21.97 = 90000 / 21.97 = 4096.495…
        { "Momentum", () => new GeneralMomentumSCalc().Calculate(3000m, 30m), 4096.49m },
        // R = S² / (15 f) = 1600 / 12 = 133.333…
        { "Motorcycle", () => new RadiusToNegotiateSCalc().Calculate(40m, 0.8m), 133.33m },
        // ΔS / cos 30° = 20 / 0.86603 = 23.094…
        { "PDOF", () => new PDOFveh1SCalc().Calculate(20m, 30m), 23.09m },
        // f = 64.4 d / V² = 64.4 × 50 / 625 = 3220 / 625 = 5.152
        { "PedestrianBicycleProjection", () => new ProjectionEfficiencyCalc().Calculate(25m, 50m), 5.15m },
        // R = C² / (8 M) + M / 2 = 3600 / 32 + 2 = 112.5 + 2
        { "Radius", () => new RadiusOfCircleCalc().Calculate(60m, 4m), 114.50m },
        // S = 3.86 √(R (f − tan 5°)) = 3.86 √(400 × 0.21251) = 3.86 × 9.2198 = 35.588…
        { "Searle", () => new SpeedMinimumCalc().Calculate(400m, 0.3m, 5m), 35.58m },
        // P = TW / (2 h) = 62 / 48 = 1.2916…
        { "SwerveToAvoid", () => new PropensityToRollCalc().Calculate(62m, 24m), 1.29m },
        // t = (V1 − V2) / a = 40 / 15 = 2.666…
        { "Time", () => new TimeVCalc().Calculate(60m, 20m, 15m), 2.66m },
        // √(6² + 8²) = √100
        { "VectorSumAnalysis", () => new TotalMomentumMagnitudeCalc().Calculate(6m, 8m), 10m },
        // x: 0 − 2000 × 40 × sin 90° = −80000; y: 3000 × 20 + 2000 × 15 − 0 = 90000;
        // √(80000² + 90000²) / 3000 = 120415.9 / 3000 = 40.138…
        { "_360Momentum", () => new ThreeSixtyMomentumS1Calc().Calculate(3000m, 2000m, 20m, 0m, 15m, 0m, 40m, 90m), 40.13m },
    };

    [Theory, MemberData(nameof(Families))]
    public void Family_computes_its_formula(string family, Func<decimal> calculate, decimal expected)
    {
        Assert.Equal((family, expected), (family, calculate()));
    }

    [Theory]
    [InlineData(12.349, 2, 12.34)]
    [InlineData(-12.349, 2, -12.34)]
    [InlineData(0.99999, 4, 0.9999)]
    [InlineData(-0.99999, 4, -0.9999)]
    public void Truncation_cuts_toward_zero(double value, int places, double expected)
    {
        var d = (decimal)value;
        Assert.Equal((decimal)expected, places == 2 ? MathUtil.Truncate2(d) : MathUtil.Truncate4(d));
    }

    [Fact]
    public void A_negative_radicand_throws()
    {
        Assert.Throws<NegativeRadicandException>(() => MathUtil.Sqrt(-1));
        // 30² − 30 × 100 × 0.5 < 0: a subtracted segment longer than the speed allows.
        Assert.Throws<NegativeRadicandException>(() => new SpeedCombinedCalc().Calculate(30m, 100m, 0.5m, false));
    }
}
