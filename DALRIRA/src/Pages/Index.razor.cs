/*
 * The home dashboard builds its markup by hand in BuildRenderTree: a left column showing the
 * current project or a prompt to create one, a right column listing the newest projects, and a
 * full-width card with the latest release notes. On first initialization it reads saved projects
 * through the persistence service, but only when the projects service holds none. It registers
 * each loaded project, then restores the current project, the current vehicle and that vehicle's
 * saved variables from the newest file that recorded a selected vehicle. Clicking a recent-project
 * card, or pressing Enter or Space on it, makes that project current and navigates to the
 * calculators page.
 */
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Features.ReleaseNotes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace DALRIRA.Pages;

/// <summary>
/// Dashboard home page.
/// Shows the active project, recent projects and what's new.
/// </summary>
[Route("/")]
public class Index : ComponentBase
{
    /// <summary>
    /// Used only by SelectAndOpen to move to the calculators page after a project is chosen.
    /// </summary>
    [Inject] private NavigationManager Nav { get; set; } = default!;

    /// <summary>
    /// Receives the restored vehicle's formulas during initialization and is not used while
    /// rendering.
    /// </summary>
    [Inject] private SavedVariablesService SavedVars { get; set; } = default!;
    [Inject] private VehicleService VehicleService { get; set; } = default!;
    [Inject] private ProjectsService ProjService { get; set; } = default!;
    /// <summary>
    /// Read only in OnInitializedAsync, and only while the projects service is still empty.
    /// </summary>
    [Inject] private ProjectPersistenceService Persistence { get; set; } = default!;

    #region Properties

    /// <summary>
    /// Recomputed on every access: all projects are sorted newest CreationDate first and the first
    /// five are kept. With seven projects, the two oldest are left out; with three, all three
    /// appear. RenderRecentProjects reads it twice per render, so both reads sort again.
    /// </summary>
    private List<ProjectState> RecentProjects =>
        ProjService.GetProjects().Values
            .OrderByDescending(p => p.CreationDate)
            .Take(5)
            .ToList();

    #endregion

    #region Rendering

    /// <summary>
    /// Each sequence number is a fixed literal tied to its source position, so the renderer can
    /// match frames between renders. The helper methods continue the numbering: 10–50 for the
    /// active card, 51–54 here, 55–85 for recent projects, 86 here, and 87–103 for the notes card.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "DALRIRA - Home")));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\n\n");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "container-fluid py-4");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "row mb-4");

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "col-md-5");
        // Current is read once, so the null check and the rendered card use the same object.
        var current = ProjService.Current;
        if (current is not null)
        {
            RenderActiveProject(builder, current);
        }
        else
        {
            builder.AddMarkupContent(51, "<div class=\"dash-no-project\"><div class=\"dash-project-meta\">No active project</div>\n                    <a href=\"/Projects\" class=\"dash-continue-btn mt-2\">Create Project →</a></div>");
        }
        builder.CloseElement();
        builder.AddMarkupContent(52, "\n        ");

        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "col-md-7");
        RenderRecentProjects(builder);
        builder.CloseElement();

        builder.CloseElement();
        builder.AddMarkupContent(86, "\n\n    ");

        RenderWhatsNew(builder);

        builder.CloseElement();
    }

    private void RenderActiveProject(RenderTreeBuilder builder, ProjectState project)
    {
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "dash-active-card");

        // The badge is emitted only when the incident type has visible text, so blank values leave
        // no empty span.
        if (!string.IsNullOrWhiteSpace(project.IncidentType))
        {
            builder.OpenElement(12, "span");
            builder.AddAttribute(13, "class", "dash-incident-badge");
            builder.AddContent(14, project.IncidentType);
            builder.CloseElement();
        }

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "dash-project-name");
        builder.AddContent(17, project.Name);
        builder.CloseElement();

        if (!string.IsNullOrWhiteSpace(project.ReportNumber))
        {
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "dash-project-meta");
            builder.AddContent(20, "Report #: ");
            builder.AddContent(21, project.ReportNumber);
            builder.CloseElement();
        }

        if (!string.IsNullOrWhiteSpace(project.Notes))
        {
            // Long notes are cut for the card. A 100-character note shows its first 80 characters
            // plus "…", while a note of exactly 80 characters is shown unchanged.
            var notes = project.Notes.Length > 80 ? project.Notes.Substring(0, 80) + "…" : project.Notes;
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "dash-project-notes");
            builder.AddContent(24, "\"");
            builder.AddContent(25, notes);
            builder.AddContent(26, "\"");
            builder.CloseElement();
        }

        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "dash-count-chips");
        builder.OpenElement(29, "span");
        builder.AddAttribute(30, "class", "dash-chip");
        // Counts choose singular or plural wording. A count of 1 gives "vehicle", and counts of 0
        // or 2 give "vehicles"; people and formulas follow the same rule.
        builder.AddContent(31, project.Vehicles.Count);
        builder.AddContent(32, " ");
        builder.AddContent(33, project.Vehicles.Count == 1 ? "vehicle" : "vehicles");
        builder.CloseElement();
        builder.AddMarkupContent(34, "\n                        ");
        builder.OpenElement(35, "span");
        builder.AddAttribute(36, "class", "dash-chip");
        builder.AddContent(37, project.People.Count);
        builder.AddContent(38, " ");
        builder.AddContent(39, project.People.Count == 1 ? "person" : "people");
        builder.CloseElement();
        builder.CloseElement();

        for (int index = 0; index < project.Vehicles.Count; index++)
        {
            var vehicle = project.Vehicles[index];
            // Vehicles are numbered from 1 in list order, so the first vehicle reads "Vehicle 1".
            int number = index + 1;
            // Blank parts are dropped before joining. Year "2019", a blank Make and Model "Civic"
            // give "2019 Civic". If all three are blank the result is empty, and the parentheses
            // are then left out.
            string description = string.Join(" ",
                new[] { vehicle.Year, vehicle.Make, vehicle.Model }
                    .Where(s => !string.IsNullOrWhiteSpace(s)));

            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "dash-project-meta");
            builder.AddMarkupContent(42, "\n                            Vehicle ");
            builder.AddContent(43, number);
            builder.AddContent(44, " ");
            builder.AddContent(45, !string.IsNullOrWhiteSpace(description) ? "(" + description + ")" : "");
            builder.AddMarkupContent(46, " · ");
            builder.AddContent(47, vehicle.Formulas.Count);
            builder.AddContent(48, " ");
            builder.AddContent(49, vehicle.Formulas.Count == 1 ? "formula" : "formulas");
            builder.CloseElement();
        }

        // Both links are static markup that go to the calculators and project-creation pages
        // without changing the current project.
        builder.AddMarkupContent(50, "<div class=\"d-flex gap-2 mt-3\"><a href=\"/Calculators\" class=\"dash-continue-btn\">Continue Working →</a>\n                        <a href=\"/CreateProject\" class=\"dash-continue-btn\">New Project</a></div>");
        builder.CloseElement();
    }

    private void RenderRecentProjects(RenderTreeBuilder builder)
    {
        // With no projects, only the placeholder is emitted and the "Recent Projects" label is
        // skipped.
        if (RecentProjects.Count == 0)
        {
            builder.AddMarkupContent(85, "<div class=\"dash-no-project\"><div class=\"dash-project-meta\">No recent projects yet</div></div>");
            return;
        }

        builder.AddMarkupContent(55, "<div class=\"dash-section-label\">Recent Projects</div>");
        foreach (var proj in RecentProjects)
        {
            // A card is marked active when its ProjectId equals the current project's, not by
            // object identity.
            bool isActive = ProjService.Current?.ProjectId == proj.ProjectId;

            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "dash-recent-card " + (isActive ? "is-active" : ""));
            // The tabindex and button role make the card focusable, and the keydown handler below
            // gives it keyboard activation to match the click.
            builder.AddAttribute(58, "tabindex", "0");
            builder.AddAttribute(59, "role", "button");
            builder.AddAttribute(60, "aria-label", "Open project " + proj.Name);
            // Each lambda captures that iteration's proj, so every card opens its own project.
            builder.AddAttribute(61, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectAndOpen(proj)));
            builder.AddAttribute(62, "onkeydown",
                EventCallback.Factory.Create<KeyboardEventArgs>(this, e => OnRecentProjectKeyDown(e, proj)));

            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "d-flex align-items-center gap-2");
            if (!string.IsNullOrWhiteSpace(proj.IncidentType))
            {
                builder.OpenElement(65, "span");
                builder.AddAttribute(66, "class", "dash-incident-badge");
                builder.AddContent(67, proj.IncidentType);
                builder.CloseElement();
            }
            builder.OpenElement(68, "span");
            builder.AddAttribute(69, "class", "dash-recent-name");
            builder.AddContent(70, proj.Name);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(71, "\n                        ");

            builder.OpenElement(72, "div");
            builder.AddAttribute(73, "class", "dash-recent-sub");
            builder.AddContent(74, proj.Vehicles.Count);
            builder.AddContent(75, " ");
            builder.AddContent(76, proj.Vehicles.Count == 1 ? "vehicle" : "vehicles");
            builder.AddMarkupContent(77, " · ");
            builder.AddContent(78, proj.People.Count);
            builder.AddContent(79, " ");
            builder.AddContent(80, proj.People.Count == 1 ? "person" : "people");
            builder.CloseElement();
            builder.AddMarkupContent(81, "\n                        ");

            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "dash-recent-date");
            // The date shows an abbreviated month, the day without a leading zero and a four-digit
            // year, under the current culture.
            builder.AddContent(84, proj.CreationDate.ToString("MMM d, yyyy"));
            builder.CloseElement();

            builder.CloseElement();
        }
    }

    /// <summary>
    /// Static because it depends only on ReleaseNotesData.Latest and not on any service. It shows
    /// the version and date, then one list item per note, and closes its three wrapping divs at the
    /// end.
    /// </summary>
    private static void RenderWhatsNew(RenderTreeBuilder builder)
    {
        var latest = ReleaseNotesData.Latest;

        builder.OpenElement(87, "div");
        builder.AddAttribute(88, "class", "row");
        builder.OpenElement(89, "div");
        builder.AddAttribute(90, "class", "col-12");
        builder.OpenElement(91, "div");
        builder.AddAttribute(92, "class", "dash-whats-new-card");
        builder.AddMarkupContent(93, "<div class=\"dash-section-label\">What's New</div>\n                ");

        builder.OpenElement(94, "div");
        builder.AddAttribute(95, "class", "dash-project-meta mb-1");
        builder.AddContent(96, latest.Version);
        builder.AddMarkupContent(97, " — ");
        builder.AddContent(98, latest.Date);
        builder.CloseElement();
        builder.AddMarkupContent(99, "\n                ");

        builder.OpenElement(100, "ul");
        builder.AddAttribute(101, "class", "dash-whats-new-list");
        foreach (string note in latest.Notes)
        {
            builder.OpenElement(102, "li");
            builder.AddContent(103, note);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Current is set before navigating, so the calculators page sees the chosen project.
    /// </summary>
    private void SelectAndOpen(ProjectState project)
    {
        ProjService.Current = project;
        Nav.NavigateTo("/Calculators");
    }

    private void OnRecentProjectKeyDown(KeyboardEventArgs e, ProjectState project)
    {
        // Only Enter and the Space key (" ") activate the card; every other key is ignored.
        if (e.Key != "Enter" && e.Key != " ") return;
        SelectAndOpen(project);
    }

    #endregion

    /// <summary>
    /// Blazor renders once when this await first yields and again when it completes, so the first
    /// paint can show no current project and no recent cases until loading finishes.
    /// Projects are read from disk only while ProjService holds none, i.e. once at start: a later
    /// visit would replace the stored objects that ProjService.Current still points at.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Any project already in the service means loading has happened, so later visits skip the
        // disk read.
        if (ProjService.GetProjects().Count > 0) return;
        var loaded = await Persistence.LoadAllProjectsAsync();
        // When nothing is saved, no project or vehicle is restored.
        if (loaded.Count == 0) return;

        // Every loaded project is registered, even when none of them ends up being restored as
        // current.
        foreach (var item in loaded)
            ProjService.LoadProject(item.Project);

        // Restore session: find the most-recently-modified project with a stored vehicle ID
        var mostRecent = loaded
            .Where(e => e.LastSelectedVehicleId.HasValue)
            .OrderByDescending(e => e.FileModifiedAt)
            .FirstOrDefault();

        // When no saved project recorded a selected vehicle, the projects stay loaded but none
        // becomes current.
        if (mostRecent is null) return;

        // The stored vehicle ID is looked up only among the chosen project's own vehicles.
        var savedVehicle = mostRecent.Project.Vehicles
            .FirstOrDefault(v => v.Id == mostRecent.LastSelectedVehicleId!.Value);

        // If that ID matches no vehicle, neither the project nor the vehicle is made current.
        if (savedVehicle is null) return;

        // Project and vehicle are set together, so the current vehicle belongs to the current project.
        ProjService.Current = mostRecent.Project;
        // The vehicle is assigned right after its own project, so the two stay consistent.
        VehicleService.CurrentVehicle = savedVehicle;

        // Saved variables are loaded only when the vehicle has at least one formula.
        if (savedVehicle.Formulas.Count > 0)
            SavedVars.Load(savedVehicle.Formulas);
    }
}
