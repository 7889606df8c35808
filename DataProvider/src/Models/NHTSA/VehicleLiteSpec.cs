namespace DataProvider.Models
{
    /// <summary>
    /// A per-model catalog entry of vehicle spec data. Every value is kept as
    /// a raw string rather than a numeric type.
    /// </summary>
    public class VehicleLiteSpec
    {
        // Axis fields — manufacturer, model and the covered model-year range.
        public string Manufacturer { get; init; } = "";
        /// <summary>
        /// StartYear and EndYear give the model-year range one entry covers; the code does not
        /// check that EndYear is not below StartYear.
        /// </summary>
        public string Model        { get; init; } = "";
        public int    StartYear    { get; init; }
        public int    EndYear      { get; init; }

        // Tire sizes.
        public string FrontTireSize  { get; init; } = "";
        public string RearTireSize   { get; init; } = "";

        // Body / drive.
        public string NumberOfDoors  { get; init; } = "";
        public string BodyStyle      { get; init; } = "";
        public string DriveWheels    { get; init; } = "";

        // Weight.
        public string CurbWeight        { get; init; } = "";
        public string WeightOnFront     { get; init; } = "";
        public string WeightOnRear      { get; init; } = "";

        // Dimensions.
        public string CenterlineLength  { get; init; } = "";
        public string VehicleWidth      { get; init; } = "";
        public string Height            { get; init; } = "";

        // Engineering specs.
        public string Wheelbase              { get; init; } = "";
        public string FrontOverhang          { get; init; } = "";
        public string FrontTrack             { get; init; } = "";
        public string RearTrack              { get; init; } = "";
        public string HeightFrontBumperTop   { get; init; } = "";
        public string HeightRearBumperTop    { get; init; } = "";
        public string HeightBaseWindshield   { get; init; } = "";
        public string StabilityRatio         { get; init; } = "";
        public string CgHeight               { get; init; } = "";
        public string StabilityTrackWidth    { get; init; } = "";
    }
}
