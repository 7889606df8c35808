/*
 * Builds the navigation menu's calculator launchers and keeps the menu in step with saved
 * favorites. OnInitialized fills a case-insensitive table from calculator title to an action that
 * calls AddNewTab, which wraps the calculator component type in a RenderFragment and passes it
 * with the title to TabService.CreateTab. The same method subscribes StateHasChanged to the
 * favorites service's change event, and Dispose removes that subscription, so the pair must stay
 * matched. The read-only string properties turn each submenu flag into "open" or null for the
 * markup to read.
 */
using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using DALRIRA.Pages;
using DALRIRA.Pages.Calculators;

namespace DALRIRA.Shared;

public partial class NavMenu : ComponentBase, IDisposable
{
    #region menu open-/closed-variables and calculator backlinks

    /// <summary>
    /// Filled in by the framework's dependency injection before OnInitialized runs; the default!
    /// initializer only silences the nullable warning, so reading it in a constructor or field
    /// initializer would give null.
    /// </summary>
    [Inject]
    private IFavoritesService FavoritesService { get; set; } = default!;
    
    /// <summary>
    /// Injected the same way as FavoritesService and only used inside AddNewTab, so no tab can be
    /// created before injection has happened.
    /// </summary>
    [Inject]
    private TabService TabService { get; set; } = default!;

    /// <summary>
    /// Starts as an empty map with the default case-sensitive comparer, and OnInitialized then
    /// replaces the whole object with a case-insensitive one, so lookups made before initialization
    /// find nothing rather than throwing on a null field.
    /// </summary>
    private Dictionary<string, Action> _calcOpeners = new();

    /// <summary>
    /// The IComponent constraint keeps every calculator opened through here a real component type,
    /// so OpenComponent receives a type it can instantiate. No parameters are given to the
    /// component, so each tab starts from the calculator's own defaults.
    /// </summary>
    private void AddNewTab<TComponent>(string title) where TComponent : IComponent
    {
        // The lambda only runs when the fragment is rendered, so the calculator instance is
        // created by whoever renders the tab content, not here; calling AddNewTab<Grade>("Grade")
        // twice yields two fragments and two separate Grade instances once both are rendered.
        var content = (RenderFragment)(builder =>
        {
            // Sequence number 0 is a fixed literal, as render-tree diffing expects, and is safe
            // because the fragment holds only this one component frame.
            builder.OpenComponent(0, typeof(TComponent));
            builder.CloseComponent();
        });
        // The title passed here is the user-facing tab label; in the openers table it is the same
        // text as the dictionary key that selects it.
        TabService.CreateTab(title, content);
    }

    /// <summary>
    /// Each property in this group maps one boolean flag to the string "open" when true and to null
    /// when false, so flipping a flag and re-rendering is enough to change the string the markup
    /// receives.
    /// </summary>
    private string _favoritesString => _favoritesOpen ? "open" : null;
    private string KineticEnergyEquivalentString => KineticEnergyEquivalentSubMenu ? "open" : null;
    private string ConversionsString => ConversionsSubMenu ? "open" : null;
    private string GradeSuperlevatationString => GradeSuperelevationSubMenu ? "open" : null;
    private string CenterMassEquationString => CenterMassEquationsSubMenu ? "open" : null;
    private string AccelerationDecelerationRateString => AccelerationDecelerationRateSubMenu ? "open" : null;
    private string AccelerationDecelerationFactorsString => AccelerationDecelerationFactorsSubMenu ? "open" : null;
    private string DragFactorAdjustmentsString => DragFactorAdjustmentsSubMenu ? "open" : null;
    private string KineticEnergyWorkString => KineticEnergyWorkSubMenu ? "open" : null;
    private string ConstantUniformAverageKinematicEquationsString => ConstantUniformAverageKinematicEquationsSubMenu ? "open" : null;
    private string TimeDistanceEquationsString => TimeDistanceEquationsSubMenu ? "open" : null;
    private string DistanceEquationsString => DistanceEquationsSubMenu ? "open" : null;
    private string CriticalSpeedFormulasString => CriticalSpeedFormulasSubMenu ? "open" : null;
    private string AirborneEquationsString => AirborneEquationsSubMenu ? "open" : null;
    private string MiscellaneousEquationsString => MiscellaneousEquationsSubMenu ? "open" : null;
    private string AnglePercentGradeConversionsString => AnglePercentGradeConversionsSubMenu ? "open" : null;
    private string SwerveAvoidEquationString => SwerveAvoidEquationSubMenu ? "open" : null;
    private string PedestrianEquations => PedestrianEquationsSubMenu ? "open" : null;
    private string PedestrianBicycleEquationsString => PedestrianBicycleEquationsSubMenu ? "open" : null;
    private string MotorcycleEquationsString => MotorcycleEquationsSubMenu ? "open" : null;
    private string MomentumString => MomentumSubMenu ? "open" : null;
    private string ChangeVelocitySpeedScalarEquationsString => ChangeVelocitySpeedScalarEquationsSubMenu ? "open" : null;
    private string PDOFEquationsString => PDOFEquationsSubMenu ? "open" : null;
    private string VectorAnalysisEquationsString => VectorAnalysisEquationsSubMenu ? "open" : null;

    #endregion

    /// <summary>
    /// Runs once per component instance after injection, so both injected services are available
    /// here; the table and the event subscription are set up together so Dispose has exactly one
    /// handler to remove.
    /// </summary>
    protected override void OnInitialized()
    {
        // OrdinalIgnoreCase compares characters without culture rules, so a lookup of "speed
        // combined" or "SPEED COMBINED" finds the "Speed Combined" entry, and "360° Momentum"
        // matches only that exact degree sign. The entries use indexer syntax, so a repeated key
        // would overwrite the earlier opener instead of throwing. Each lambda captures this
        // component and defers AddNewTab until invoked, so building the table opens no tabs.
        _calcOpeners = new(StringComparer.OrdinalIgnoreCase)
        {
            ["Speed Sliding To Stop"] = () => AddNewTab<SpeedSlidingStop>("Speed Sliding To Stop"),
            ["Velocity Sliding Stop"] = () => AddNewTab<VelocitySlidingStop>("Velocity Sliding Stop"),
            ["Velocity with KE and Weight"] = () => AddNewTab<VelocityKe>("Velocity with KE and Weight"),
            ["Speed with KE and Weight"] = () => AddNewTab<SpeedKe>("Speed with KE and Weight"),
            ["Speed Combined"] = () => AddNewTab<SpeedCombined>("Speed Combined"),
            ["Velocity Combined"] = () => AddNewTab<VelocityCombined>("Velocity Combined"),
            ["Velocity Convert"] = () => AddNewTab<VelocityConvert>("Velocity Convert"),
            ["Speed Convert"] = () => AddNewTab<SpeedConvert>("Speed Convert"),
            ["Grade"] = () => AddNewTab<Grade>("Grade"),
            ["Superelevation"] = () => AddNewTab<Superelevation>("Superelevation"),
            ["CoM Longitudinal Front"] = () => AddNewTab<CoMLongitudinalFront>("CoM Longitudinal Front"),
            ["CoM Longitudinal Rear"] = () => AddNewTab<CoMLongitudinalRear>("CoM Longitudinal Rear"),
            ["CoM Lateral Left"] = () => AddNewTab<CoMLateralLeft>("CoM Lateral Left"),
            ["CoM Lateral Right"] = () => AddNewTab<CoMLateralRight>("CoM Lateral Right"),
            ["Acceleration / Deceleration Rate"] = () => AddNewTab<AccelerationDecelerationRate>("Acceleration / Deceleration Rate"),
            ["Coefficient of Friction Adjustments"] = () => AddNewTab<CoFMain>("Coefficient of Friction Adjustments"),
            ["Drag Sled"] = () => AddNewTab<CoFPull>("Drag Sled"),
            ["Skid Testing"] = () => AddNewTab<CoFSkid>("Skid Testing"),
            ["Accel/Decel Factor with Velocity"] = () => AddNewTab<CoFAccel>("Accel/Decel Factor with Velocity"),
            ["Accel/Decel Factor with Distance"] = () => AddNewTab<CoFDist>("Accel/Decel Factor with Distance"),
            ["With Starting and Ending Velocity"] = () => AddNewTab<CoFHiLo>("With Starting and Ending Velocity"),
            ["Accel/Decel Rate is Known"] = () => AddNewTab<CoFRate>("Accel/Decel Rate is Known"),
            ["Kinetic Energy (Mass/Velocity)"] = () => AddNewTab<KineticEnergy>("Kinetic Energy (Mass/Velocity)"),
            ["Kinetic Energy (Speed/Weight)"] = () => AddNewTab<KineticEnergyS>("Kinetic Energy (Speed/Weight)"),
            ["Work (Sliding Work Energy)"] = () => AddNewTab<WorkCoF>("Work (Sliding Work Energy)"),
            ["Work"] = () => AddNewTab<Work>("Work"),
            ["Constant Velocity"] = () => AddNewTab<VelocityConst>("Constant Velocity"),
            ["Constant Time"] = () => AddNewTab<TimeConst>("Constant Time"),
            ["Constant Distance"] = () => AddNewTab<DistanceConst>("Constant Distance"),
            ["Time from Acceleration / Deceleration Rate"] = () => AddNewTab<TimeA>("Time from Acceleration / Deceleration Rate"),
            ["Time from Distance and Friction"] = () => AddNewTab<TimeD>("Time from Distance and Friction"),
            ["Time from Velocity and Friction"] = () => AddNewTab<TimeG>("Time from Velocity and Friction"),
            ["Time from Change in Velocity"] = () => AddNewTab<TimeV>("Time from Change in Velocity"),
            ["Distance to Stop"] = () => AddNewTab<Distance>("Distance to Stop"),
            ["Distance to Stop from Velocity"] = () => AddNewTab<DistanceV>("Distance to Stop from Velocity"),
            ["Distance from Acceleration and Time"] = () => AddNewTab<DistanceT>("Distance from Acceleration and Time"),
            ["Distance from Friction and Time"] = () => AddNewTab<DistanceAT>("Distance from Friction and Time"),
            ["Distance from Velocity, Acceleration and Time"] = () => AddNewTab<DistanceVa>("Distance from Velocity, Acceleration and Time"),
            ["Distance from Velocity, Friction and Time"] = () => AddNewTab<DistanceVt>("Distance from Velocity, Friction and Time"),
            ["Time from CyneNia and Acceleration"] = () => AddNewTab<TimeVa>("Time from CyneNia and Acceleration"),
            ["Time from Speed Change and Friction"] = () => AddNewTab<TimeS>("Time from Speed Change and Friction"),
            ["Radius of Circle"] = () => AddNewTab<RadiusOfCircle>("Radius of Circle"),
            ["Speed Critical Speed"] = () => AddNewTab<SpeedCs>("Speed Critical Speed"),
            ["Velocity Critical Speed"] = () => AddNewTab<VelocityCs>("Velocity Critical Speed"),
            ["Speed with Superelevation"] = () => AddNewTab<SpeedSe>("Speed with Superelevation"),
            ["Velocity with Superelevation"] = () => AddNewTab<VelocitySe>("Velocity with Superelevation"),
            ["Speed Airborne"] = () => AddNewTab<SpeedAir>("Speed Airborne"),
            ["Velocity Airborne"] = () => AddNewTab<VelocityAir>("Velocity Airborne"),
            ["Speed Fall"] = () => AddNewTab<SpeedFall>("Speed Fall"),
            ["Velocity Fall"] = () => AddNewTab<VelocityFall>("Velocity Fall"),
            ["Speed Airborne Level"] = () => AddNewTab<SpeedAirLevel>("Speed Airborne Level"),
            ["Velocity Airborne Level"] = () => AddNewTab<VelocityAirLevel>("Velocity Airborne Level"),
            ["Apogee"] = () => AddNewTab<Apogee>("Apogee"),
            ["Grade Angle in Degrees"] = () => AddNewTab<GradeAngleDegrees>("Grade Angle in Degrees"),
            ["Grade Percent"] = () => AddNewTab<GradePercent>("Grade Percent"),
            ["Distance to Swerve"] = () => AddNewTab<DistanceSwerve>("Distance to Swerve"),
            ["Propensity to Roll"] = () => AddNewTab<PropensityToRoll>("Propensity to Roll"),
            ["Velocity to Roll (from Propensity)"] = () => AddNewTab<VelocityRoll>("Velocity to Roll (from Propensity)"),
            ["Velocity to Roll (from Track/CG)"] = () => AddNewTab<VelocityRollProp>("Velocity to Roll (from Track/CG)"),
            ["Speed from Angle"] = () => AddNewTab<SpeedAngle>("Speed from Angle"),
            ["Maximum Speed"] = () => AddNewTab<SpeedMaximum>("Maximum Speed"),
            ["Minimum Speed"] = () => AddNewTab<SpeedMinimum>("Minimum Speed"),
            ["Velocity from Angle"] = () => AddNewTab<VelocityAngle>("Velocity from Angle"),
            ["Maximum Velocity"] = () => AddNewTab<VelocityMaximum>("Maximum Velocity"),
            ["Minimum Velocity"] = () => AddNewTab<VelocityMinimum>("Minimum Velocity"),
            ["Horizontal Speed"] = () => AddNewTab<SpeedHorizontal>("Horizontal Speed"),
            ["Vertical Speed"] = () => AddNewTab<SpeedVertical>("Vertical Speed"),
            ["Projection Efficiency"] = () => AddNewTab<ProjectionEfficiency>("Projection Efficiency"),
            ["Lateral Friction Equation (Speed)"] = () => AddNewTab<LateralFrictionEquationS>("Lateral Friction Equation (Speed)"),
            ["Lateral Friction Equation (Velocity)"] = () => AddNewTab<LateralFrictionEquationV>("Lateral Friction Equation (Velocity)"),
            ["Lean Angle"] = () => AddNewTab<LeanAngle>("Lean Angle"),
            ["Radius to Negotiate (Speed)"] = () => AddNewTab<RadiusToNegotiateS>("Radius to Negotiate (Speed)"),
            ["Radius to Negotiate (Velocity)"] = () => AddNewTab<RadiusToNegotiateV>("Radius to Negotiate (Velocity)"),
            ["Speed from RPM"] = () => AddNewTab<SpeedFromRPM>("Speed from RPM"),
            ["General Momentum (Speed)"] = () => AddNewTab<GeneralMomentumS>("General Momentum (Speed)"),
            ["General Momentum (Velocity)"] = () => AddNewTab<GeneralMomentumV>("General Momentum (Velocity)"),
            ["Inline Momentum"] = () => AddNewTab<InlineMomentum>("Inline Momentum"),
            ["360° Momentum"] = () => AddNewTab<ThreeSixtyMomentumCombined>("360° Momentum"),
            ["CyneNia Vehicle 1"] = () => AddNewTab<CyneNia1>("CyneNia Vehicle 1"),
            ["Delta-S Vehicle 1"] = () => AddNewTab<DeltaS1>("Delta-S Vehicle 1"),
            ["Delta-S Vehicle 2 (from Speed)"] = () => AddNewTab<DeltaS2S>("Delta-S Vehicle 2 (from Speed)"),
            ["CyneNia Vehicle 2 (from Velocity)"] = () => AddNewTab<CyneNia2V>("CyneNia Vehicle 2 (from Velocity)"),
            ["CyneNia Vehicle 2 (from Speed)"] = () => AddNewTab<CyneNia2S>("CyneNia Vehicle 2 (from Speed)"),
            ["Delta-S Vehicle 2 (from Velocity)"] = () => AddNewTab<DeltaS2V>("Delta-S Vehicle 2 (from Velocity)"),
            ["PDOF Vehicle 1 (Speed)"] = () => AddNewTab<PDOFveh1S>("PDOF Vehicle 1 (Speed)"),
            ["PDOF Vehicle 1 (Velocity)"] = () => AddNewTab<PDOFveh1V>("PDOF Vehicle 1 (Velocity)"),
            ["PDOF Vehicle 2 (Speed)"] = () => AddNewTab<PDOFveh2S>("PDOF Vehicle 2 (Speed)"),
            ["PDOF Vehicle 2 (Velocity)"] = () => AddNewTab<PDOFveh2V>("PDOF Vehicle 2 (Velocity)"),
            ["Vehicle 1 X-Momentum"] = () => AddNewTab<Veh1XMomentum>("Vehicle 1 X-Momentum"),
            ["Vehicle 1 Y-Momentum"] = () => AddNewTab<Veh1YMomentum>("Vehicle 1 Y-Momentum"),
            ["Vehicle 2 X-Momentum"] = () => AddNewTab<Veh2XMomentum>("Vehicle 2 X-Momentum"),
            ["Vehicle 2 Y-Momentum"] = () => AddNewTab<Veh2YMomentum>("Vehicle 2 Y-Momentum"),
            ["Momentum Resultant X"] = () => AddNewTab<MomentumResultantX>("Momentum Resultant X"),
            ["Momentum Resultant Y"] = () => AddNewTab<MomentumResultantY>("Momentum Resultant Y"),
            ["Total Momentum Magnitude"] = () => AddNewTab<TotalMomentumMagnitude>("Total Momentum Magnitude"),
            ["Speed Vehicle 2"] = () => AddNewTab<SpeedVeh2>("Speed Vehicle 2"),
            ["Total Momentum Magnitude V2V"] = () => AddNewTab<TotalMomentumMagnitudeV2V>("Total Momentum Magnitude V2V"),
            ["Total Momentum Magnitude V2S"] = () => AddNewTab<TotalMomentumMagnitudeV2S>("Total Momentum Magnitude V2S"),
            ["Impact Momentum V2X (Velocity)"] = () => AddNewTab<ImpactMomentumV2XV>("Impact Momentum V2X (Velocity)"),
            ["Impact Momentum V2X (Speed)"] = () => AddNewTab<ImpactMomentumV2XS>("Impact Momentum V2X (Speed)"),
            ["Speed Vehicle 1"] = () => AddNewTab<SpeedVeh1>("Speed Vehicle 1"),
            ["Total Momentum Magnitude V1"] = () => AddNewTab<TotalMomentumMagnitudeV1>("Total Momentum Magnitude V1"),
            ["Total Momentum Magnitude V2"] = () => AddNewTab<TotalMomentumMagnitudeV2>("Total Momentum Magnitude V2"),
        };
        // StateHasChanged has no parameters and no return value, which is why the method group can
        // be attached directly; when the favorites change, this menu re-renders and the favorites
        // it shows reflect the new set.
        FavoritesService.OnFavoritesChanged += StateHasChanged;
    }

    /// <summary>
    /// The favorites service can outlive this component, so without this method its event would
    /// keep a delegate pointing at a disposed menu and keep calling StateHasChanged on it.
    /// </summary>
    public void Dispose()
    {
        // Removal works even though the method group here creates a new delegate object, because
        // delegates compare equal when they have the same target and method, so this undoes the
        // subscription made in OnInitialized.
        FavoritesService.OnFavoritesChanged -= StateHasChanged;
    }
}
