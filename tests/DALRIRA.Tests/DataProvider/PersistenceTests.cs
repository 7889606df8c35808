/*
 * Each service writes through one instance and is read back through a new one, so a passing check
 * means the data reached disk and not only memory. Projects are written in the background, so the
 * first test polls for the file and the deletion test waits past the save delay. Favourites and
 * templates are read back straight after their calls return.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;

namespace DALRIRA.Tests.DataProvider;

/// <summary>
/// What the app keeps on disk between runs: projects, favourites and custom templates, each read
/// back by a new instance of its service.
/// </summary>
public class PersistenceTests
{
    [Fact]
    public async Task A_project_with_a_vehicle_and_a_person_is_saved_and_loaded_back()
    {
        var project = new ProjectState { Name = "Route 9 crash", IncidentType = "Angle", ReportNumber = "R-17" };
        var saved = new SavedVariable { CalculatorName = "Speed Sliding To Stop", VariableName = "S", Value = 45.82m, TabState = new() { ["d"] = 100m } };
        // The vehicle stores the saved variable converted to a vehicle formula, which is checked
        // field by field below.
        var vehicle = new VehicleState { Year = "2016", Make = "Ford", Model = "F-150", ParentProject = project.ProjectId, Formulas = { FormulaIdMap.ToVehicleFormula(saved) } };
        project.Vehicles.Add(vehicle);
        project.People.Add(new PeopleState { FirstName = "Ann", LastName = "Lee", Age = 34, SeatbeltUsed = true, ParentVehicle = vehicle.Id, ParentProject = project.ProjectId });

        var store = new ProjectPersistenceService();
        // Set before the save; the fresh service below reports it, so the selection is kept on
        // disk along with the project.
        store.SetLastSelectedVehicle(project.ProjectId, vehicle.Id);
        store.SaveImmediate(project);

        // The write runs in the background; a new service reads the folder until the file is there.
        ProjectPersistenceService.LoadedProject? loaded = null;
        // Up to 200 tries 50 ms apart, about 10 seconds, ending at the first load that finds this
        // project.
        for (var i = 0; i < 200 && loaded is null; i++, await Task.Delay(50))
            loaded = (await new ProjectPersistenceService().LoadAllProjectsAsync()).SingleOrDefault(p => p.Project.ProjectId == project.ProjectId);

        Assert.NotNull(loaded);
        Assert.Equal(vehicle.Id, loaded.LastSelectedVehicleId);
        Assert.Equal(("Route 9 crash", "Angle", "R-17"), (loaded.Project.Name, loaded.Project.IncidentType, loaded.Project.ReportNumber));
        var v = Assert.Single(loaded.Project.Vehicles);
        Assert.Equal((vehicle.Id, "2016", "Ford", "F-150"), (v.Id, v.Year, v.Make, v.Model));
        var f = Assert.Single(v.Formulas);
        // The expression comes from the calculator title, not from the inputs. The result 45.82m
        // comes back as the text "45.82", and the tab value 100m as the JSON text "100".
        Assert.Equal(("sqrt(30*[d]*[f])", "45.82", "100"), (f.Expression, f.Result, f.TabState["d"].Json));
        var p = Assert.Single(loaded.Project.People);
        Assert.Equal(("Ann", "Lee", 34, true, vehicle.Id), (p.FirstName, p.LastName, p.Age, p.SeatbeltUsed, p.ParentVehicle));
    }

    [Fact]
    public async Task A_project_deleted_before_its_scheduled_save_stays_deleted()
    {
        var project = new ProjectState { Name = "Deleted at once" };
        var store = new ProjectPersistenceService();
        store.ScheduleSave(project);
        // Runs before the scheduled write fires, so the pending save must not recreate the file.
        store.DeleteProjectFile(project.ProjectId);

        // The scheduled write would have run after 1.5 seconds.
        await Task.Delay(2500);
        // 2.5 seconds leaves a second of margin past the 1.5-second delay.
        Assert.DoesNotContain(await new ProjectPersistenceService().LoadAllProjectsAsync(), p => p.Project.ProjectId == project.ProjectId);
    }

    [Fact]
    public async Task Favourites_toggle_and_a_new_instance_reads_them_back()
    {
        var first = new FavoritesService();
        await first.LoadAsync();
        await first.ToggleAsync("Lean Angle");
        await first.ToggleAsync("Grade");
        // A second toggle removes "Grade", so only "Lean Angle" remains to read back.
        await first.ToggleAsync("Grade");

        var second = new FavoritesService();
        await second.LoadAsync();
        // Titles compare without regard to case.
        Assert.True(second.IsFavorite("lean angle"));
        Assert.False(second.IsFavorite("Grade"));
    }

    [Fact]
    public void Custom_templates_are_added_updated_and_deleted()
    {
        var template = new ProjectTemplate("night-run-off", "Night run-off", "Unlit road", "Single Vehicle", 1, ["Lean Angle"]);
        var service = new CustomTemplateService();
        service.AddTemplate(template);
        // The copy made by `with` keeps the Id, so the single match read below shows the entry was
        // replaced, not added.
        service.UpdateTemplate(template with { Name = "Night run-off (wet)", DefaultVehicleCount = 2 });

        var read = Assert.Single(new CustomTemplateService().GetCustomTemplates(), t => t.Id == "night-run-off");
        Assert.Equal(("Night run-off (wet)", 2), (read.Name, read.DefaultVehicleCount));
        Assert.Equal(["Lean Angle"], read.RecommendedCalculators);

        // A service that finds the file locked by another writer deletes without erasing the file.
        var locked = new CustomTemplateService();
        // FileShare.None holds the file exclusively only while GetCustomTemplates runs inside the
        // using. The delete on the next line runs after the lock is released.
        using (File.Open(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "NORBEREL", "custom-templates.json"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            locked.GetCustomTemplates();
        locked.DeleteTemplate("another");
        Assert.Contains(new CustomTemplateService().GetCustomTemplates(), t => t.Id == "night-run-off");

        // The deletion by the first instance is seen by a new instance, so it reached the file.
        service.DeleteTemplate("night-run-off");
        Assert.DoesNotContain(new CustomTemplateService().GetCustomTemplates(), t => t.Id == "night-run-off");
    }
}
