using System.Globalization;
using Bunit;
using DALRIRA.Pages.Calculators;
using DataProvider.Services;
using Bunit.Rendering;
using Microsoft.AspNetCore.Components;

namespace DALRIRA.Tests.UI;

/// <summary>
/// Every calculator page opened in a tab as NavMenu opens it, its inputs typed into its
/// DecimalInput fields (given in field order, typed from the last field to the first, so a divisor
/// is in place before what it divides), its result checked against a value worked out by hand from the
/// formula, then saved through its Save Variable button or its own save button.
/// </summary>
public class CalculatorPageTests
{
    public static TheoryData<Type, string, decimal[], decimal> Pages => new()
    {
        // d = s² / (30 f) = 900 / 22.5
        { typeof(DistanceSwerve), "Distance to Swerve to Avoid", new[] { 30m, 0.75m }, 40m },
        // S = √(30 KE / W) = √(1500000 / 4000) = √375 ≈ 19.365, cut to 19.36
        { typeof(SpeedKe), "Speed with KE and Weight", new[] { 50000m, 4000m }, 19.36m },
        // KE = 0.5 m V² = 0.5 × 150 × 900
        { typeof(KineticEnergy), "Kinetic Energy (Mass/Velocity)", new[] { 150m, 30m }, 67500m },
        // KE = W S² / 30 = 3000 × 2025 / 30
        { typeof(KineticEnergyS), "Kinetic Energy (Speed/Weight)", new[] { 3000m, 45m }, 202500m },
        // W = F d = 512.5 × 20
        { typeof(Work), "Work", new[] { 512.5m, 20m }, 10250m },
        // V = S × 88/60 = 45 × 88 / 60
        { typeof(VelocityConvert), "MPH to FPS", new[] { 45m }, 66m },
        // S_h = cos θ × S = 0.5 × 50
        { typeof(SpeedHorizontal), "Horizontal Speed", new[] { 60m, 50m }, 25m },
        // S_v = sin θ × S = 0.5 × 45
        { typeof(SpeedVertical), "Vertical Speed", new[] { 30m, 45m }, 22.5m },
        // PE = 64.4 d / v² = 6440 / 400
        { typeof(ProjectionEfficiency), "Projection Efficiency", new[] { 20m, 100m }, 16.1m },
        // h = (V sin θ)² / 64.4 = 20² / 64.4 ≈ 6.211, cut to 6.21
        { typeof(Apogee), "Apogee", new[] { 40m, 30m }, 6.21m },
        // e = rise / run = 3 / 40 = 0.075, cut to 0.07
        { typeof(Superelevation), "Superelevation", new[] { 3m, 40m }, 0.07m },
        // a = f × g = 0.7 × 32.2
        { typeof(AccelerationDecelerationRate), "Acceleration / Deceleration Rate", new[] { 0.7m }, 22.54m },
        // f = V / (g t) = 44 / 64.4 = 0.683…, truncated
        { typeof(CoFAccel), "Accel/Decel Factor with Velocity", new[] { 44m, 2m }, 0.68m },
        // f = d / (16.1 t²) = 50 / 64.4 = 0.776…, truncated
        { typeof(CoFDist), "Accel/Decel Factor with Distance", new[] { 50m, 2m }, 0.77m },
        // f = (V₁ − V₂) / (g t) = 40 / 64.4 = 0.621…, truncated
        { typeof(CoFHiLo), "With Starting and Ending Velocity", new[] { 60m, 20m, 2m }, 0.62m },
        // f = a / g = 22.54 / 32.2
        { typeof(CoFRate), "Accel/Decel Rate is Known", new[] { 22.54m }, 0.7m },
        // t = V / a = 88 / 16
        { typeof(TimeA), "Time from Acceleration / Deceleration Rate", new[] { 88m, 16m }, 5.5m },
        // t = (V₁ − V₂) / a = 40 / 16
        { typeof(TimeV), "Time from Change in Velocity", new[] { 60m, 20m, 16m }, 2.5m },
        // t = d / V = 100 / 8
        { typeof(TimeConst), "Constant Time", new[] { 100m, 8m }, 12.5m },
        // V = d / t = 150 / 4
        { typeof(VelocityConst), "Constant Velocity", new[] { 150m, 4m }, 37.5m },
        // d = V × t = 44 × 2.5
        { typeof(DistanceConst), "Constant Distance", new[] { 44m, 2.5m }, 110m },
        // d = S² / (30 f) = 2025 / 22.5
        { typeof(Distance), "Distance to Stop", new[] { 45m, 0.75m }, 90m },
        // p = W × S / 21.97 = 90000 / 21.97 = 4096.495…, truncated
        { typeof(GeneralMomentumS), "General Momentum (Speed)", new[] { 3000m, 30m }, 4096.49m },
        // p = W × V / 32.2 = 132000 / 32.2 = 4099.378…, truncated
        { typeof(GeneralMomentumV), "General Momentum (Velocity)", new[] { 3000m, 44m }, 4099.37m },
        // Px₂ = w₂ × S₂ × sin θ₂ = 4000 × 20 × sin 30° = 80000 × 0.5
        { typeof(ImpactMomentumV2XS), "Impact Momentum V2X (Speed)", new[] { 4000m, 20m, 30m }, 40000m },
        // Px₂ = w₂ × V₂ × sin θ₂ = 4000 × 29.3 × sin 30° = 117200 × 0.5
        { typeof(ImpactMomentumV2XV), "Impact Momentum V2X (Velocity)", new[] { 4000m, 29.3m, 30m }, 58600m },
        // Px = Px₁ + Px₂ = 45000.5 + 80000.25
        { typeof(MomentumResultantX), "Momentum Resultant X", new[] { 45000.5m, 80000.25m }, 125000.75m },
        // Py = Py₁ + Py₂ = 77942.28 + -30000.5
        { typeof(MomentumResultantY), "Momentum Resultant Y", new[] { 77942.28m, -30000.5m }, 47941.78m },
        // |P| = √(Px² + Py²) = √(1440000 + 250000) = √1690000
        { typeof(TotalMomentumMagnitude), "Total Momentum Magnitude", new[] { 1200m, 500m }, 1300m },
        // |P₁| = w₁ × S₁ = 3000 × 30
        { typeof(TotalMomentumMagnitudeV1), "Total Momentum Magnitude V1", new[] { 3000m, 30m }, 90000m },
        // |P₂| = w₂ × S₂ = 4000 × 20.5
        { typeof(TotalMomentumMagnitudeV2), "Total Momentum Magnitude V2", new[] { 4000m, 20.5m }, 82000m },
        // Px₁ = w₁ × S₁ × sin θ₁ = 3000 × 30 × sin 30° = 90000 × 0.5
        { typeof(Veh1XMomentum), "Vehicle 1 X-Momentum", new[] { 3000m, 30m, 30m }, 45000m },
        // Py₁ = w₁ × S₁ × cos θ₁ = 3000 × 30 × cos 60° = 90000 × 0.5
        { typeof(Veh1YMomentum), "Vehicle 1 Y-Momentum", new[] { 3000m, 30m, 60m }, 45000m },
        // Px₂ = w₂ × S₂ × sin θ₂ = 4000 × 20 × sin 30° = 80000 × 0.5
        { typeof(Veh2XMomentum), "Vehicle 2 X-Momentum", new[] { 4000m, 20m, 30m }, 40000m },
        // Py₂ = w₂ × S₂ × cos θ₂ = 3500 × 40 × cos 120° = 140000 × -0.5
        { typeof(Veh2YMomentum), "Vehicle 2 Y-Momentum", new[] { 3500m, 40m, 120m }, -70000m },
        // R = ΔS₁ / cos PDOF₁ = 20 / cos 60° = 20 / 0.5
        { typeof(PDOFveh1S), "PDOF Vehicle 1 (Speed)", new[] { 20m, 60m }, 40m },
        // R = ΔV₁ / cos PDOF₁ = 30 / cos 45° = 30 × √2 = 42.426…, truncated to 42.42
        { typeof(PDOFveh1V), "PDOF Vehicle 1 (Velocity)", new[] { 30m, 45m }, 42.42m },
        // R = ΔS₂ / cos PDOF₂ = 15 / cos 60° = 15 / 0.5
        { typeof(PDOFveh2S), "PDOF Vehicle 2 (Speed)", new[] { 15m, 60m }, 30m },
        // R = ΔV₂ / cos PDOF₂ = 25 / cos -60° = 25 / 0.5
        { typeof(PDOFveh2V), "PDOF Vehicle 2 (Velocity)", new[] { 25m, -60m }, 50m },
        // ΔV₂ = w₁ × ΔV₁ / w₂ = 3000 × 29.32 / 4000 = 87960 / 4000
        { typeof(CyneNia2V), "CyneNia Vehicle 2 (from Velocity)", new[] { 3000m, 4000m, 29.32m }, 21.99m },
        // ΔS₂ = w₁ × ΔS₁ / w₂ = 3000 × 20 / 4000 = 60000 / 4000
        { typeof(DeltaS2S), "Delta-S Vehicle 2 (from Speed)", new[] { 3000m, 4000m, 20m }, 15m },
        // θ = atan(m) × 180 / π = atan(0.1) × 57.29578 = 0.0996687 × 57.29578 = 5.71059, cut to 4 places
        { typeof(GradeAngleDegrees), "Grade Angle in Degrees", new[] { 0.1m }, 5.7105m },
        // m = tan(θ) = tan(10°) = 0.176327, cut to 4 places
        { typeof(GradePercent), "Grade Percent", new[] { 10m }, 0.1763m },
        // X_left = W_right × TW / W = 1450 × 5 / 3000 = 7250 / 3000 = 2.4166, cut to 2 places
        { typeof(CoMLateralLeft), "CoM Lateral Left", new[] { 1450m, 5m, 3000m }, 2.41m },
        // X_r = W_left × TW / W = 1550 × 5 / 3000 = 7750 / 3000 = 2.5833, cut to 2 places
        { typeof(CoMLateralRight), "CoM Lateral Right", new[] { 1550m, 5m, 3000m }, 2.58m },
        // X_front = W_rear × Wb / W = 1200 × 9 / 3000 = 10800 / 3000
        { typeof(CoMLongitudinalFront), "CoM Longitudinal Front", new[] { 1200m, 9m, 3000m }, 3.6m },
        // X_rear = W_front × Wb / W = 1800 × 9 / 3000 = 16200 / 3000
        { typeof(CoMLongitudinalRear), "CoM Longitudinal Rear", new[] { 1800m, 9m, 3000m }, 5.4m },
        // f_lat = S² / (15 R) = 900 / 1500
        { typeof(LateralFrictionEquationS), "Lateral Friction Equation (Speed)", new[] { 30m, 100m }, 0.6m },
        // f_lat = V² / (32.2 R) = 1600 / 3220 = 0.4969, cut to 2 places
        { typeof(LateralFrictionEquationV), "Lateral Friction Equation (Velocity)", new[] { 40m, 100m }, 0.49m },
        // θ = atan(V² / (32.2 R)) × 180 / π = atan(1936 / 6440) × 57.29578 = 0.292027 × 57.29578 = 16.73189, cut to 4 places
        { typeof(LeanAngle), "Lean Angle", new[] { 44m, 200m }, 16.7318m },
        // PTR = T / (2 h_cg) = 5 / 4
        { typeof(PropensityToRoll), "Propensity to Roll", new[] { 5m, 2m }, 1.25m },
        // s = 2.73 × d / √h = 273 / 2
        { typeof(SpeedAirLevel), "Speed Airborne Level", new[] { 100m, 4m }, 136.5m },
        // f = f × n = 0.7 × 0.5
        { typeof(CoFMain), "Coefficient of Friction Adjustments", new[] { 0.7m, 0.5m }, 0.35m },
        // f = F / W = 2800 / 4000
        { typeof(CoFPull), "Drag Sled", new[] { 4000m, 2800m }, 0.7m },
        // ΔV1 = √(64.4 × f × d) = √1610 = 40.124…
        { typeof(CyneNia1), "CyneNia Vehicle 1", new[] { 0.5m, 50m }, 40.12m },
        // ΔV2 = w1 × ΔS1 × 22/15 / w2 = 3000 × 30 × 22/15 / 2000
        { typeof(CyneNia2S), "CyneNia Vehicle 2 (from Speed)", new[] { 3000m, 2000m, 30m }, 66m },
        // ΔS1 = √(30 × f × d) = √900
        { typeof(DeltaS1), "Delta-S Vehicle 1", new[] { 0.5m, 60m }, 30m },
        // ΔS2 = w1 × ΔV1 / (w2 × 22/15) = 150000 / 2933.33… = 51.136…
        { typeof(DeltaS2V), "Delta-S Vehicle 2 (from Velocity)", new[] { 3000m, 2000m, 50m }, 51.13m },
        // S1 = √((Px − P2x)² + (Py − P2y)²) / w1 = √(90000² + 120000²) / 3000 = 150000 / 3000
        { typeof(SpeedVeh1), "Speed Vehicle 1", new[] { 150000m, 200000m, 60000m, 80000m, 3000m }, 50m },
        // d = 16.1 × f × t² = 16.1 × 0.5 × 4
        { typeof(DistanceAT), "Distance from Friction and Time", new[] { 0.5m, 2m }, 32.2m },
        // d = ½ × a × t² = 0.5 × 10 × 9
        { typeof(DistanceT), "Distance from Acceleration and Time", new[] { 10m, 3m }, 45m },
        // d = V² / (64.4 × f) = 1036.84 / 32.2
        { typeof(DistanceV), "Distance to Stop from Velocity", new[] { 32.2m, 0.5m }, 32.2m },
        // d = V₀t + ½at² = 40 + 10
        { typeof(DistanceVa), "Distance from Velocity, Acceleration and Time", new[] { 20m, 2m, 5m }, 50m },
        // d = V₀t + 16.1 × f × t² = 40 + 32.2
        { typeof(DistanceVt), "Distance from Velocity, Friction and Time", new[] { 20m, 2m, 0.5m }, 72.2m },
        // m = rise / run = 1 / 20
        { typeof(Grade), "Grade", new[] { 1m, 20m }, 0.05m },
        // R = c² / (8m) + m / 2 = 10000 / 40 + 2.5
        { typeof(RadiusOfCircle), "Radius of Circle", new[] { 100m, 5m }, 252.5m },
        // r = s² / (15 × f) = 900 / 7.5
        { typeof(RadiusToNegotiateS), "Radius to Negotiate (Speed)", new[] { 30m, 0.5m }, 120m },
        // r = V² / (32.2 × f) = 1036.84 / 16.1
        { typeof(RadiusToNegotiateV), "Radius to Negotiate (Velocity)", new[] { 32.2m, 0.5m }, 64.4m },
        // s = 2.73 × d / (cos θ × √(h + d × tan θ)) = 87.36 / (cos 45° × √50) = 87.36 / 5 = 17.472
        { typeof(SpeedAir), "Speed Airborne", new[] { 32m, 18m, 45m }, 17.47m },
        // s = √(30 × f × d) / (cos θ + f × sin θ) = 30 / (0.5 + 0.5 × 0.8660) = 32.153…
        { typeof(SpeedAngle), "Speed from Angle", new[] { 60m, 0.5m, 60m }, 32.15m },
        // s = √(s₀² + 30 × d × f) = √(1600 + 900)
        { typeof(SpeedCombined), "Speed Combined", new[] { 40m, 60m, 0.5m }, 50m },
        // s = V × 60 / 88 = 88 × 60 / 88
        { typeof(SpeedConvert), "FPS to MPH", new[] { 88m }, 60m },
        // s = 3.86 × √(r × f) = 3.86 × √100
        { typeof(SpeedCs), "Speed Critical Speed", new[] { 400m, 0.25m }, 38.6m },
        // s = 2.73 × d / (cos θ × √(h + d × tan θ)) = 109.2 / (cos 45° × √50) = 109.2 / 5
        { typeof(SpeedFall), "Speed Fall", new[] { 40m, 10m, 45m }, 21.84m },
        // s = π × n × d / (g × a × 1056) = π × 2000 × 26 / 3696 = 44.199…
        { typeof(SpeedFromRPM), "Speed from RPM", new[] { 2000m, 26m, 1m, 3.5m }, 44.19m },
        // s = 3.86 × √(r × (f + tan θ)) = 3.86 × √(100 × 1.44) = 3.86 × 12
        { typeof(SpeedMaximum), "Maximum Speed", new[] { 100m, 0.44m, 45m }, 46.32m },
        // s = 3.86 × √(r × (f − tan θ)) = 3.86 × √(100 × (0.8 − 0.17633)) = 3.86 × 7.8973 = 30.483…
        { typeof(SpeedMinimum), "Minimum Speed", new[] { 100m, 0.8m, 10m }, 30.48m },
        // s = 3.86 × √(R × (f + e) / (1 − f × e)) = 3.86 × √(70 / 0.9) = 3.86 × 8.8192 = 34.042…
        { typeof(SpeedSe), "Speed with Superelevation", new[] { 100m, 0.5m, 0.2m }, 34.04m },
        // s = √(30 × d × f) = √900
        { typeof(SpeedSlidingStop), "Speed Sliding To Stop", new[] { 60m, 0.5m }, 30m },
        // S2 = √((Px − P1x)² + (Py − P1y)²) / w2 = √(90000² + 120000²) / 2500 = 150000 / 2500
        { typeof(SpeedVeh2), "Speed Vehicle 2", new[] { 150000m, 200000m, 60000m, 80000m, 2500m }, 60m },
        // S1 = √((w1·sf1·sin 90° − 0)² + (w2·sf2·cos 0° − w2·s2·cos 0°)²) / w1 = √(90000² + (40000 − 160000)²) / 3000 = 150000 / 3000
        { typeof(ThreeSixtyMomentumS1), "360° Momentum - Veh 1 Speed", new[] { 3000m, 2000m, 30m, 90m, 20m, 0m, 80m, 0m }, 50m },
        // S2 = √((w2·sf2·sin 90° − 0)² + (w1·sf1·cos 0° − w1·s1·cos 0°)²) / w2 = √(90000² + (60000 − 180000)²) / 2000 = 150000 / 2000
        { typeof(ThreeSixtyMomentumS2), "360° Momentum - Veh 2 Speed", new[] { 3000m, 2000m, 20m, 0m, 45m, 90m, 60m, 0m }, 75m },
        // V1 = √((w1·vf1·sin 90°)² + (w2·vf2 − w2·v2)²) / w1 = √(120000² + (60000 − 220000)²) / 3000 = 200000 / 3000 = 66.66…
        { typeof(ThreeSixtyMomentumV1), "360° Momentum - Veh 1 Velocity", new[] { 3000m, 2000m, 40m, 90m, 30m, 0m, 110m, 0m }, 66.66m },
        // V2 = √((w2·vf2·sin 90°)² + (w1·vf1 − w1·v1)²) / w2 = √(60000² + (60000 − 180000)²) / 2000 = 134164.07 / 2000 = 67.082…
        { typeof(ThreeSixtyMomentumV2), "360° Momentum - Veh 2 Velocity", new[] { 4000m, 2000m, 15m, 0m, 30m, 90m, 45m, 0m }, 67.08m },
        // t = 0.249 × √(d / f) = 0.249 × √400 = 0.249 × 20
        { typeof(TimeD), "Time from Distance and Friction", new[] { 100m, 0.25m }, 4.98m },
        // t = V / (f × 32.2) = 50 / 16.1 = 3.105…
        { typeof(TimeG), "Time from Velocity and Friction", new[] { 50m, 0.5m }, 3.1m },
        // t = 0.0455 × (S1 − S2) / f = 0.0455 × 30 / 0.7 = 1.365 / 0.7
        { typeof(TimeS), "Time from Speed Change and Friction", new[] { 50m, 20m, 0.7m }, 1.95m },
        // t = ΔV / a = 50 / 20
        { typeof(TimeVa), "Time from CyneNia and Acceleration", new[] { 50m, 20m }, 2.5m },
        // P = √((w1·vf1·sin 0° + w2·vf2·sin 90°)² + (w1·vf1·cos 0° + w2·vf2·cos 90°)²) = √(90000² + 120000²)
        { typeof(TotalMomentumMagnitudeV2V), "Total Momentum Magnitude V2V", new[] { 3000m, 40m, 0m, 4000m, 22.5m, 90m }, 150000m },
        // P = √((w1·sf1·sin 90° + w2·sf2·sin 0°)² + (w1·sf1·cos 90° + w2·sf2·cos 0°)²) = √(70000² + 240000²)
        { typeof(TotalMomentumMagnitudeV2S), "Total Momentum Magnitude V2S", new[] { 2000m, 35m, 90m, 4000m, 60m, 0m }, 250000m },
        // V = 4.01 × d × √(1 + m²) / √(h + d × m) = 4.01 × 40 × 1.25 / √36 = 200.5 / 6 = 33.416…
        { typeof(VelocityAir), "Velocity Airborne", new[] { 40m, 6m, 0.75m }, 33.41m },
        // V = 4.01 × d / √h = 401 / 2
        { typeof(VelocityAirLevel), "Velocity Airborne Level", new[] { 100m, 4m }, 200.5m },
        // V = 5.67 × √(r × tan θ) = 5.67 × √(100 × 1)
        { typeof(VelocityAngle), "Velocity from Angle", new[] { 100m, 45m }, 56.7m },
        // V = √(V₀² + 64.4 × d × f) = √(1600 + 1610) = √3210 = 56.656…
        { typeof(VelocityCombined), "Velocity Combined", new[] { 40m, 50m, 0.5m }, 56.65m },
        // V = 5.67 × √(r × f) = 5.67 × √100
        { typeof(VelocityCs), "Velocity Critical Speed", new[] { 400m, 0.25m }, 56.7m },
        // V = 4.01 × d / (cos θ × √(h + d × tan θ)) = 160.4 / (cos 45° × √50) = 160.4 / 5
        { typeof(VelocityFall), "Velocity Fall", new[] { 40m, 10m, 45m }, 32.08m },
        // V = √(64.4 × KE / w) = √(6440000 / 4025) = √1600
        { typeof(VelocityKe), "Velocity with KE and Weight", new[] { 100000m, 4025m }, 40m },
        // V = 5.67 × √(r × (f + tan θ)) = 5.67 × √(100 × 1.44) = 5.67 × 12
        { typeof(VelocityMaximum), "Maximum Velocity", new[] { 100m, 0.44m, 45m }, 68.04m },
        // V = 5.67 × √(r × (f − tan θ)) = 5.67 × √(100 × (0.8 − 0.17633)) = 5.67 × 7.8973 = 44.777…
        { typeof(VelocityMinimum), "Minimum Velocity", new[] { 100m, 0.8m, 10m }, 44.77m },
        // V = 5.67 × √(r × PTR) = 5.67 × √121 = 5.67 × 11
        { typeof(VelocityRoll), "Velocity to Roll (from Propensity)", new[] { 100m, 1.21m }, 62.37m },
        // V = 5.67 × √(r × tw / (2 × h)) = 5.67 × √(7200 / 72) = 5.67 × 10
        { typeof(VelocityRollProp), "Velocity to Roll (from Track/CG)", new[] { 100m, 72m, 36m }, 56.7m },
        // V = 5.67 × √(R × (f + e) / (1 − f × e)) = 5.67 × √(70 / 0.9) = 5.67 × 8.8192 = 50.004…
        { typeof(VelocitySe), "Velocity with Superelevation", new[] { 100m, 0.5m, 0.2m }, 50m },
        // V = √(64.4 × d × f) = √4508 = 67.141…
        { typeof(VelocitySlidingStop), "Velocity Sliding Stop", new[] { 100m, 0.7m }, 67.14m },
        // W = f × w × d = 0.7 × 4000 × 50
        { typeof(WorkCoF), "Work (Sliding Work Energy)", new[] { 0.7m, 4000m, 50m }, 140000m },
    };

    /// <summary>Pages whose result has its own save button in place of Save Variable.</summary>
    public static TheoryData<Type, string, decimal[], decimal, string> OwnSaveButtons => new()
    {
        // V1 = (W1 × V3 + W2 × V4 − W2 × V2) / W1 = (90000 + 70000 − 40000) / 3000
        { typeof(InlineMomentum), "Inline Momentum", new[] { 3000m, 2000m, 20m, 30m, 35m }, 40m, "Save V1" },
        // S2 = (w1·sf1·sin 30° + w2·sf2·sin 60°) / (w2 × sin 90°) = 79641.02 / 2000 = 39.82;
        // S1 = (w1·sf1·cos 30° + w2·sf2·cos 60° − w2·S2·cos 90°) / w1 = 97942.29 / 3000 = 32.647…
        { typeof(ThreeSixtyMomentumCombined), "360° Momentum", new[] { 3000m, 30m, 30m, 2000m, 20m, 60m, 90m }, 32.64m, "Save S1" },
    };

    [Theory, MemberData(nameof(Pages)), MemberData(nameof(OwnSaveButtons))]
    public void Page_computes_and_saves_its_result(Type page, string title, decimal[] inputs, decimal expected, string save = "Save Variable")
    {
        using var ctx = new AppTestContext();
        var cut = OpenInTab(ctx, page, title);

        TypeInputs(cut, inputs);

        Assert.Contains(expected.ToString(CultureInfo.InvariantCulture), Text(cut));
        cut.FindAll("button").First(b => b.TextContent.Contains(save)).Click();
        var saved = Assert.Single(ctx.Get<SavedVariablesService>().GetVariables());
        Assert.Equal(expected, saved.Value);
        Assert.Equal(title, saved.CalculatorName);
        Assert.NotEmpty(saved.Steps!);
    }

    /// <summary>Pages with the input, a divisor or the drop, that is then set back to zero.</summary>
    public static TheoryData<Type, string, decimal[], int, string> ZeroedInputs => new()
    {
        { typeof(DistanceV), "Distance to Stop from Velocity", new[] { 32.2m, 0.5m }, 1, "Save Variable" },
        { typeof(SpeedFromRPM), "Speed from RPM", new[] { 2000m, 26m, 1m, 3.5m }, 2, "Save Variable" },
        { typeof(TimeS), "Time from Speed Change and Friction", new[] { 50m, 20m, 0.7m }, 2, "Save Variable" },
        { typeof(TimeVa), "Time from CyneNia and Acceleration", new[] { 50m, 20m }, 1, "Save Variable" },
        { typeof(VelocityAirLevel), "Velocity Airborne Level", new[] { 100m, 4m }, 1, "Save Variable" },
        { typeof(InlineMomentum), "Inline Momentum", new[] { 3000m, 2000m, 20m, 30m, 35m }, 0, "Save V1" },
        { typeof(ThreeSixtyMomentumCombined), "360° Momentum", new[] { 3000m, 30m, 30m, 2000m, 20m, 60m, 90m }, 0, "Save S1" },
    };

    /// <summary>The result of the earlier inputs is neither kept nor saved once an input is zero.</summary>
    [Theory, MemberData(nameof(ZeroedInputs))]
    public void An_input_set_back_to_zero_leaves_no_earlier_result_to_save(Type page, string title, decimal[] inputs, int zeroed, string save)
    {
        using var ctx = new AppTestContext();
        var cut = OpenInTab(ctx, page, title);
        TypeInputs(cut, inputs);

        cut.FindAll("input[inputmode=decimal]")[zeroed].Input("0");
        cut.FindAll("button").FirstOrDefault(b => b.TextContent.Contains(save))?.Click();

        Assert.All(ctx.Get<SavedVariablesService>().GetVariables(), v => Assert.Equal(0m, v.Value));
    }

    public static TheoryData<Type, string, decimal[], string> Errors => new()
    {
        { typeof(VelocityKe), "Velocity with KE and Weight", new[] { 100m, 0m }, "Cannot divide by a zero Weight" },
        { typeof(SpeedKe), "Speed with KE and Weight", new[] { 100m, 0m }, "Cannot divide by a zero Weight" },
        { typeof(SpeedKe), "Speed with KE and Weight", new[] { 100m, -4m }, "Cannot take the square root of a negative number" },
        { typeof(ProjectionEfficiency), "Projection Efficiency", new[] { 0m, 100m }, "Cannot divide by a zero Velocity" },
        { typeof(Superelevation), "Superelevation", new[] { 3m, 0m }, "Cannot divide by a zero Run" },
        { typeof(CoFAccel), "Accel/Decel Factor with Velocity", new[] { 44m, 0m }, "Cannot divide by a zero Time" },
        { typeof(CoFDist), "Accel/Decel Factor with Distance", new[] { 50m, 0m }, "Cannot divide by a zero Time" },
        { typeof(CoFHiLo), "With Starting and Ending Velocity", new[] { 60m, 20m, 0m }, "Cannot divide by a zero Time" },
        { typeof(TimeA), "Time from Acceleration / Deceleration Rate", new[] { 88m, 0m }, "Cannot divide by a zero Acceleration / Deceleration Rate" },
        { typeof(TimeV), "Time from Change in Velocity", new[] { 60m, 20m, 0m }, "Cannot divide by a zero Acceleration / Deceleration Rate" },
        { typeof(TimeConst), "Constant Time", new[] { 100m, 0m }, "Cannot divide by a zero Velocity" },
        { typeof(VelocityConst), "Constant Velocity", new[] { 150m, 0m }, "Cannot divide by a zero Time" },
        { typeof(Distance), "Distance to Stop", new[] { 45m, 0m }, "Cannot divide by a zero Coefficient of Friction" },
        { typeof(CyneNia2V), "CyneNia Vehicle 2 (from Velocity)", new[] { 3000m, 0m, 29.32m }, "Cannot divide by a zero Weight 2" },
        { typeof(DeltaS2S), "Delta-S Vehicle 2 (from Speed)", new[] { 3000m, 0m, 20m }, "Cannot divide by a zero Weight 2" },
        { typeof(CoMLateralLeft), "CoM Lateral Left", new[] { 1450m, 5m, 0m }, "Cannot divide by a zero Weight" },
        { typeof(CoMLateralRight), "CoM Lateral Right", new[] { 1550m, 5m, 0m }, "Cannot divide by a zero Weight" },
        { typeof(CoMLongitudinalFront), "CoM Longitudinal Front", new[] { 1200m, 9m, 0m }, "Cannot divide by a zero Weight" },
        { typeof(CoMLongitudinalRear), "CoM Longitudinal Rear", new[] { 1800m, 9m, 0m }, "Cannot divide by a zero Weight" },
        { typeof(LateralFrictionEquationS), "Lateral Friction Equation (Speed)", new[] { 30m, 0m }, "Cannot divide by a zero Radius" },
        { typeof(LateralFrictionEquationV), "Lateral Friction Equation (Velocity)", new[] { 40m, 0m }, "Cannot divide by a zero Radius" },
        { typeof(PropensityToRoll), "Propensity to Roll", new[] { 5m, 0m }, "Cannot divide by a zero CG Height" },
        { typeof(VelocityKe), "Velocity with KE and Weight", new[] { -100000m, 4025m }, "Cannot take the square root of a negative number" },
        { typeof(SpeedAirLevel), "Speed Airborne Level", new[] { 100m, -4m }, "Cannot take the square root of a negative number" },
        { typeof(VelocityAirLevel), "Velocity Airborne Level", new[] { 100m, -4m }, "Cannot take the square root of a negative number" },
        { typeof(CyneNia1), "CyneNia Vehicle 1", new[] { -0.5m, 50m }, "Cannot take the square root of a negative number" },
        { typeof(SpeedCombined), "Speed Combined", new[] { 10m, 10m, -1m }, "Cannot take the square root of a negative number" },
        { typeof(SpeedCs), "Speed Critical Speed", new[] { -400m, 0.25m }, "Cannot take the square root of a negative number" },
        { typeof(VelocityCs), "Velocity Critical Speed", new[] { -400m, 0.25m }, "Cannot take the square root of a negative number" },
        { typeof(TimeD), "Time from Distance and Friction", new[] { -100m, 0.25m }, "Cannot take the square root of a negative number" },
        { typeof(VelocityAngle), "Velocity from Angle", new[] { -100m, 45m }, "Cannot take the square root of a negative number" },
        { typeof(VelocityRoll), "Velocity to Roll (from Propensity)", new[] { -100m, 1.21m }, "Cannot take the square root of a negative number" },
        { typeof(VelocityRollProp), "Velocity to Roll (from Track/CG)", new[] { 100m, 72m, 0m }, "Cannot divide by a zero CG Height" },
        { typeof(VelocityRollProp), "Velocity to Roll (from Track/CG)", new[] { -100m, 72m, 36m }, "Cannot take the square root of a negative number" },
        { typeof(SpeedAir), "Speed Airborne", new[] { 10m, 5m, 90m }, "The angle is at or near 90 degrees" },
        { typeof(SpeedAir), "Speed Airborne", new[] { 10m, -20m, 0m }, "The value under the square root (±h ± d × tan θ) is zero or negative" },
        { typeof(SpeedFall), "Speed Fall", new[] { 10m, 5m, 90m }, "The angle is at or near 90 degrees" },
        { typeof(SpeedFall), "Speed Fall", new[] { 10m, -20m, 0m }, "The value under the square root (±h ± d × tan θ) is zero or negative" },
        { typeof(VelocityFall), "Velocity Fall", new[] { 10m, 5m, 90m }, "The angle is at or near 90 degrees" },
        { typeof(VelocityFall), "Velocity Fall", new[] { 10m, -20m, 0m }, "The value under the square root (±h ± d × tan θ) is zero or negative" },
    };

    /// <summary>A minus sign typed by mistake makes these pages' radicands negative.</summary>
    public static TheoryData<Type, string, decimal[], string> NegativeRadicands => new()
    {
        { typeof(SpeedAngle), "Speed from Angle", new[] { 100m, -0.68m, 10m }, "Cannot take the square root of a negative number" },
        { typeof(SpeedMaximum), "Maximum Speed", new[] { 100m, -0.68m, 10m }, "Cannot take the square root of a negative number" },
        { typeof(SpeedMinimum), "Minimum Speed", new[] { 100m, -0.68m, 10m }, "Cannot take the square root of a negative number" },
        { typeof(SpeedSe), "Speed with Superelevation", new[] { 100m, -0.68m, 0.05m }, "Cannot take the square root of a negative number" },
        { typeof(SpeedSlidingStop), "Speed Sliding To Stop", new[] { 100m, -0.68m }, "Cannot take the square root of a negative number" },
        { typeof(VelocityMaximum), "Maximum Velocity", new[] { 100m, -0.68m, 10m }, "Cannot take the square root of a negative number" },
        { typeof(VelocityMinimum), "Minimum Velocity", new[] { 100m, -0.68m, 10m }, "Cannot take the square root of a negative number" },
        { typeof(VelocitySe), "Velocity with Superelevation", new[] { 100m, -0.68m, 0.05m }, "Cannot take the square root of a negative number" },
        // V = √(V₀² + 64.4 d f) = √(900 − 4379.2)
        { typeof(VelocityCombined), "Velocity Combined", new[] { 30m, 100m, -0.68m }, "Cannot take the square root of a negative number" },
        // h + d × m = 10 − 50
        { typeof(VelocityAir), "Velocity Airborne", new[] { 100m, 10m, -0.5m }, "The value under the square root (h + d × m) is zero or negative" },
    };

    /// <summary>An input the calc rejects shows the page's message in place of a result.</summary>
    [Theory, MemberData(nameof(Errors)), MemberData(nameof(NegativeRadicands))]
    public void Page_shows_its_error_instead_of_a_result(Type page, string title, decimal[] inputs, string message)
    {
        using var ctx = new AppTestContext();
        var cut = OpenInTab(ctx, page, title);

        TypeInputs(cut, inputs);

        Assert.Contains(message, cut.Find(".calc-error-banner").TextContent);
        Assert.DoesNotContain(cut.FindAll("button"), b => b.TextContent.Contains("Save Variable"));
    }

    /// <summary>Creates the tab through TabService, as NavMenu does, and renders its content.</summary>
    internal static IRenderedComponent<ContainerFragment> OpenInTab(AppTestContext ctx, Type page, string title)
    {
        RenderFragment content = b => { b.OpenComponent(0, page); b.CloseComponent(); };
        ctx.Get<TabService>().CreateTab(title, content);
        return ctx.Render(content);
    }

    /// <summary>Types the inputs from the last field to the first.</summary>
    internal static void TypeInputs(IRenderedComponent<ContainerFragment> cut, params decimal[] inputs)
    {
        for (var i = inputs.Length - 1; i >= 0; i--)
            cut.FindAll("input[inputmode=decimal]")[i].Input(inputs[i].ToString(CultureInfo.InvariantCulture));
    }

    internal static string Text(IRenderedComponent<ContainerFragment> cut) =>
        string.Join(" ", cut.Nodes.Select(n => n.TextContent));
}
