/*
 * Sets up the app's window around MainPage, and keeps a static table that maps each user-facing
 * calculator title to the page type that implements it. The App constructor loads the resources
 * defined in App.xaml, and MAUI then calls CreateWindow to get the window, so resources exist
 * before MainPage is built. CalculatorRegistry is only data. It builds no pages and holds no state
 * beyond the dictionary, which is filled once when the static class is first used.
 */
using DALRIRA.Pages.Calculators;
using System;
using System.Collections.Generic;
using Microsoft.Maui.Controls;

namespace DALRIRA;

public partial class App : Microsoft.Maui.Controls.Application
{
	/// <summary>
	/// MAUI builds this object at startup. The constructor does no work of its own beyond loading
	/// the XAML markup.
	/// </summary>
	public App()
	{
		// This method is generated from App.xaml. It must run before any page is created, so that
		// the application-level resources and styles defined there can be found when MainPage,
		// built later in CreateWindow, looks them up.
		this.InitializeComponent();
	}

	/// <summary>
	/// MAUI calls this when the app needs a window. The activationState argument can be null and is
	/// ignored here, so every window opens the same way.
	/// </summary>
	protected override Window CreateWindow(IActivationState? activationState)
	{
		// Each call makes a new MainPage rather than reusing one, so no page state carries over
		// between windows.
		return new Window(new MainPage());
	}
}

/// <summary>
/// Maps each calculator's display title to the Type of its page class. It stores types, not
/// instances, so whatever reads an entry must create the page itself.
/// </summary>
public static class CalculatorRegistry
{
    /// <summary>
    /// The dictionary uses the default comparer, which is ordinal and case-sensitive. A title must
    /// match exactly, symbols included: "Grade" finds typeof(Grade), but "grade" does not, and the
    /// indexer throws KeyNotFoundException for it, while TryGetValue returns false. The entries use
    /// indexer syntax, so a repeated title would silently replace the earlier entry rather than
    /// throw. Enumeration order is not guaranteed to follow the order written here. The field is
    /// readonly, but the dictionary itself can still be changed at run time.
    /// </summary>
    public static readonly Dictionary<string, Type> ByTitle = new()
    {
        ["Speed Sliding To Stop"] = typeof(SpeedSlidingStop),
        ["Velocity Sliding Stop"] = typeof(VelocitySlidingStop),
        ["Velocity with KE and Weight"] = typeof(VelocityKe),
        ["Speed with KE and Weight"] = typeof(SpeedKe),
        ["Speed Combined"] = typeof(SpeedCombined),
        ["Velocity Combined"] = typeof(VelocityCombined),
        ["MPH to FPS"] = typeof(VelocityConvert),
        ["FPS to MPH"] = typeof(SpeedConvert),
        ["Grade"] = typeof(Grade),
        ["Superelevation"] = typeof(Superelevation),
        ["CoM Longitudinal Front"] = typeof(CoMLongitudinalFront),
        ["CoM Longitudinal Rear"] = typeof(CoMLongitudinalRear),
        ["CoM Lateral Left"] = typeof(CoMLateralLeft),
        ["CoM Lateral Right"] = typeof(CoMLateralRight),
        ["Acceleration / Deceleration Rate"] = typeof(AccelerationDecelerationRate),
        ["Coefficient of Friction Adjustments"] = typeof(CoFMain),
        ["Drag Sled"] = typeof(CoFPull),
        ["Skid Testing"] = typeof(CoFSkid),
        ["Accel/Decel Factor with Velocity"] = typeof(CoFAccel),
        ["Accel/Decel Factor with Distance"] = typeof(CoFDist),
        ["With Starting and Ending Velocity"] = typeof(CoFHiLo),
        ["Accel/Decel Rate is Known"] = typeof(CoFRate),
        ["Kinetic Energy (Mass/Velocity)"] = typeof(KineticEnergy),
        ["Kinetic Energy (Speed/Weight)"] = typeof(KineticEnergyS),
        ["Work (Sliding Work Energy)"] = typeof(WorkCoF),
        ["Work"] = typeof(Work),
        ["Constant Velocity"] = typeof(VelocityConst),
        ["Constant Time"] = typeof(TimeConst),
        ["Constant Distance"] = typeof(DistanceConst),
        ["Distance to Stop"] = typeof(Distance),
        ["Distance to Stop from Velocity"] = typeof(DistanceV),
        ["Distance from Acceleration and Time"] = typeof(DistanceT),
        ["Distance from Friction and Time"] = typeof(DistanceAT),
        ["Distance from Velocity, Acceleration and Time"] = typeof(DistanceVa),
        ["Distance from Velocity, Friction and Time"] = typeof(DistanceVt),
        ["Time from CyneNia and Acceleration"] = typeof(TimeVa),
        ["Time from Speed Change and Friction"] = typeof(TimeS),
        ["Time from Acceleration / Deceleration Rate"] = typeof(TimeA),
        ["Time from Distance and Friction"] = typeof(TimeD),
        ["Time from Velocity and Friction"] = typeof(TimeG),
        ["Time from Change in Velocity"] = typeof(TimeV),
        ["Radius of Circle"] = typeof(RadiusOfCircle),
        ["Speed Critical Speed"] = typeof(SpeedCs),
        ["Velocity Critical Speed"] = typeof(VelocityCs),
        ["Speed with Superelevation"] = typeof(SpeedSe),
        ["Velocity with Superelevation"] = typeof(VelocitySe),
        ["Speed Airborne"] = typeof(SpeedAir),
        ["Velocity Airborne"] = typeof(VelocityAir),
        ["Speed Fall"] = typeof(SpeedFall),
        ["Velocity Fall"] = typeof(VelocityFall),
        ["Speed Airborne Level"] = typeof(SpeedAirLevel),
        ["Velocity Airborne Level"] = typeof(VelocityAirLevel),
        ["Apogee"] = typeof(Apogee),
        ["Grade Angle in Degrees"] = typeof(GradeAngleDegrees),
        ["Grade Percent"] = typeof(GradePercent),
        ["Distance to Swerve"] = typeof(DistanceSwerve),
        ["Propensity to Roll"] = typeof(PropensityToRoll),
        ["Velocity to Roll (from Propensity)"] = typeof(VelocityRoll),
        ["Velocity to Roll (from Track/CG)"] = typeof(VelocityRollProp),
        ["Speed from Angle"] = typeof(SpeedAngle),
        ["Maximum Speed"] = typeof(SpeedMaximum),
        ["Minimum Speed"] = typeof(SpeedMinimum),
        ["Velocity from Angle"] = typeof(VelocityAngle),
        ["Maximum Velocity"] = typeof(VelocityMaximum),
        ["Minimum Velocity"] = typeof(VelocityMinimum),
        ["Horizontal Speed"] = typeof(SpeedHorizontal),
        ["Vertical Speed"] = typeof(SpeedVertical),
        ["Projection Efficiency"] = typeof(ProjectionEfficiency),
        ["Lateral Friction Equation (Speed)"] = typeof(LateralFrictionEquationS),
        ["Lateral Friction Equation (Velocity)"] = typeof(LateralFrictionEquationV),
        ["Lean Angle"] = typeof(LeanAngle),
        ["Radius to Negotiate (Speed)"] = typeof(RadiusToNegotiateS),
        ["Radius to Negotiate (Velocity)"] = typeof(RadiusToNegotiateV),
        ["Speed from RPM"] = typeof(SpeedFromRPM),
        ["General Momentum (Speed)"] = typeof(GeneralMomentumS),
        ["General Momentum (Velocity)"] = typeof(GeneralMomentumV),
        ["Inline Momentum"] = typeof(InlineMomentum),
        ["360° Momentum"] = typeof(ThreeSixtyMomentumCombined),
        ["360° Momentum - Veh 1 Speed"] = typeof(ThreeSixtyMomentumS1),
        ["360° Momentum - Veh 2 Speed"] = typeof(ThreeSixtyMomentumS2),
        ["360° Momentum - Veh 1 Velocity"] = typeof(ThreeSixtyMomentumV1),
        ["360° Momentum - Veh 2 Velocity"] = typeof(ThreeSixtyMomentumV2),
        ["CyneNia Vehicle 1"] = typeof(CyneNia1),
        ["Delta-S Vehicle 1"] = typeof(DeltaS1),
        ["Delta-S Vehicle 2 (from Speed)"] = typeof(DeltaS2S),
        ["CyneNia Vehicle 2 (from Velocity)"] = typeof(CyneNia2V),
        ["CyneNia Vehicle 2 (from Speed)"] = typeof(CyneNia2S),
        ["Delta-S Vehicle 2 (from Velocity)"] = typeof(DeltaS2V),
        ["PDOF Vehicle 1 (Speed)"] = typeof(PDOFveh1S),
        ["PDOF Vehicle 1 (Velocity)"] = typeof(PDOFveh1V),
        ["PDOF Vehicle 2 (Speed)"] = typeof(PDOFveh2S),
        ["PDOF Vehicle 2 (Velocity)"] = typeof(PDOFveh2V),
        ["Vehicle 1 X-Momentum"] = typeof(Veh1XMomentum),
        ["Vehicle 1 Y-Momentum"] = typeof(Veh1YMomentum),
        ["Vehicle 2 X-Momentum"] = typeof(Veh2XMomentum),
        ["Vehicle 2 Y-Momentum"] = typeof(Veh2YMomentum),
        ["Momentum Resultant X"] = typeof(MomentumResultantX),
        ["Momentum Resultant Y"] = typeof(MomentumResultantY),
        ["Total Momentum Magnitude"] = typeof(TotalMomentumMagnitude),
        ["Speed Vehicle 2"] = typeof(SpeedVeh2),
        ["Total Momentum Magnitude V2V"] = typeof(TotalMomentumMagnitudeV2V),
        ["Total Momentum Magnitude V2S"] = typeof(TotalMomentumMagnitudeV2S),
        ["Impact Momentum V2X (Velocity)"] = typeof(ImpactMomentumV2XV),
        ["Impact Momentum V2X (Speed)"] = typeof(ImpactMomentumV2XS),
        ["Speed Vehicle 1"] = typeof(SpeedVeh1),
        ["Total Momentum Magnitude V1"] = typeof(TotalMomentumMagnitudeV1),
        ["Total Momentum Magnitude V2"] = typeof(TotalMomentumMagnitudeV2)
    };
}
