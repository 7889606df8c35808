/*
 * Maps a JSON object with keys product, machine, expiry, issued_at and tier onto an init-only
 * record; missing keys leave empty strings, except tier, which stays null.
 */
using System.Text.Json.Serialization;

namespace DataProvider.Models;

internal record ActivationPayload
{
    [JsonPropertyName("product")]
    public string Product { get; init; } = "";

    [JsonPropertyName("machine")]
    public string Machine { get; init; } = "";

    [JsonPropertyName("expiry")]
    public string Expiry { get; init; } = "";

    [JsonPropertyName("issued_at")]
    public string IssuedAt { get; init; } = "";

    [JsonPropertyName("tier")]
    public string? Tier { get; init; }
}
