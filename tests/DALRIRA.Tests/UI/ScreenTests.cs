/*
 * Renders the app's pages directly in a bUnit context, past the licence gate, and checks each
 * against the services and the files on disk. It covers release notes, the home dashboard and
 * start-up restore, project editing, the report lookup, the creation wizard, and the vehicle and
 * person forms. Project writes reach disk asynchronously, so tests poll through Saved with
 * SpinWait for up to five seconds. Project names get a random suffix from Unique because every
 * test and run shares one projects folder.
 */
using Bunit;
using DALRIRA.Features.ReleaseNotes;
using DALRIRA.Pages;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace DALRIRA.Tests.UI;

/// <summary>The screens behind the licence gate, rendered directly.</summary>
public class ScreenTests
{
    [Fact]
    public void Release_notes_list_every_release()
    {
        using var ctx = new AppTestContext();
        var page = ctx.Render<ReleaseNotes>();

        // Every release's version string must appear somewhere in the rendered markup.
        foreach (var release in ReleaseNotesData.Releases)
            Assert.Contains(release.Version, page.Markup);
    }

    [Fact]
    public void Home_lists_a_saved_project()
    {
        using var ctx = new AppTestContext();
        // Dated ahead of every other test's project, so it is among the five recent ones.
        var project = new ProjectState { Name = Unique("Home"), CreationDate = DateTime.Now.AddYears(1) };
        ctx.Get<ProjectPersistenceService>().SaveImmediate(project);
        // Waits for the file before rendering, so Home's load from disk can find it.
        Assert.True(SpinWait.SpinUntil(() => Saved(ctx, project.ProjectId) != null, 5000));

        var home = ctx.Render<DALRIRA.Pages.Index>();

        // Home loads projects asynchronously and renders the list afterwards, so the assertion
        // retries until the name appears.
        home.WaitForAssertion(() => Assert.Contains(home.FindAll(".dash-recent-name"), n => n.TextContent == project.Name));
    }

    [Fact]
    public void Home_restores_the_last_project_and_vehicle_at_start()
    {
        // Both projects are written through a standalone store before any context exists, so Home
        // finds them already on disk at start.
        var store = new ProjectPersistenceService();
        var saved = new SavedVariable { CalculatorName = "Speed Sliding To Stop", VariableName = "S", Value = 45.82m };
        var (older, _) = SaveWithLastVehicle(store, new VehicleState { Year = "2001" });
        var (newer, vehicle) = SaveWithLastVehicle(store, new VehicleState { Year = "2019", Formulas = { FormulaIdMap.ToVehicleFormula(saved) } });
        var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "NORBEREL", "Projects");
        // Moves the newer file's last-write time a day ahead, so it ranks as the most recent
        // project over every other file in the shared folder.
        File.SetLastWriteTime(Path.Combine(folder, $"{newer.ProjectId}.json"), DateTime.Now.AddDays(1));

        using var ctx = new AppTestContext();
        var home = ctx.Render<DALRIRA.Pages.Index>();

        // The restore runs asynchronously after render, so this waits for Current to become the
        // newer project.
        home.WaitForAssertion(() => Assert.Equal(newer.ProjectId, ctx.Get<ProjectsService>().Current?.ProjectId));
        Assert.Equal(vehicle.Id, ctx.Get<VehicleService>().CurrentVehicle?.Id);
        // The saved variables are rebuilt from the restored vehicle's Formulas: one entry, 45.82.
        Assert.Equal(45.82m, Assert.Single(ctx.Get<SavedVariablesService>().GetVariables()).Value);
        // The older project is still loaded into the list, just not made current.
        Assert.Contains(older.ProjectId, ctx.Get<ProjectsService>().GetProjects().Keys);
    }

    [Fact]
    public void A_later_Home_visit_leaves_the_current_project_in_storage()
    {
        using var ctx = new AppTestContext();
        var project = OpenProject(ctx);
        var projects = ctx.Get<ProjectsService>();
        ctx.Render<DALRIRA.Pages.Index>();
        // AddVehicle edits Current in memory, and the check below guards that edit against being
        // replaced.
        projects.AddVehicle(new VehicleState { Year = "2020" });

        // A reload from disk would put a copy in storage a moment after the visit, and the next
        // edit of Current would be written without the vehicle.
        Assert.False(SpinWait.SpinUntil(() => projects.GetProjects()[project.ProjectId] != project, 1000));
        Assert.Single(project.Vehicles);
    }

    [Fact]
    public void Projects_renames_the_project_and_deletes_a_vehicle()
    {
        using var ctx = new AppTestContext();
        var project = OpenProject(ctx, new VehicleState { Year = "2018", Make = "Ford", Model = "Escape" });
        var page = ctx.Render<Projects>();

        var name = Unique("Renamed");
        // Typing the name saves it with no separate button, and the poll waits for the new name on
        // disk.
        page.Find(".proj-name-input").Input(name);
        Assert.True(SpinWait.SpinUntil(() => Saved(ctx, project.ProjectId)?.Name == name, 5000));

        Button(page, ".proj-delete-link", "Delete").Click();
        // The confirm step reuses the same link class with the text Yes.
        Button(page, ".proj-delete-link", "Yes").Click();

        Assert.Empty(project.Vehicles);
        // No delete links remain because the project's only vehicle is gone.
        Assert.Empty(page.FindAll(".proj-delete-link"));
        Assert.True(SpinWait.SpinUntil(() => Saved(ctx, project.ProjectId)?.Vehicles.Count == 0, 5000));
    }

    [Fact]
    public void Open_in_Reports_says_the_report_program_is_not_found()
    {
        using var ctx = new AppTestContext();
        OpenProject(ctx);
        var page = ctx.Render<Projects>();

        Button(page, "button", "Open in Reports").Click();

        // Only the start of the message is checked, and whatever follows it is ignored.
        Assert.StartsWith("NORBEREL Report not found.", page.Find(".proj-report-not-found").TextContent);
    }

    [Fact]
    public void Wizard_creates_and_saves_a_project_with_a_vehicle_from_a_template()
    {
        using var ctx = new AppTestContext();
        // The wizard's first card is expected to be the first template the service returns.
        var template = ctx.Get<IProjectTemplateService>().GetTemplates()[0];
        var wizard = ctx.Render<CreateProject>();

        wizard.Find(".tps-card").Click();
        var name = wizard.Find("input[placeholder^='e.g., Smith']");
        // A name of only whitespace counts as empty: the error shows and Next is disabled.
        name.Input(" ");
        Assert.Equal("Project name is required.", wizard.Find(".cds-error").TextContent);
        Assert.True(Button(wizard, "button", "Next").HasAttribute("disabled"));
        name.Input(Unique("Wizard"));
        Button(wizard, "button", "Next").Click();
        wizard.Find("input[placeholder='e.g., 2018']").Input("2018");
        Button(wizard, "button", "Save Vehicle").Click();
        // The two Skip Step clicks pass the steps between the vehicle and creation.
        Button(wizard, "button", "Skip Step").Click();
        Button(wizard, "button", "Skip Step").Click();
        Button(wizard, "button", "Create Project").Click();

        var project = ctx.Get<ProjectsService>().Current;
        Assert.StartsWith("Wizard", project.Name);
        Assert.Equal(template.IncidentType, project.IncidentType);
        // Creating the project opens tabs for the template's recommended calculators, in that
        // order.
        Assert.Equal(template.RecommendedCalculators, ctx.Get<ITabManager>().GetTabs().Select(t => t.Title));
        Assert.EndsWith("/Projects", Nav(ctx).Uri);
        // Waits until the file holds exactly one vehicle, year 2018. SingleOrDefault yields null
        // while there is none.
        Assert.True(SpinWait.SpinUntil(() => Saved(ctx, project.ProjectId)?.Vehicles.SingleOrDefault()?.Year == "2018", 5000));
        Assert.Equal(project.Name, Saved(ctx, project.ProjectId)!.Name);
    }

    [Fact]
    public void Wizard_keeps_its_step_and_staged_vehicle_when_left_and_reopened()
    {
        using var ctx = new AppTestContext();
        var wizard = ctx.Render<CreateProject>();
        wizard.Find(".tps-card").Click();
        wizard.Find("input[placeholder^='e.g., Smith']").Input(Unique("Draft"));
        Button(wizard, "button", "Next").Click();
        wizard.Find("input[placeholder='e.g., 2018']").Input("1998");
        Button(wizard, "button", "Save Vehicle").Click();
        Button(wizard, "button", "Skip Step").Click();
        // Disposing the component stands for leaving the page, so the draft has to live outside it
        // in a service of the same context.
        wizard.Dispose();

        var again = ctx.Render<CreateProject>();

        // The wizard resumes at Add People, the step reached just before it was left.
        Assert.Equal("Add People", again.Find(".wsb-label-on").TextContent.Trim());
        // Going back to the vehicle step shows the staged 1998 vehicle.
        Button(again, "button", "← Back").Click();
        Assert.Contains("1998", again.Markup);
    }

    [Fact]
    public void Create_vehicle_by_year_make_and_model_takes_the_specs_from_the_csv()
    {
        using var ctx = new AppTestContext();
        var project = OpenProject(ctx);
        var page = ctx.Render<CreateVehicle>();

        page.Find("input[placeholder='e.g., 2018']").Input("2018");
        // A partial make filters the combobox, and MouseDown on the first suggestion selects it.
        page.FindAll("input[role=combobox]")[0].Input("For");
        page.Find(".va-dropdown li").MouseDown();
        page.FindAll("input[role=combobox]")[1].Input("F-1");
        page.Find(".va-dropdown li").MouseDown();
        // The curb weight for the chosen year, make and model appears before creating, looked up
        // from the CSV data.
        Assert.Contains("4942", page.Markup);
        Button(page, "button", "Create Vehicle").Click();

        var vehicle = Assert.Single(project.Vehicles);
        Assert.Equal(("2018", "Ford", "F-150", "4942"), (vehicle.Year, vehicle.Make, vehicle.Model, vehicle.CurbWeight));
        // The new vehicle becomes current, and the page navigates to /Projects.
        Assert.Same(vehicle, ctx.Get<VehicleService>().CurrentVehicle);
        Assert.EndsWith("/Projects", Nav(ctx).Uri);
    }

    [Fact]
    public void Create_person_adds_them_to_the_current_project()
    {
        using var ctx = new AppTestContext();
        var project = OpenProject(ctx);
        var page = ctx.Render<CreatePerson>();

        page.Find("input[placeholder=First]").Input("Ada");
        page.Find("input[placeholder=Last]").Input("Lovelace");
        page.Find("#cp-person-type").Change("Driver");
        Button(page, "button", "Create Person").Click();

        var person = Assert.Single(project.People);
        Assert.Equal(("Ada", "Lovelace", "Driver", project.ProjectId), (person.FirstName, person.LastName, person.PersonType, person.ParentProject));
        Assert.EndsWith("/Projects", Nav(ctx).Uri);
    }

    internal static ProjectState OpenProject(AppTestContext ctx, params VehicleState[] vehicles)
    {
        // Copies the given vehicles into the project's list via a spread.
        var project = new ProjectState { Name = Unique("Case"), Vehicles = [.. vehicles] };
        // CreateProject makes the project current for the pages and starts its write.
        ctx.Get<ProjectsService>().CreateProject(project);
        // Its first write is done before a test starts another, so the two never cross.
        Assert.True(SpinWait.SpinUntil(() => Saved(ctx, project.ProjectId) != null, 5000));
        return project;
    }

    /// <summary>A project with the vehicle as its last selected one, waited for on disk.</summary>
    private static (ProjectState, VehicleState) SaveWithLastVehicle(ProjectPersistenceService store, VehicleState vehicle)
    {
        var project = new ProjectState { Name = Unique("Restore"), Vehicles = [vehicle] };
        store.SetLastSelectedVehicle(project.ProjectId, vehicle.Id);
        store.SaveImmediate(project);
        // Blocks on the async load with .Result inside the poll, returning once the project
        // appears on disk.
        Assert.True(SpinWait.SpinUntil(() => store.LoadAllProjectsAsync().Result.Any(l => l.Project.ProjectId == project.ProjectId), 5000));
        return (project, vehicle);
    }

    /// <summary>
    /// Returns the first element whose trimmed text starts with the given text, and throws if none
    /// does.
    /// </summary>
    internal static AngleSharp.Dom.IElement Button<T>(IRenderedComponent<T> cut, string css, string text) where T : IComponent =>
        cut.FindAll(css).First(b => b.TextContent.Trim().StartsWith(text));

    /// <summary>
    /// Appends the first 8 hex characters of a new Guid.
    /// </summary>
    private static string Unique(string prefix) => prefix + " " + Guid.NewGuid().ToString("N")[..8];

    private static NavigationManager Nav(AppTestContext ctx) => ctx.Services.GetRequiredService<NavigationManager>();

    /// <summary>The project as its file on disk holds it, or null while it has none.</summary>
    private static ProjectState? Saved(AppTestContext ctx, Guid id) =>
        ctx.Get<ProjectPersistenceService>().LoadAllProjectsAsync().Result.FirstOrDefault(l => l.Project.ProjectId == id)?.Project;
}
