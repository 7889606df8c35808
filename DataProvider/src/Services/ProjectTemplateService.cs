/*
 * Supplies the fixed catalogue of incident templates that callers offer when a project is created.
 * Each template pairs an id, a display name, a description and an incident type with a default
 * vehicle count and an ordered list of recommended calculator names. The whole list is built once,
 * when the type is first used, and GetTemplates hands back that same list each time. The service
 * keeps no per-instance state and needs no setup or call order, so any instance, created at any
 * time, returns identical data.
 */
using DataProvider.Models;

namespace DataProvider.Services;

/// <summary>
/// A fixed, static set of templates shared by every instance. The PreloadTabs strings are tab
/// names, so they must match those names exactly, including symbols such as "°" and "/".
/// </summary>
public class ProjectTemplateService : IProjectTemplateService
{
    /// <summary>
    /// Holds eight templates, and callers see them in the order written here. DefaultVehicleCount
    /// is 2 for the rear-end, head-on, angle and sideswipe entries and 1 for the other four. Each
    /// template has its own array of calculator names, so a name shared between templates must be
    /// typed identically in each. For example, "Speed Sliding To Stop" appears in six of the eight;
    /// only angle and sideswipe leave it out. A change to such a name has to be repeated in every
    /// template that uses it.
    /// </summary>
    private static readonly IReadOnlyList<ProjectTemplate> _templates = new[]
    {
        new ProjectTemplate(
            Id: "rear-end",
            Name: "Rear-End Collision",
            Description: "One vehicle strikes the rear of another. Covers sliding stop, deceleration, and linear momentum.",
            IncidentType: "Rear-End",
            DefaultVehicleCount: 2,
            RecommendedCalculators: new[]
            {
                "Speed Sliding To Stop",
                "Acceleration / Deceleration Rate",
                "Time from Distance and Friction",
                "Constant Velocity",
                "Inline Momentum"
            }
        ),
        new ProjectTemplate(
            Id: "head-on",
            Name: "Head-On Collision",
            Description: "Two vehicles collide front-to-front. Covers combined speed, momentum, and change in velocity.",
            IncidentType: "Head-On",
            DefaultVehicleCount: 2,
            RecommendedCalculators: new[]
            {
                "Speed Sliding To Stop",
                "Speed Combined",
                "Inline Momentum",
                "CyneNia Vehicle 1",
                "CyneNia Vehicle 2 (from Speed)"
            }
        ),
        new ProjectTemplate(
            Id: "angle",
            Name: "Angle Collision",
            Description: "Vehicles collide at an angle. Covers 360° momentum, PDOF, and combined speed.",
            IncidentType: "Angle",
            DefaultVehicleCount: 2,
            RecommendedCalculators: new[]
            {
                "360° Momentum - Veh 1 Speed",
                "360° Momentum - Veh 2 Speed",
                "PDOF Vehicle 1 (Speed)",
                "PDOF Vehicle 2 (Speed)",
                "Speed Combined"
            }
        ),
        new ProjectTemplate(
            Id: "sideswipe",
            Name: "Sideswipe",
            Description: "Vehicles make lateral contact while traveling in the same or opposite direction.",
            IncidentType: "Sideswipe",
            DefaultVehicleCount: 2,
            RecommendedCalculators: new[]
            {
                "Speed Critical Speed",
                "Radius of Circle",
                "Speed from Angle",
                "Acceleration / Deceleration Rate"
            }
        ),
        new ProjectTemplate(
            Id: "pedestrian",
            Name: "Pedestrian Collision",
            Description: "Vehicle strikes a pedestrian. Covers projection efficiency, airborne analysis, and sliding stop.",
            IncidentType: "Pedestrian",
            DefaultVehicleCount: 1,
            RecommendedCalculators: new[]
            {
                "Speed Sliding To Stop",
                "Projection Efficiency",
                "Speed Airborne",
                "Time from Distance and Friction"
            }
        ),
        new ProjectTemplate(
            Id: "motorcycle",
            Name: "Motorcycle Collision",
            Description: "Involves a motorcycle. Covers lean angle, lateral friction, radius, and sliding stop.",
            IncidentType: "Motorcycle",
            DefaultVehicleCount: 1,
            RecommendedCalculators: new[]
            {
                "Speed Sliding To Stop",
                "Lean Angle",
                "Lateral Friction Equation (Speed)",
                "Radius to Negotiate (Speed)"
            }
        ),
        new ProjectTemplate(
            Id: "rollover",
            Name: "Rollover",
            Description: "Vehicle rolls over. Covers propensity to roll, rollover velocity, and critical speed.",
            IncidentType: "Rollover",
            DefaultVehicleCount: 1,
            RecommendedCalculators: new[]
            {
                "Speed Sliding To Stop",
                "Propensity to Roll",
                "Velocity to Roll (from Propensity)",
                "Speed Critical Speed"
            }
        ),
        new ProjectTemplate(
            Id: "single-vehicle",
            Name: "Single Vehicle",
            Description: "Single vehicle incident — run-off-road, fixed object, or other solo event.",
            IncidentType: "Single Vehicle",
            DefaultVehicleCount: 1,
            RecommendedCalculators: new[]
            {
                "Speed Sliding To Stop",
                "Acceleration / Deceleration Rate",
                "Speed Critical Speed",
                "Speed Airborne"
            }
        ),
    };

    /// <summary>
    /// Returns the same shared array every time, typed as read-only so callers cannot modify it.
    /// </summary>
    public IReadOnlyList<ProjectTemplate> GetTemplates() => _templates;
}
