/*
 * Fetches a JSON update manifest over HTTP, deserializes it into UpdateInfo and stores it in
 * AvailableUpdate only when its version parses and is greater than the caller's current version.
 * CheckAsync never reports failure to the caller: network, status and JSON errors are caught and
 * appended to a log in the temp folder. A failed check, or one that finds an equal or older
 * version, leaves AvailableUpdate unchanged.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using DataProvider.Models;
using System.IO;

namespace DataProvider.Services;

/// <summary>
/// Checks the published update manifest for a newer version.
/// Failures are written to a log file in the temp folder.
/// </summary>
public class UpdateCheckService
{
  // DALRIRA_UPDATE_MANIFEST_URL points the check at another feed.
  private static readonly string ManifestUrl =
      Environment.GetEnvironmentVariable("DALRIRA_UPDATE_MANIFEST_URL") ?? "https://updates.example/Updates/calcs-manifest.json";
  private readonly HttpClient _httpClient;
  private static readonly string LogPath = Path.Combine(Path.GetTempPath(), "dvicalcs-update.log");

  public UpdateInfo? AvailableUpdate { get; private set; }

  public UpdateCheckService(HttpClient httpClient)
  {
    _httpClient = httpClient;
  }

  public async Task CheckAsync(string currentVersion)
  {
    try
    {
      UpdateInfo? info;

      // The current Unix seconds in the query string give each request a distinct URL, so together
      // with the no-cache headers a cached copy of an older manifest is not returned.
      using (var request = new HttpRequestMessage(HttpMethod.Get,
                 $"{ManifestUrl}?t={DateTimeOffset.UtcNow.ToUnixTimeSeconds()}"))
      {
        request.Headers.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue
        {
          NoCache = true,
          NoStore = true
        };

        using var response = await _httpClient.SendAsync(request);
        response.EnsureSuccessStatusCode();

        var json = await response.Content.ReadAsStringAsync();
        // Case-insensitive matching lets manifest keys such as "version" bind to Version; a JSON
        // null literal gives null, which the check below treats as no update.
        info = JsonSerializer.Deserialize<UpdateInfo>(json,
          new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
      }

      if (info != null && IsNewer(info.Version, currentVersion))
      {
        AvailableUpdate = info;
      }
    }
    catch (Exception ex)
    {
      // Only an IOException from the log write is swallowed here.
      try { File.AppendAllText(LogPath, $"{DateTime.Now:O} Update check failed: {ex}{Environment.NewLine}"); }
      catch (IOException) { }
    }
  }

  private static bool IsNewer(string remoteVersion, string currentVersion)
  {
    var remote = ParseVersion(remoteVersion);
    var current = ParseVersion(currentVersion);
    // If either version string fails to parse, no update is reported.
    if (remote == null || current == null) return false;

    return remote > current;
  }

  private static Version? ParseVersion(string raw)
  {
    // Example: "v1.2.3" becomes 1.2.3, and 1.10 compares greater than 1.9 numerically. A string
    // such as "1" or "1.2-beta" is not accepted by Version.TryParse and gives null.
    return Version.TryParse(raw.TrimStart('v', 'V'), out var v) ? v : null;
  }
}
