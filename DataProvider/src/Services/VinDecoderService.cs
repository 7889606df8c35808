/*
 * Decodes a VIN through the NHTSA vPIC DecodeVin API, deserializes the returned Results list and
 * picks out the Make, Model, Model Year and Trim entries by their variable name.
 */
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using DataProvider.Contracts;
using DataProvider.Models.NHTSA;

namespace DataProvider.Services;

public class VinDecoderService : IVinDecoderService
{
  private readonly HttpClient _httpClient;

  public VinDecoderService(HttpClient httpClient)
  {
    _httpClient = httpClient;
  }

  public async Task<DecodeVinResult> DecodeVinAsync(string vin)
  {
    // The format=json query asks the API for a JSON body, which the deserialization below expects.
    var url = $"https://vpic.nhtsa.dot.gov/api/vehicles/DecodeVin/{vin}?format=json";

    using var response = await _httpClient.GetAsync(url);
    // A non-success status throws HttpRequestException; nothing here catches it, so the caller
    // receives it.
    response.EnsureSuccessStatusCode();

    var json = await response.Content.ReadAsStringAsync();

    var decoded = JsonSerializer.Deserialize<DecodeVinResponse>(json,
      new JsonSerializerOptions { PropertyNameCaseInsensitive = true });


    // Each field is null when the body deserializes to null, Results is missing, or no entry's
    // Variable matches exactly with case; when several entries match, the first is used.
    return new DecodeVinResult()
    {
      Make = decoded?.Results?.FirstOrDefault(r => r.Variable == "Make")?.Value,
      Model = decoded?.Results?.FirstOrDefault(r => r.Variable == "Model")?.Value,
      ModelYear = decoded?.Results?.FirstOrDefault(r => r.Variable == "Model Year")?.Value,
      Trim = decoded?.Results?.FirstOrDefault(r => r.Variable == "Trim")?.Value,
    };
  }
}
