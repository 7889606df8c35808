/*
 * Keeps a case-insensitive set of calculator titles in memory and stores it as a JSON string array
 * under the local application data folder. LoadAsync replaces the set from that file when the file
 * exists. ToggleAsync flips one title, raises OnFavoritesChanged, then rewrites the whole file.
 */
using System.Text.Json;

namespace DataProvider.Services;

/// <summary>
/// Persists calculator favorites to %LOCALAPPDATA%\DALRIRA\favorites.json.
/// </summary>
public class FavoritesService : IFavoritesService
{
    private HashSet<string> _favorites = new(StringComparer.OrdinalIgnoreCase);

    public event Action? OnFavoritesChanged;

    private static string FilePath =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                     "DALRIRA", "favorites.json");

    public bool IsFavorite(string title) => _favorites.Contains(title);

    public IEnumerable<string> GetAll() => _favorites.ToList();

    public async Task ToggleAsync(string title)
    {
        // Remove returns false when the title was absent, so one lookup decides between removing
        // and adding; "Pump" and "pump" count as one title.
        if (!_favorites.Remove(title))
            _favorites.Add(title);

        OnFavoritesChanged?.Invoke();
        await SaveAsync();
    }

    // ── Persistence ───────────────────────────────────────────────────────

    public async Task LoadAsync()
    {
        if (!File.Exists(FilePath)) return;

        var json = await File.ReadAllTextAsync(FilePath);
        // A file holding JSON null gives an empty set, while malformed JSON throws out of
        // LoadAsync and leaves the current set in place.
        var list = JsonSerializer.Deserialize<List<string>>(json) ?? new();
        _favorites = new HashSet<string>(list, StringComparer.OrdinalIgnoreCase);
    }

    private async Task SaveAsync()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
        var json = JsonSerializer.Serialize(_favorites.ToList());
        await File.WriteAllTextAsync(FilePath, json);
    }
}
