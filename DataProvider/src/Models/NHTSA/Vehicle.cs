/*
 * Declares the data shapes for vehicles: makes, models by make and year, specifications by VIN,
 * VIN decode results, and a small dimension summary. The make and model responses share a Count,
 * Message and Results pattern and start Results as an empty list. The spec and decode responses
 * have no initializers, so their lists are null until set.
 */
using System.Collections.Generic;

namespace DataProvider.Models.NHTSA
{
    /// <summary>
    /// Every value is a string. Because these properties have no initializers, each one is null
    /// until it is set.
    /// </summary>
    public class VehicleInfo
    {
        public string OverallLength { get; set; }
        public string OverallWidth { get; set; }
        public string OverallHeight { get; set; }
        public string Wheelbase { get; set; }
        public string CurbWeight { get; set; }
        public string WeightDistribution { get; set; }
    }

    // ── Vehicle Makes ──────────────────────────────────────────

    public class MakeResponse
    {
        public int Count { get; set; }
        public string Message { get; set; }
        public List<MakeItem> Results { get; set; } = new();
    }

    public class MakeItem
    {
        public int MakeId { get; set; }
        public string MakeName { get; set; }
        public string VehicleTypeName { get; set; }
    }

    // ── Vehicle Models by Make Year ────────────────────────────

    public class ModelResponse
    {
        public int Count { get; set; }
        public string Message { get; set; }
        public List<ModelItem> Results { get; set; } = new();
    }

    public class ModelItem
    {
        /// <summary>
        /// Model_Id is a string while Make_Id is an int, so the two IDs cannot be compared or
        /// parsed the same way.
        /// </summary>
        public int Make_Id { get; set; }
        public string Make_Name { get; set; }
        public string Model_Id { get; set; }
        public string Model_Name { get; set; }
    }

    // ── Vehicle Specifications (by VIN) ───────────────────────

    public class VehicleSpecResponse
    {
        public List<SpecItem> Results { get; set; }
    }

    public class SpecItem
    {
        public List<SpecDetail> Specs { get; set; }
    }

    public class SpecDetail
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    // ── Decode VIN Response ────────────────────────────────────

    public class DecodeVinResponse
    {
        public string Vin { get; set; }
        public List<DecodeVinResult> Results { get; set; }
    }

    /// <summary>
    /// Each entry holds one Variable name with its Value, alongside Make, Model, ModelYear and Trim
    /// strings.
    /// </summary>
    public class DecodeVinResult
    {
        public string Variable { get; set; }
        public string Value { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string ModelYear { get; set; }
        public string Trim { get; set; }
    }
}
