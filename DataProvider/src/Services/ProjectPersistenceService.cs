/*
 * Keeps each project as one indented camelCase JSON file in the user's application data folder and
 * reads them all back at startup. Both save paths end in WriteProjectFile: SaveImmediate queues it
 * on a thread-pool task, and ScheduleSave runs it after a 1.5-second debounce per project ID. Each
 * write serialises a flat DTO built from the live ProjectState plus the last selected vehicle ID
 * held in memory. The two dictionaries are used from the caller's thread, timer threads and tasks,
 * so every access takes _lock. Loading maps DTOs back into ProjectState objects and reseeds the
 * selected-vehicle map so later writes keep that value.
 */
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Timers;
using DataProvider.Models;

namespace DataProvider.Services;

public class ProjectPersistenceService
{
    /// <summary>
    /// Resolved once per process and created by the constructor; each project file inside it is
    /// named by its project ID plus .json.
    /// </summary>
    private static readonly string ProjectsFolder = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
        "NORBEREL",
        "Projects");

    /// <summary>
    /// Receives the projects folder path as plain text, rewritten on every construction; this class
    /// never reads it back.
    /// </summary>
    private static readonly string PathPointerFile = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
        "NORBEREL",
        "calcs_projects_path.txt");

    /// <summary>
    /// The same options serve writing and loading, so the camelCase names written are the ones
    /// matched on read; with a different naming policy, existing files would no longer match on
    /// load and those properties would keep their default values.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        WriteIndented = true,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
    };

    // Debounce timers keyed by project ID — protected by _lock
    private readonly Dictionary<Guid, System.Timers.Timer> _debounceTimers = new();
    // Tracks the last explicitly-selected vehicle per project — protected by _lock
    private readonly Dictionary<Guid, Guid?> _lastSelectedVehicleIds = new();
    /// <summary>
    /// Held only around dictionary work, never across file I/O or serialisation.
    /// </summary>
    private readonly object _lock = new();

    public ProjectPersistenceService()
    {
        // CreateDirectory also creates the parent folder, which must exist before the pointer file
        // below can be written.
        Directory.CreateDirectory(ProjectsFolder);
        File.WriteAllText(PathPointerFile, ProjectsFolder);
    }

    /// <summary>Call this whenever the active vehicle changes so it is persisted on the next save.</summary>
    public void SetLastSelectedVehicle(Guid projectId, Guid? vehicleId)
    {
        lock (_lock)
        {
            // Only records the value and writes nothing itself; the next save of this project
            // reads it, and a null vehicle is kept as an entry rather than removing one.
            _lastSelectedVehicleIds[projectId] = vehicleId;
        }
    }

    /// <summary>Write immediately on a background thread (e.g. on project creation/close).</summary>
    public void SaveImmediate(ProjectState project)
    {
        if (project == null) return;
        // The caller is not told when or whether the write finished; errors are swallowed inside
        // WriteProjectFile.
        Task.Run(() => WriteProjectFile(project));
    }

    /// <summary>Debounced write — batches rapid changes (1.5-second window).</summary>
    public void ScheduleSave(ProjectState project)
    {
        if (project == null) return;

        lock (_lock)
        {
            // Restarting the window: a timer still pending for the same project is cancelled, so
            // only the last call in a burst writes; for example, calls at 0 s, 1 s and 2 s give
            // one write at about 3.5 s.
            if (_debounceTimers.TryGetValue(project.ProjectId, out var existing))
            {
                existing.Stop();
                existing.Dispose();
            }

            // Capture the project at schedule time so the write fires against the
            // right object even if more vehicles are added during the debounce window.
            var capturedProject = project;
            // AutoReset false makes the timer fire once, 1500 ms after Start.
            var timer = new System.Timers.Timer(1500) { AutoReset = false };
            // Elapsed runs on a thread-pool thread. The timer is left in the dictionary after it
            // fires and is disposed only when the next schedule replaces it or the project is deleted.
            timer.Elapsed += (_, _) => WriteProjectFile(capturedProject);
            _debounceTimers[project.ProjectId] = timer;
            timer.Start();
        }
    }

    public void DeleteProjectFile(Guid projectId)
    {
        lock (_lock)
        {
            // A debounced write still waiting for this project is stopped and dropped before the
            // file is removed.
            if (_debounceTimers.Remove(projectId, out var pending))
            {
                pending.Stop();
                pending.Dispose();
            }
        }

        // Deletion runs off the calling thread and any I/O error is ignored, so a missing or
        // locked file is not reported to the caller.
        Task.Run(() =>
        {
            try
            {
                var path = Path.Combine(ProjectsFolder, $"{projectId}.json");
                if (File.Exists(path))
                    File.Delete(path);
            }
            catch { }
        });
    }

    /// <summary>
    /// Reads all project JSON files from disk and returns the hydrated ProjectState objects.
    /// Intended to be called once at app startup.
    /// </summary>
    public async Task<List<LoadedProject>> LoadAllProjectsAsync()
    {
        // A missing folder gives an empty list rather than an error.
        var results = new List<LoadedProject>();
        if (!Directory.Exists(ProjectsFolder))
            return results;

        // Only names ending in .json are matched, so a leftover .json.tmp from an interrupted
        // write is not read.
        foreach (var file in Directory.GetFiles(ProjectsFolder, "*.json"))
        {
            try
            {
                var json = await File.ReadAllTextAsync(file);
                var dto = JsonSerializer.Deserialize<ProjectDto>(json, JsonOptions);
                // A document that is the JSON literal null is skipped here; a file that fails to
                // read or parse is skipped by the catch below, so one bad file does not stop the
                // others loading.
                if (dto == null) continue;

                // Local last-write time of the file, handed back beside the project for the caller
                // to use.
                var fileModified = File.GetLastWriteTime(file);
                var project = FromDto(dto);
                results.Add(new LoadedProject(project, dto.LastSelectedVehicleId, fileModified));

                // Restore the in-memory last-selected vehicle so the first save after
                // restart doesn't reset it back to null.
                if (dto.LastSelectedVehicleId.HasValue)
                    lock (_lock) { _lastSelectedVehicleIds[dto.Id] = dto.LastSelectedVehicleId; }
            }
            catch { }
        }

        return results;
    }

    /// <summary>
    /// Writes to a .tmp sibling and then moves it over the real file, so the .json file is replaced
    /// in one step rather than written in place; any exception is swallowed.
    /// </summary>
    private void WriteProjectFile(ProjectState project)
    {
        try
        {
            Guid? lastSelectedId;
            lock (_lock)
            {
                // A project with no recorded selection leaves lastSelectedId null, and the file
                // then stores null.
                _lastSelectedVehicleIds.TryGetValue(project.ProjectId, out lastSelectedId);
            }

            // Serialisation reads the live Vehicles and People lists without the lock, so it sees
            // them as they are when the write runs, not when it was scheduled.
            var json = JsonSerializer.Serialize(ToDto(project, lastSelectedId), JsonOptions);
            var filePath = Path.Combine(ProjectsFolder, $"{project.ProjectId}.json");
            var tmp      = filePath + ".tmp";
            File.WriteAllText(tmp, json);
            // Overwrite is needed because every save after the first finds the file already
            // present.
            File.Move(tmp, filePath, overwrite: true);
        }
        catch { }
    }

    // ── DTO layer ──────────────────────────────────────────────────────────────
    // These flat DTOs capture all persisted data.

    private sealed class ProjectDto
    {
        /// <summary>
        /// Also used on load as the key that restores the selected vehicle in
        /// _lastSelectedVehicleIds.
        /// </summary>
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public DateTime CreatedAt { get; set; }
        /// <summary>
        /// Not taken from ProjectState: filled from the service's own map on write and returned
        /// through LoadedProject on load.
        /// </summary>
        public Guid? LastSelectedVehicleId { get; set; }
        public string? IncidentType { get; set; }
        public string? Notes { get; set; }
        public string? ReportNumber { get; set; }
        /// <summary>
        /// A file with no vehicles array keeps this empty list, so FromDto has a list to map.
        /// </summary>
        public List<VehicleDto> Vehicles { get; set; } = new();
        public List<PersonDto> People { get; set; } = new();
    }

    private sealed class VehicleDto
    {
        public Guid Id { get; set; }
        public string? Year { get; set; }
        public string? Make { get; set; }
        public string? Model { get; set; }
        public string? Trim { get; set; }
        public string? Color { get; set; }
        public string? Vin { get; set; }
        public string? LicensePlate { get; set; }
        public string? State { get; set; }
        public string? CurbWeight { get; set; }
        public string? OverallLength { get; set; }
        public string? OverallHeight { get; set; }
        public string? OverallWidth { get; set; }
        public string? WeightDistribution { get; set; }
        public string? Wheelbase { get; set; }
        public int OccupantCount { get; set; }
        public Guid ParentProject { get; set; }
        /// <summary>
        /// Nullable here; FromVehicleDto turns a missing list into an empty one.
        /// </summary>
        public List<VehicleFormula>? Formulas { get; set; }
    }

    private sealed class PersonDto
    {
        public Guid Id { get; set; }
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public int Age { get; set; }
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
        public string? Impairment { get; set; }
        public string? SeatPosition { get; set; }
        /// <summary>
        /// Points at the owning vehicle's Id as a plain GUID; nothing checks it against Vehicles on
        /// load.
        /// </summary>
        public Guid ParentVehicle { get; set; }
        public Guid ParentProject { get; set; }
    }

    /// <summary>
    /// Result of LoadAllProjectsAsync, carrying the selected vehicle ID and file time beside the
    /// project.
    /// </summary>
    public sealed record LoadedProject(ProjectState Project, Guid? LastSelectedVehicleId, DateTime FileModifiedAt);

    private static ProjectDto ToDto(ProjectState p, Guid? lastSelectedVehicleId) => new()
    {
        Id = p.ProjectId,
        Name = p.Name,
        CreatedAt = p.CreationDate,
        LastSelectedVehicleId = lastSelectedVehicleId,
        IncidentType = p.IncidentType,
        Notes = p.Notes,
        ReportNumber = p.ReportNumber,
        Vehicles = p.Vehicles.Select(ToVehicleDto).ToList(),
        People = p.People.Select(ToPersonDto).ToList(),
    };

    private static VehicleDto ToVehicleDto(VehicleState v) => new()
    {
        Id = v.Id,
        Year = v.Year,
        Make = v.Make,
        Model = v.Model,
        Trim = v.Trim,
        Color = v.Color,
        Vin = v.VIN,
        LicensePlate = v.LicensePlate,
        State = v.State,
        CurbWeight = v.CurbWeight,
        OverallLength = v.OverallLength,
        OverallHeight = v.OverallHeight,
        OverallWidth = v.OverallWidth,
        WeightDistribution = v.WeightDistribution,
        Wheelbase = v.Wheelbase,
        OccupantCount = v.OccupantCount,
        ParentProject = v.ParentProject,
        Formulas = v.Formulas,
    };

    /// <summary>
    /// LastSelectedVehicleId is not mapped here; LoadAllProjectsAsync returns it through
    /// LoadedProject instead.
    /// </summary>
    private static ProjectState FromDto(ProjectDto dto) => new()
    {
        ProjectId = dto.Id,
        Name = dto.Name,
        CreationDate = dto.CreatedAt,
        IncidentType = dto.IncidentType,
        Notes = dto.Notes,
        ReportNumber = dto.ReportNumber,
        Vehicles = dto.Vehicles.Select(FromVehicleDto).ToList(),
        People = dto.People.Select(FromPersonDto).ToList(),
    };

    /// <summary>
    /// Field-for-field mirror of FromPersonDto; a field added to PeopleState must be added to
    /// PersonDto and to both mappers to survive a save and reload.
    /// </summary>
    private static PersonDto ToPersonDto(PeopleState p) => new()
    {
        Id = p.Id,
        FirstName = p.FirstName,
        LastName = p.LastName,
        Age = p.Age,
        Weight = p.Weight,
        PersonType = p.PersonType,
        Address = p.Address,
        City = p.City,
        County = p.County,
        State = p.State,
        Zip = p.Zip,
        Injury = p.Injury,
        TypeOfInjury = p.TypeOfInjury,
        DescriptionOfInjury = p.DescriptionOfInjury,
        SeatbeltUsed = p.SeatbeltUsed,
        Impairment = p.Impairment,
        SeatPosition = p.SeatPosition,
        ParentVehicle = p.ParentVehicle,
        ParentProject = p.ParentProject,
    };

    private static PeopleState FromPersonDto(PersonDto p) => new()
    {
        Id = p.Id,
        FirstName = p.FirstName,
        LastName = p.LastName,
        Age = p.Age,
        Weight = p.Weight,
        PersonType = p.PersonType,
        Address = p.Address,
        City = p.City,
        County = p.County,
        State = p.State,
        Zip = p.Zip,
        Injury = p.Injury,
        TypeOfInjury = p.TypeOfInjury,
        DescriptionOfInjury = p.DescriptionOfInjury,
        SeatbeltUsed = p.SeatbeltUsed,
        Impairment = p.Impairment,
        SeatPosition = p.SeatPosition,
        ParentVehicle = p.ParentVehicle,
        ParentProject = p.ParentProject,
    };

    /// <summary>
    /// VIN on the model maps to Vin on the DTO; null Formulas become an empty list so callers can
    /// add to it.
    /// </summary>
    private static VehicleState FromVehicleDto(VehicleDto v) => new()
    {
        Id = v.Id,
        Year = v.Year,
        Make = v.Make,
        Model = v.Model,
        Trim = v.Trim,
        Color = v.Color,
        VIN = v.Vin,
        LicensePlate = v.LicensePlate,
        State = v.State,
        CurbWeight = v.CurbWeight,
        OverallLength = v.OverallLength,
        OverallHeight = v.OverallHeight,
        OverallWidth = v.OverallWidth,
        WeightDistribution = v.WeightDistribution,
        Wheelbase = v.Wheelbase,
        OccupantCount = v.OccupantCount,
        ParentProject = v.ParentProject,
        Formulas = v.Formulas ?? [],
    };
}
