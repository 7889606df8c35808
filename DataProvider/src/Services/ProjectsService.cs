/*
 * Holds the in-memory projects keyed by project ID, tracks the active one and raises
 * OnChangeCurrentProject when it changes. Each edit is pushed to ProjectPersistenceService as an
 * immediate background write. The add methods attach the child to the stored project found by
 * Current's ID and set its ParentProject, while the delete methods work on Current directly. The
 * Unsaved members only hold values for callers; nothing here reads them.
 */
using DataProvider.Models;

namespace DataProvider.Services;

public class ProjectsService
{
    private readonly ProjectPersistenceService _persistence;
    
    public ProjectsService(ProjectPersistenceService persistence)
    {
        _persistence = persistence;
    }

    public event Action? OnChangeCurrentProject;

    private ProjectState _current = null!;
    public ProjectState Current
    {
        get => _current;
        set
        {
            // Assigning the value already held raises no event.
            if (_current != value)
            {
                _current = value;
                NotifyCurrentProjectStateChanged();
            }
        }
    }

    public ProjectState UnsavedProject { get; set; } = null!;
    public int UnsavedWizardStep { get; set; }

    public List<VehicleState> UnsavedStagedVehicles { get; set; } = new();
    public List<PeopleState> UnsavedStagedPeople { get; set; } = new();

    private Dictionary<Guid, ProjectState> _projectStorage = new Dictionary<Guid, ProjectState>();
    /// <summary>
    /// Returns the live dictionary, so changes a caller makes to it skip persistence and events.
    /// </summary>
    public Dictionary<Guid, ProjectState> GetProjects() => _projectStorage;

    public void AddVehicle(VehicleState vehicle)
    {
        // Without a current project that is also in storage, the vehicle is not added and nothing
        // is saved.
        if (Current != null && _projectStorage.TryGetValue(Current.ProjectId, out var stored))
        {
            vehicle.ParentProject = stored.ProjectId;
            stored.Vehicles.Add(vehicle);
            _persistence.SaveImmediate(stored);
        }
    }

    public void DeleteVehicle(VehicleState vehicle)
    {
        if (Current?.Vehicles.Contains(vehicle) == true)
        {
            Current.Vehicles.Remove(vehicle);
            _persistence.SaveImmediate(Current);
        }
    }

    public void AddPerson(PeopleState person)
    {
        if (Current != null && _projectStorage.TryGetValue(Current.ProjectId, out var stored))
        {
            person.ParentProject = stored.ProjectId;
            stored.People.Add(person);
            _persistence.SaveImmediate(stored);
        }
    }

    public void DeletePerson(PeopleState person)
    {
        if (Current?.People.Contains(person) == true)
        {
            Current.People.Remove(person);
            _persistence.SaveImmediate(Current);
        }
    }

    public void CreateProject(ProjectState project)
    {
        if (project != null)
        {
            _projectStorage[project.ProjectId] = project;
            Current = project;
            _persistence.SaveImmediate(project);
        }
    }

    /// <summary>Replaces any existing entry for this project ID and
    /// makes it active. Always writes immediately so the file is current.</summary>
    public void UpsertProject(ProjectState project)
    {
        if (project == null) return;
        _projectStorage[project.ProjectId] = project;
        // Sets the field rather than Current so the event fires even when the same object is
        // upserted again.
        _current = project;
        _persistence.SaveImmediate(project);
        NotifyCurrentProjectStateChanged();
    }

    /// <summary>Explicit save — flushes the current project to disk immediately.</summary>
    public void SaveCurrent()
    {
        if (_current != null)
            _persistence.SaveImmediate(_current);
    }

    /// <summary>Adds a project from disk without changing Current or triggering a save.</summary>
    public void LoadProject(ProjectState project)
    {
        // Overwrites any entry with the same ID.
        _projectStorage[project.ProjectId] = project;
    }

    public void DeleteProject(Guid projectId)
    {
        if (_projectStorage.ContainsKey(projectId))
        {
            _projectStorage.Remove(projectId);

            if ((Current)?.ProjectId == projectId)
                Current = null!;

            // Also cancels a pending debounced save for this ID before the file is deleted.
            _persistence.DeleteProjectFile(projectId);
        }
    }

    private void NotifyCurrentProjectStateChanged() => OnChangeCurrentProject?.Invoke();
}
