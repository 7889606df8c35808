/*
 * Builds the navigation menu's calculator openers. A case-insensitive table maps each calculator
 * title to an action, and each action asks the injected TabService to create a tab that renders
 * the matching calculator component under that same title. A set of expression properties turns
 * each submenu flag into "open" or null, and a keyboard helper runs a given toggle action when
 * Space or Enter is pressed. OnInitialized runs after injection, fills the table and subscribes to
 * favorites changes so the menu rerenders. Dispose removes that subscription again.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;

namespace DALRIRA.Shared
{
    public partial class NavMenu
    {
        /// <summary>
        /// Blazor sets injected properties before OnInitialized runs, so the default! initializer
        /// only silences the nullable warning and is never read. OnInitialized and Dispose both
        /// rely on this service being present.
        /// </summary>
        [Inject] private DataProvider.Services.IFavoritesService FavoritesService { get; set; } = default!;

        /// <summary>
        /// Every calculator opener ends up in TabService.CreateTab through AddNewTab, so this
        /// service owns the tabs once they are created.
        /// </summary>
        [Inject] private TabService TabService { get; set; } = default!;
        /// <summary>
        /// Evaluated on each read, so it follows _favoritesOpen with no stored state: true gives
        /// "open", false gives null. If it is bound to an attribute, Blazor leaves out an attribute
        /// whose value is null.
        /// </summary>
        private string? _favoritesString => _favoritesOpen ? "open" : null;

        /// <summary>
        /// Each property below has the same shape: its submenu flag being true yields "open" and
        /// false yields null. The value is recomputed on every read, so flipping a flag and
        /// rerendering is enough to update it.
        /// </summary>
        private string? KineticEnergyEquivalentString => KineticEnergyEquivalentSubMenu ? "open" : null;
        private string? ConversionsString => ConversionsSubMenu ? "open" : null;
        private string? GradeSuperlevatationString => GradeSuperelevationSubMenu ? "open" : null;
        private string? CenterMassEquationString => CenterMassEquationsSubMenu ? "open" : null;
        private string? AccelerationDecelerationRateString => AccelerationDecelerationRateSubMenu ? "open" : null;
        private string? AccelerationDecelerationFactorsString => AccelerationDecelerationFactorsSubMenu ? "open" : null;
        private string? DragFactorAdjustmentsString => DragFactorAdjustmentsSubMenu ? "open" : null;
        private string? KineticEnergyWorkString => KineticEnergyWorkSubMenu ? "open" : null;
        private string? ConstantUniformAverageKinematicEquationsString => ConstantUniformAverageKinematicEquationsSubMenu ? "open" : null;
        private string? TimeDistanceEquationsString => TimeDistanceEquationsSubMenu ? "open" : null;
        private string? DistanceEquationsString => DistanceEquationsSubMenu ? "open" : null;
        private string? CriticalSpeedFormulasString => CriticalSpeedFormulasSubMenu ? "open" : null;
        private string? AirborneEquationsString => AirborneEquationsSubMenu ? "open" : null;
        private string? MiscellaneousEquationsString => MiscellaneousEquationsSubMenu ? "open" : null;
        private string? AnglePercentGradeConversionsString => AnglePercentGradeConversionsSubMenu ? "open" : null;
        private string? SwerveAvoidEquationString => SwerveAvoidEquationSubMenu ? "open" : null;
        /// <summary>
        /// Same pattern as its neighbours even though the name lacks the String suffix. It reads
        /// PedestrianEquationsSubMenu.
        /// </summary>
        private string? PedestrianEquations => PedestrianEquationsSubMenu ? "open" : null;
        private string? PedestrianBicycleEquationsString => PedestrianBicycleEquationsSubMenu ? "open" : null;
        private string? MotorcycleEquationsString => MotorcycleEquationsSubMenu ? "open" : null;
        private string? MomentumString => MomentumSubMenu ? "open" : null;
        private string? ChangeVelocitySpeedScalarEquationsString => ChangeVelocitySpeedScalarEquationsSubMenu ? "open" : null;
        private string? PDOFEquationsString => PDOFEquationsSubMenu ? "open" : null;
        private string? VectorAnalysisEquationsString => VectorAnalysisEquationsSubMenu ? "open" : null;

        /// <summary>
        /// Runs the caller-supplied toggle only for the activation keys and ignores every other
        /// key. This lets a keyboard user open or close a menu entry the same way a click would.
        /// </summary>
        private void ToggleOnSpace(KeyboardEventArgs e, Action toggle)
        {
            // A space press usually arrives as Key " " with Code "Space". Code names the physical
            // key, so checking it as well still catches the space bar when a layout reports a
            // different Key. Enter arrives as Key "Enter". A key such as "a" or "Tab" matches none
            // of the three tests, so toggle is not called.
            if (e.Key == " " || e.Code == "Space" || e.Key == "Enter")
                toggle();
        }

        /// <summary>
        /// Starts empty so the field is never null before initialization. OnInitialized replaces it
        /// with a case-insensitive table, so a lookup that runs earlier finds nothing.
        /// </summary>
        private Dictionary<string, Action> _calcOpeners = new();

        /// <summary>
        /// The IComponent constraint means a type that is not a component is rejected at compile
        /// time instead of failing when the tab renders. The title passes straight through to the
        /// tab unchanged.
        /// </summary>
        private void AddNewTab<TComponent>(string title) where TComponent : IComponent
{
    // The fragment is only a recipe: no calculator instance exists until something renders it, and
    // each render of the fragment builds the component from this description.
    RenderFragment content = builder =>
    {
        // Sequence number 0 is enough because the fragment emits exactly one component frame. No
        // attributes are added between opening and closing, so the calculator receives no
        // parameters.
        builder.OpenComponent(0, typeof(TComponent));
        // Every OpenComponent must be matched by CloseComponent, or the render tree frames are
        // left unbalanced.
        builder.CloseComponent();
    };

    // Add a new tab via TabService
    TabService.CreateTab(title, content);
}

/// <summary>
/// OnInitialized runs once per component instance, so the table is built and the favorites handler
/// attached only once for each menu.
/// </summary>
protected override void OnInitialized()
        {
            // StringComparer.OrdinalIgnoreCase makes lookups ignore letter case and compare raw
            // characters without culture rules. For example, _calcOpeners["mph to fps"] finds the
            // "MPH to FPS" entry, and invoking it calls AddNewTab<VelocityConvert>("MPH to FPS"),
            // which opens a tab titled with the stored key, not the lookup text. A title missing
            // from the table makes the indexer throw KeyNotFoundException; TryGetValue avoids
            // that. Because entries use indexer syntax, a repeated key would overwrite the earlier
            // entry instead of throwing. Each key also appears again as its tab title, so a rename
            // must change both strings.
            _calcOpeners = new(StringComparer.OrdinalIgnoreCase)
            {
                ["Speed Sliding To Stop"] = () => AddNewTab<DALRIRA.Pages.Calculators.SpeedSlidingStop>("Speed Sliding To Stop"),
                ["Velocity Sliding Stop"] = () => AddNewTab<DALRIRA.Pages.Calculators.VelocitySlidingStop>("Velocity Sliding Stop"),
                ["Velocity with KE and Weight"] = () => AddNewTab<DALRIRA.Pages.Calculators.VelocityKe>("Velocity with KE and Weight"),
                ["Speed with KE and Weight"] = () => AddNewTab<DALRIRA.Pages.Calculators.SpeedKe>("Speed with KE and Weight"),
                ["Speed Combined"] = () => AddNewTab<DALRIRA.Pages.Calculators.SpeedCombined>("Speed Combined"),
                ["Velocity Combined"] = () => AddNewTab<DALRIRA.Pages.Calculators.VelocityCombined>("Velocity Combined"),
                ["MPH to FPS"] = () => AddNewTab<DALRIRA.Pages.Calculators.VelocityConvert>("MPH to FPS"),
                ["FPS to MPH"] = () => AddNewTab<DALRIRA.Pages.Calculators.SpeedConvert>("FPS to MPH"),
                ["Grade"] = () => AddNewTab<DALRIRA.Pages.Calculators.Grade>("Grade"),
                ["Superelevation"] = () => AddNewTab<DALRIRA.Pages.Calculators.Superelevation>("Superelevation"),
                ["CoM Longitudinal Front"] = () => AddNewTab<DALRIRA.Pages.Calculators.CoMLongitudinalFront>("CoM Longitudinal Front"),
                ["CoM Longitudinal Rear"] = () => AddNewTab<DALRIRA.Pages.Calculators.CoMLongitudinalRear>("CoM Longitudinal Rear"),
                ["CoM Lateral Left"] = () => AddNewTab<DALRIRA.Pages.Calculators.CoMLateralLeft>("CoM Lateral Left"),
                ["CoM Lateral Right"] = () => AddNewTab<DALRIRA.Pages.Calculators.CoMLateralRight>("CoM Lateral Right"),
                ["Acceleration / Deceleration Rate"] = () => AddNewTab<DALRIRA.Pages.Calculators.AccelerationDecelerationRate>("Acceleration / Deceleration Rate"),
                ["Coefficient of Friction Adjustments"] = () => AddNewTab<DALRIRA.Pages.Calculators.CoFMain>("Coefficient of Friction Adjustments"),
                ["Drag Sled"] = () => AddNewTab<DALRIRA.Pages.Calculators.CoFPull>("Drag Sled"),
                ["Skid Testing"] = () => AddNewTab<DALRIRA.Pages.Calculators.CoFSkid>("Skid Testing"),
                ["Accel/Decel Factor with Velocity"] = () => AddNewTab<DALRIRA.Pages.Calculators.CoFAccel>("Accel/Decel Factor with Velocity"),
                ["Accel/Decel Factor with Distance"] = () => AddNewTab<DALRIRA.Pages.Calculators.CoFDist>("Accel/Decel Factor with Distance"),
                ["With Starting and Ending Velocity"] = () => AddNewTab<DALRIRA.Pages.Calculators.CoFHiLo>("With Starting and Ending Velocity"),
                ["Accel/Decel Rate is Known"] = () => AddNewTab<DALRIRA.Pages.Calculators.CoFRate>("Accel/Decel Rate is Known"),
                ["Kinetic Energy (Mass/Velocity)"] = () => AddNewTab<DALRIRA.Pages.Calculators.KineticEnergy>("Kinetic Energy (Mass/Velocity)"),
                ["Kinetic Energy (Speed/Weight)"] = () => AddNewTab<DALRIRA.Pages.Calculators.KineticEnergyS>("Kinetic Energy (Speed/Weight)"),
                ["Work (Sliding Work Energy)"] = () => AddNewTab<DALRIRA.Pages.Calculators.WorkCoF>("Work (Sliding Work Energy)"),
                ["Work"] = () => AddNewTab<DALRIRA.Pages.Calculators.Work>("Work"),
                ["Constant Velocity"] = () => AddNewTab<DALRIRA.Pages.Calculators.VelocityConst>("Constant Velocity"),
                ["Constant Time"] = () => AddNewTab<DALRIRA.Pages.Calculators.TimeConst>("Constant Time"),
                ["Constant Distance"] = () => AddNewTab<DALRIRA.Pages.Calculators.DistanceConst>("Constant Distance"),
                ["Time from Acceleration / Deceleration Rate"] = () => AddNewTab<DALRIRA.Pages.Calculators.TimeA>("Time from Acceleration / Deceleration Rate"),
                ["Time from Distance and Friction"] = () => AddNewTab<DALRIRA.Pages.Calculators.TimeD>("Time from Distance and Friction"),
                ["Time from Velocity and Friction"] = () => AddNewTab<DALRIRA.Pages.Calculators.TimeG>("Time from Velocity and Friction"),
                ["Time from Change in Velocity"] = () => AddNewTab<DALRIRA.Pages.Calculators.TimeV>("Time from Change in Velocity"),
                ["Distance to Stop"] = () => AddNewTab<DALRIRA.Pages.Calculators.Distance>("Distance to Stop"),
                ["Distance to Stop from Velocity"] = () => AddNewTab<DALRIRA.Pages.Calculators.DistanceV>("Distance to Stop from Velocity"),
                ["Distance from Acceleration and Time"] = () => AddNewTab<DALRIRA.Pages.Calculators.DistanceT>("Distance from Acceleration and Time"),
                ["Distance from Friction and Time"] = () => AddNewTab<DALRIRA.Pages.Calculators.DistanceAT>("Distance from Friction and Time"),
                ["Distance from Velocity, Acceleration and Time"] = () => AddNewTab<DALRIRA.Pages.Calculators.DistanceVa>("Distance from Velocity, Acceleration and Time"),
                ["Distance from Velocity, Friction and Time"] = () => AddNewTab<DALRIRA.Pages.Calculators.DistanceVt>("Distance from Velocity, Friction and Time"),
                ["Time from CyneNia and Acceleration"] = () => AddNewTab<DALRIRA.Pages.Calculators.TimeVa>("Time from CyneNia and Acceleration"),
                ["Time from Speed Change and Friction"] = () => AddNewTab<DALRIRA.Pages.Calculators.TimeS>("Time from Speed Change and Friction"),
                ["Radius of Circle"] = () => AddNewTab<DALRIRA.Pages.Calculators.RadiusOfCircle>("Radius of Circle"),
                ["Speed Critical Speed"] = () => AddNewTab<DALRIRA.Pages.Calculators.SpeedCs>("Speed Critical Speed"),
                ["Velocity Critical Speed"] = () => AddNewTab<DALRIRA.Pages.Calculators.VelocityCs>("Velocity Critical Speed"),
                ["Speed with Superelevation"] = () => AddNewTab<DALRIRA.Pages.Calculators.SpeedSe>("Speed with Superelevation"),
                ["Velocity with Superelevation"] = () => AddNewTab<DALRIRA.Pages.Calculators.VelocitySe>("Velocity with Superelevation"),
                ["Speed Airborne"] = () => AddNewTab<DALRIRA.Pages.Calculators.SpeedAir>("Speed Airborne"),
                ["Velocity Airborne"] = () => AddNewTab<DALRIRA.Pages.Calculators.VelocityAir>("Velocity Airborne"),
                ["Speed Fall"] = () => AddNewTab<DALRIRA.Pages.Calculators.SpeedFall>("Speed Fall"),
                ["Velocity Fall"] = () => AddNewTab<DALRIRA.Pages.Calculators.VelocityFall>("Velocity Fall"),
                ["Speed Airborne Level"] = () => AddNewTab<DALRIRA.Pages.Calculators.SpeedAirLevel>("Speed Airborne Level"),
                ["Velocity Airborne Level"] = () => AddNewTab<DALRIRA.Pages.Calculators.VelocityAirLevel>("Velocity Airborne Level"),
                ["Apogee"] = () => AddNewTab<DALRIRA.Pages.Calculators.Apogee>("Apogee"),
                ["Grade Angle in Degrees"] = () => AddNewTab<DALRIRA.Pages.Calculators.GradeAngleDegrees>("Grade Angle in Degrees"),
                ["Grade Percent"] = () => AddNewTab<DALRIRA.Pages.Calculators.GradePercent>("Grade Percent"),
                ["Distance to Swerve"] = () => AddNewTab<DALRIRA.Pages.Calculators.DistanceSwerve>("Distance to Swerve"),
                ["Propensity to Roll"] = () => AddNewTab<DALRIRA.Pages.Calculators.PropensityToRoll>("Propensity to Roll"),
                ["Velocity to Roll (from Propensity)"] = () => AddNewTab<DALRIRA.Pages.Calculators.VelocityRoll>("Velocity to Roll (from Propensity)"),
                ["Velocity to Roll (from Track/CG)"] = () => AddNewTab<DALRIRA.Pages.Calculators.VelocityRollProp>("Velocity to Roll (from Track/CG)"),
                ["Speed from Angle"] = () => AddNewTab<DALRIRA.Pages.Calculators.SpeedAngle>("Speed from Angle"),
                ["Maximum Speed"] = () => AddNewTab<DALRIRA.Pages.Calculators.SpeedMaximum>("Maximum Speed"),
                ["Minimum Speed"] = () => AddNewTab<DALRIRA.Pages.Calculators.SpeedMinimum>("Minimum Speed"),
                ["Velocity from Angle"] = () => AddNewTab<DALRIRA.Pages.Calculators.VelocityAngle>("Velocity from Angle"),
                ["Maximum Velocity"] = () => AddNewTab<DALRIRA.Pages.Calculators.VelocityMaximum>("Maximum Velocity"),
                ["Minimum Velocity"] = () => AddNewTab<DALRIRA.Pages.Calculators.VelocityMinimum>("Minimum Velocity"),
                ["Horizontal Speed"] = () => AddNewTab<DALRIRA.Pages.Calculators.SpeedHorizontal>("Horizontal Speed"),
                ["Vertical Speed"] = () => AddNewTab<DALRIRA.Pages.Calculators.SpeedVertical>("Vertical Speed"),
                ["Projection Efficiency"] = () => AddNewTab<DALRIRA.Pages.Calculators.ProjectionEfficiency>("Projection Efficiency"),
                ["Lateral Friction Equation (Speed)"] = () => AddNewTab<DALRIRA.Pages.Calculators.LateralFrictionEquationS>("Lateral Friction Equation (Speed)"),
                ["Lateral Friction Equation (Velocity)"] = () => AddNewTab<DALRIRA.Pages.Calculators.LateralFrictionEquationV>("Lateral Friction Equation (Velocity)"),
                ["Lean Angle"] = () => AddNewTab<DALRIRA.Pages.Calculators.LeanAngle>("Lean Angle"),
                ["Radius to Negotiate (Speed)"] = () => AddNewTab<DALRIRA.Pages.Calculators.RadiusToNegotiateS>("Radius to Negotiate (Speed)"),
                ["Radius to Negotiate (Velocity)"] = () => AddNewTab<DALRIRA.Pages.Calculators.RadiusToNegotiateV>("Radius to Negotiate (Velocity)"),
                ["Speed from RPM"] = () => AddNewTab<DALRIRA.Pages.Calculators.SpeedFromRPM>("Speed from RPM"),
                ["General Momentum (Speed)"] = () => AddNewTab<DALRIRA.Pages.Calculators.GeneralMomentumS>("General Momentum (Speed)"),
                ["General Momentum (Velocity)"] = () => AddNewTab<DALRIRA.Pages.Calculators.GeneralMomentumV>("General Momentum (Velocity)"),
                ["Inline Momentum"] = () => AddNewTab<DALRIRA.Pages.Calculators.InlineMomentum>("Inline Momentum"),
                ["360° Momentum"] = () => AddNewTab<DALRIRA.Pages.Calculators.ThreeSixtyMomentumCombined>("360° Momentum"),
                ["CyneNia Vehicle 1"] = () => AddNewTab<DALRIRA.Pages.Calculators.CyneNia1>("CyneNia Vehicle 1"),
                ["Delta-S Vehicle 1"] = () => AddNewTab<DALRIRA.Pages.Calculators.DeltaS1>("Delta-S Vehicle 1"),
                ["Delta-S Vehicle 2 (from Speed)"] = () => AddNewTab<DALRIRA.Pages.Calculators.DeltaS2S>("Delta-S Vehicle 2 (from Speed)"),
                ["CyneNia Vehicle 2 (from Velocity)"] = () => AddNewTab<DALRIRA.Pages.Calculators.CyneNia2V>("CyneNia Vehicle 2 (from Velocity)"),
                ["CyneNia Vehicle 2 (from Speed)"] = () => AddNewTab<DALRIRA.Pages.Calculators.CyneNia2S>("CyneNia Vehicle 2 (from Speed)"),
                ["Delta-S Vehicle 2 (from Velocity)"] = () => AddNewTab<DALRIRA.Pages.Calculators.DeltaS2V>("Delta-S Vehicle 2 (from Velocity)"),
                ["PDOF Vehicle 1 (Speed)"] = () => AddNewTab<DALRIRA.Pages.Calculators.PDOFveh1S>("PDOF Vehicle 1 (Speed)"),
                ["PDOF Vehicle 1 (Velocity)"] = () => AddNewTab<DALRIRA.Pages.Calculators.PDOFveh1V>("PDOF Vehicle 1 (Velocity)"),
                ["PDOF Vehicle 2 (Speed)"] = () => AddNewTab<DALRIRA.Pages.Calculators.PDOFveh2S>("PDOF Vehicle 2 (Speed)"),
                ["PDOF Vehicle 2 (Velocity)"] = () => AddNewTab<DALRIRA.Pages.Calculators.PDOFveh2V>("PDOF Vehicle 2 (Velocity)"),
                ["Vehicle 1 X-Momentum"] = () => AddNewTab<DALRIRA.Pages.Calculators.Veh1XMomentum>("Vehicle 1 X-Momentum"),
                ["Vehicle 1 Y-Momentum"] = () => AddNewTab<DALRIRA.Pages.Calculators.Veh1YMomentum>("Vehicle 1 Y-Momentum"),
                ["Vehicle 2 X-Momentum"] = () => AddNewTab<DALRIRA.Pages.Calculators.Veh2XMomentum>("Vehicle 2 X-Momentum"),
                ["Vehicle 2 Y-Momentum"] = () => AddNewTab<DALRIRA.Pages.Calculators.Veh2YMomentum>("Vehicle 2 Y-Momentum"),
                ["Momentum Resultant X"] = () => AddNewTab<DALRIRA.Pages.Calculators.MomentumResultantX>("Momentum Resultant X"),
                ["Momentum Resultant Y"] = () => AddNewTab<DALRIRA.Pages.Calculators.MomentumResultantY>("Momentum Resultant Y"),
                ["Total Momentum Magnitude"] = () => AddNewTab<DALRIRA.Pages.Calculators.TotalMomentumMagnitude>("Total Momentum Magnitude"),
                ["Speed Vehicle 2"] = () => AddNewTab<DALRIRA.Pages.Calculators.SpeedVeh2>("Speed Vehicle 2"),
                ["Total Momentum Magnitude V2V"] = () => AddNewTab<DALRIRA.Pages.Calculators.TotalMomentumMagnitudeV2V>("Total Momentum Magnitude V2V"),
                ["Total Momentum Magnitude V2S"] = () => AddNewTab<DALRIRA.Pages.Calculators.TotalMomentumMagnitudeV2S>("Total Momentum Magnitude V2S"),
                ["Impact Momentum V2X (Velocity)"] = () => AddNewTab<DALRIRA.Pages.Calculators.ImpactMomentumV2XV>("Impact Momentum V2X (Velocity)"),
                ["Impact Momentum V2X (Speed)"] = () => AddNewTab<DALRIRA.Pages.Calculators.ImpactMomentumV2XS>("Impact Momentum V2X (Speed)"),
                ["Speed Vehicle 1"] = () => AddNewTab<DALRIRA.Pages.Calculators.SpeedVeh1>("Speed Vehicle 1"),
                ["Total Momentum Magnitude V1"] = () => AddNewTab<DALRIRA.Pages.Calculators.TotalMomentumMagnitudeV1>("Total Momentum Magnitude V1"),
                ["Total Momentum Magnitude V2"] = () => AddNewTab<DALRIRA.Pages.Calculators.TotalMomentumMagnitudeV2>("Total Momentum Magnitude V2"),
            };
            // StateHasChanged is attached as the handler so a change in favorites makes this menu
            // rerender. The subscription is made here, after injection, because FavoritesService
            // is not set any earlier.
            FavoritesService.OnFavoritesChanged += StateHasChanged;
        }

        /// <summary>
        /// Undoes the subscription made in OnInitialized, so each add is paired with exactly one
        /// remove.
        /// </summary>
        public void Dispose()
        {
            // Removing the handler drops the service's reference to this component. Without it,
            // the service would keep the component alive and keep calling StateHasChanged on a
            // menu that is no longer shown.
            FavoritesService.OnFavoritesChanged -= StateHasChanged;
        }
}
}
