using System.Text.Json;
using DataProvider.Models;

namespace DataProvider.Services;

/// <summary>
/// Persists customised templates to %APPDATA%\DVI\custom-templates.json.
/// Format: array of CustomTemplateDto { id, name, description, incidentType, defaultVehicleCount, recommendedCalculators }
/// </summary>
public class CustomTemplateService : ICustomTemplateService
{
    private static readonly JsonSerializerOptions _json = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        WriteIndented        = true,
    };

    private static readonly string _filePath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
        "NORBEREL", "custom-templates.json");

    private List<ProjectTemplate>? _cache;
    private bool _loadFailed;

    public IReadOnlyList<ProjectTemplate> GetCustomTemplates()
    {
        // The list is read from disk once, on first use, and kept in memory; later changes to the
        // file by another process are not seen.
        _cache ??= Load();
        return _cache.AsReadOnly();
    }

    public void AddTemplate(ProjectTemplate template)
    {
        _cache ??= Load();
        _cache.Add(template);
        Save();
    }

    public void UpdateTemplate(ProjectTemplate template)
    {
        _cache ??= Load();
        // Update doubles as an upsert: an unknown Id is appended rather than rejected.
        var idx = _cache.FindIndex(t => t.Id == template.Id);
        if (idx >= 0)
            _cache[idx] = template;
        else
            _cache.Add(template);
        Save();
    }

    public void DeleteTemplate(string id)
    {
        _cache ??= Load();
        // Removes every template with this Id, and still rewrites the file when nothing matched.
        _cache.RemoveAll(t => t.Id == id);
        Save();
    }

    private List<ProjectTemplate> Load()
    {
        try
        {
            // A missing, unreadable or malformed file yields an empty list. Save leaves an
            // unreadable or malformed file in place rather than erase its templates.
            if (!File.Exists(_filePath)) return [];
            var json = File.ReadAllText(_filePath);
            var dtos = JsonSerializer.Deserialize<CustomTemplateDto[]>(json, _json);
            if (dtos == null) return [];
            return dtos.Select(d => new ProjectTemplate(
                d.Id, d.Name, d.Description, d.IncidentType,
                d.DefaultVehicleCount,
                d.RecommendedCalculators)).ToList();
        }
        catch { _loadFailed = true; return []; }
    }

    private void Save()
    {
        if (_loadFailed) return;
        Directory.CreateDirectory(Path.GetDirectoryName(_filePath)!);
        var dtos = (_cache ?? []).Select(t => new CustomTemplateDto(
            t.Id, t.Name, t.Description, t.IncidentType,
            t.DefaultVehicleCount, t.RecommendedCalculators)).ToArray();
        var json = JsonSerializer.Serialize(dtos, _json);
        // Atomic write: temp file → rename so a crash mid-write never corrupts data
        var tmp = _filePath + ".tmp";
        File.WriteAllText(tmp, json);
        File.Move(tmp, _filePath, overwrite: true);
    }
}
