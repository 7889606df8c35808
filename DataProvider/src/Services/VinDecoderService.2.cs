using System.Net.Http;
using System.Text.Json;
using DataProvider.Contracts;
using DataProvider.Models.NHTSA;

namespace DataProvider.Services;

/// <summary>
/// Decodes a VIN against the NHTSA vPIC API.
/// </summary>
public class VinDecoderService : IVinDecoderService
{
    private readonly HttpClient _httpClient;

    public VinDecoderService(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public async Task<DecodeVinResult?> DecodeVinAsync(string vin)
    {
        // The VIN is placed into the path without escaping, so it should hold only URL-safe
        // characters.
        // DALRIRA_VPIC_BASE_URL points the lookup at another vPIC server.
        var baseUrl = Environment.GetEnvironmentVariable("DALRIRA_VPIC_BASE_URL") ?? "https://vpic.nhtsa.dot.gov";
        var url = $"{baseUrl}/api/vehicles/DecodeVin/{vin}?format=json";
        var resp = await _httpClient.GetAsync(url);
        // A non-success status throws an HttpRequestException instead of returning null.
        resp.EnsureSuccessStatusCode();
        var json = await resp.Content.ReadAsStringAsync();
        var response = JsonSerializer.Deserialize<DecodeVinResponse>(json, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });

        // Each field is looked up by its exact, case-sensitive variable name; an absent variable
        // or an unparsable body leaves that field null, while the result object itself is always
        // returned.
        var result = new DecodeVinResult
        {
            Make = response?.Results?.FirstOrDefault(r => r.Variable == "Make")?.Value,
            Model = response?.Results?.FirstOrDefault(r => r.Variable == "Model")?.Value,
            ModelYear = response?.Results?.FirstOrDefault(r => r.Variable == "Model Year")?.Value,
            Trim = response?.Results?.FirstOrDefault(r => r.Variable == "Trim")?.Value
        };
        return result;
    }
}
