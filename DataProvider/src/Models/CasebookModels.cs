/*
 * Defines the mutable data model of a case. A project owns lists of vehicles and people, a vehicle
 * can hold an owner and a list of recorded formulas, and a saved variable keeps a calculator value
 * with its inputs and steps. Children point back to their parents through Guid fields rather than
 * object references, so whatever adds a child must set those links. Each Guid identifier starts as
 * a new random value. Collections start empty rather than null, except those on SavedVariable,
 * which may be null.
 */
using System;
using System.Collections.Generic;

namespace DataProvider.Models
{
    /// <summary>
    /// Weight, Zip and Age are plain ints that default to zero, so an unset value cannot be told
    /// apart from a real zero.
    /// </summary>
    public class PeopleState
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public int Weight { get; set; }
        public string? PersonType { get; set; }
        public string? Address { get; set; }
        public string? City { get; set; }
        public string? County { get; set; }
        public string? State { get; set; }
        public int Zip { get; set; }
        public bool Injury { get; set; }
        public string? TypeOfInjury { get; set; }
        public string? DescriptionOfInjury { get; set; }
        public bool SeatbeltUsed { get; set; }
        public int Age { get; set; }
        public string? Impairment { get; set; }
        public string? SeatPosition { get; set; }

        // Parent linking
        public Guid ParentVehicle { get; set; }
        /// <summary>
        /// Like ParentVehicle, this stays Guid.Empty until it is assigned.
        /// </summary>
        public Guid ParentProject { get; set; }
    }

    public class ProjectState
    {
        public Guid ProjectId { get; set; } = Guid.NewGuid();
        public string? Name { get; set; }
        public string? IncidentType { get; set; }
        public string? Notes { get; set; }
        public string? ReportNumber { get; set; }
        /// <summary>
        /// DateTime.Now is local time, while VehicleFormula.Timestamp uses UTC, so the two cannot
        /// be compared directly.
        /// </summary>
        public DateTime CreationDate { get; set; } = DateTime.Now;
        public List<VehicleState> Vehicles { get; set; } = new();
        public List<PeopleState> People { get; set; } = new();
    }

    /// <summary>
    /// Record equality compares RecommendedCalculators by array reference, so two templates with
    /// equal contents in separate arrays are not equal. The array's elements can also still be
    /// changed.
    /// </summary>
    public record ProjectTemplate(
        string Id,
        string Name,
        string Description,
        string IncidentType,
        int DefaultVehicleCount,
        string[] RecommendedCalculators);

    public class SavedVariable
    {
        /// <summary>
        /// Init-only, so the Id cannot change after construction; a new entry gets a new Guid.
        /// </summary>
        public Guid Id { get; init; } = Guid.NewGuid();
        public string? CalculatorName { get; set; }
        public string? VariableName { get; set; }
        public decimal Value { get; set; }
        /// <summary>
        /// The values are typed as object, so their runtime types depend on whatever filled the
        /// dictionary. VehicleFormula instead stores tab state as SerializedTabState.
        /// </summary>
        public Dictionary<string, object>? TabState { get; set; }
        public Dictionary<string, string>? InputValues { get; set; }
        public List<FormulaStep>? Steps { get; set; }
    }

    public class VehicleState
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string? Year { get; set; }
        public string? Make { get; set; }
        public string? Model { get; set; }
        public string? Trim { get; set; }
        public string? Color { get; set; }
        public string? VIN { get; set; }
        public string? LicensePlate { get; set; }
        public string? State { get; set; }
        /// <summary>
        /// The owner is embedded as a full object, unlike the Guid links used for parents.
        /// </summary>
        public PeopleState? Owner { get; set; }
        /// <summary>
        /// Dimensions and weights are kept as strings, not numbers.
        /// </summary>
        public string? OverallLength { get; set; }
        public string? OverallHeight { get; set; }
        public string? OverallWidth { get; set; }
        public string? Wheelbase { get; set; }
        public string? FrontOverhang { get; set; }
        public string? CurbWeight { get; set; }
        public string? WeightOnFront { get; set; }
        public string? WeightOnRear { get; set; }
        public string? WeightDistribution { get; set; }
        public string? FrontTrack { get; set; }
        public string? RearTrack { get; set; }
        public string? StabilityRatio { get; set; }
        public string? CgHeight { get; set; }
        public string? StabilityTrackWidth { get; set; }
        public string? HeightFrontBumperTop { get; set; }
        public string? HeightRearBumperTop { get; set; }
        public string? HeightBaseWindshield { get; set; }
        public string? FrontTireSize { get; set; }
        public string? RearTireSize { get; set; }
        public string? DriveWheels { get; set; }
        public string? BodyStyle { get; set; }
        public string? NumberOfDoors { get; set; }
        public int OccupantCount { get; set; }

        // Parent linking
        public Guid ParentProject { get; set; }
        public List<VehicleFormula> Formulas { get; set; } = new();
    }

    /// <summary>A single PEMDAS substitution step: Label is the step heading, Content is the expression shown.</summary>
    public class FormulaStep
    {
        public string Label { get; set; } = "";
        public string Content { get; set; } = "";
    }

    public class VehicleFormula
    {
        public string? FormulaId { get; set; }
        public string? FormulaName { get; set; }
        public string? VariableName { get; set; }
        public string? Category { get; set; }
        public string? Symbol { get; set; }
        public string? Expression { get; set; }
        public string? Result { get; set; }
        /// <summary>
        /// Defaults to the UTC time the object was created, unless it is overwritten.
        /// </summary>
        public DateTime Timestamp { get; set; } = DateTime.UtcNow;
        public Dictionary<string, string> VariableValues { get; set; } = new();
        public List<FormulaStep> Steps { get; set; } = new();
        /// <summary>
        /// Each entry pairs a type name with JSON, so the value can be rebuilt into that type.
        /// </summary>
        public Dictionary<string, SerializedTabState> TabState { get; set; } = new();
    }

    /// <summary>
    /// One tab-state value as JSON, with the type name it is restored into.
    /// </summary>
    public class SerializedTabState
    {
        public string TypeName { get; set; } = "";
        public string Json { get; set; } = "";
    }
}
