/*
 * Renders the home dashboard at the root route. The left column describes the project held in
 * ProjService.Current. The right column lists up to five projects, newest CreationDate first, and
 * a static What's New card sits below. On initialization it reads every saved project through the
 * persistence service and registers each one with ProjService. It then restores the session by
 * making the entry with the latest file modification time that records a selected vehicle the
 * current project and vehicle. Clicking a recent card makes that project current and opens the
 * calculators page, so both columns read the same shared ProjService state.
 */
namespace DALRIRA.Pages
{
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Text.Json;
using DataProvider.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DataProvider.Services;

    [Route("/")]
    public class Index : Microsoft.AspNetCore.Components.ComponentBase
    {
        /// <summary>
        /// Each OpenElement is paired with a CloseElement. The first integer argument is a fixed
        /// sequence number that the renderer uses to diff one render against the next, so each
        /// number must stay tied to its position in this method rather than be computed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "container-fluid py-4");
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "row mb-4");

            // Active project column
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "col-md-5");
            // ProjService.Current is read again on every render. When it is null, the else branch
            // shows only a link to /Projects.
            if (ProjService.Current is not null)
            {
                var current = ProjService.Current;
                __builder.OpenElement(6, "div");
                __builder.AddAttribute(7, "class", "dash-active-card");

                // The badge, report line and notes line are each emitted only when their text has
                // non-whitespace content, so an empty field leaves no empty element behind.
                if (!string.IsNullOrWhiteSpace(current.IncidentType))
                {
                    __builder.OpenElement(8, "span");
                    __builder.AddAttribute(9, "class", "dash-incident-badge");
                    __builder.AddContent(10, current.IncidentType);
                    __builder.CloseElement();
                }

                __builder.OpenElement(11, "div");
                __builder.AddAttribute(12, "class", "dash-project-name");
                __builder.AddContent(13, current.Name);
                __builder.CloseElement();

                if (!string.IsNullOrWhiteSpace(current.ReportNumber))
                {
                    __builder.OpenElement(14, "div");
                    __builder.AddAttribute(15, "class", "dash-project-meta");
                    __builder.AddContent(16, "Report #: ");
                    __builder.AddContent(17, current.ReportNumber);
                    __builder.CloseElement();
                }

                if (!string.IsNullOrWhiteSpace(current.Notes))
                {
                    // Notes are cut to 80 characters. A 100-character note shows its first 80
                    // characters plus an ellipsis, while an 80-character note is shown whole.
                    var notesPreview = current.Notes.Length > 80
                        ? current.Notes.Substring(0, 80) + "…"
                        : current.Notes;
                    __builder.OpenElement(18, "div");
                    __builder.AddAttribute(19, "class", "dash-project-notes");
                    __builder.AddContent(20, "\"");
                    __builder.AddContent(21, notesPreview);
                    __builder.AddContent(22, "\"");
                    __builder.CloseElement();
                }

                __builder.OpenElement(23, "div");
                __builder.AddAttribute(24, "class", "dash-count-chips");
                __builder.OpenElement(25, "span");
                __builder.AddAttribute(26, "class", "dash-chip");
                // The singular word is used only for a count of exactly 1, so 0 and 2 both read
                // "vehicles".
                __builder.AddContent(27, current.Vehicles.Count);
                __builder.AddContent(28, " ");
                __builder.AddContent(29, current.Vehicles.Count == 1 ? "vehicle" : "vehicles");
                __builder.CloseElement();
                __builder.AddMarkupContent(30, "\n                        ");
                __builder.OpenElement(31, "span");
                __builder.AddAttribute(32, "class", "dash-chip");
                __builder.AddContent(33, current.People.Count);
                __builder.AddContent(34, " ");
                __builder.AddContent(35, current.People.Count == 1 ? "person" : "people");
                __builder.CloseElement();
                __builder.CloseElement();

                // Each vehicle line reuses sequence numbers 36 to 45. The index gives a 1-based
                // label, so the first vehicle shows as "Vehicle 1".
                for (int index = 0; index < current.Vehicles.Count; index++)
                {
                    var vehicle = current.Vehicles[index];
                    int vehicleNumber = index + 1;
                    string description = string.Join(" ",
                        new[] { vehicle.Year, vehicle.Make, vehicle.Model }
                            .Where(s => !string.IsNullOrWhiteSpace(s)));

                    __builder.OpenElement(36, "div");
                    __builder.AddAttribute(37, "class", "dash-project-meta");
                    __builder.AddMarkupContent(38, "\n                            Vehicle ");
                    __builder.AddContent(39, vehicleNumber);
                    __builder.AddContent(40, " ");
                    // When all three parts are blank, nothing is added and the line reads like
                    // "Vehicle 2  · 3 formulas".
                    __builder.AddContent(41, !string.IsNullOrWhiteSpace(description) ? "(" + description + ")" : "");
                    __builder.AddMarkupContent(42, " · ");
                    __builder.AddContent(43, vehicle.Formulas.Count);
                    __builder.AddContent(44, " ");
                    __builder.AddContent(45, vehicle.Formulas.Count == 1 ? "formula" : "formulas");
                    __builder.CloseElement();
                }

                __builder.AddMarkupContent(46, "<a href=\"/Calculators\" class=\"dash-continue-btn mt-3\">Continue Working →</a>");
                __builder.CloseElement();
            }
            else
            {
                __builder.AddMarkupContent(47, "<div class=\"dash-no-project\"><div class=\"dash-project-meta\">No active project</div>\n                    <a href=\"/Projects\" class=\"dash-continue-btn mt-2\">Create Project →</a></div>");
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(48, "\n        ");

            // Recent projects column
            __builder.OpenElement(49, "div");
            __builder.AddAttribute(50, "class", "col-md-7");
            // RecentProjects is a computed property, so this check and the foreach below each
            // re-sort the project list.
            if (RecentProjects.Count > 0)
            {
                __builder.AddMarkupContent(51, "<div class=\"dash-section-label\">Recent Projects</div>");
                foreach (var proj in RecentProjects)
                {
                    // The card is marked active only when a current project exists and its
                    // ProjectId matches this card's project.
                    bool isActive = ProjService.Current?.ProjectId == proj.ProjectId;

                    __builder.OpenElement(52, "div");
                    __builder.AddAttribute(53, "class", "dash-recent-card " + (isActive ? "is-active" : ""));
                    // The lambda captures the foreach variable, which is fresh for each iteration
                    // in C#, so every card selects its own project when clicked.
                    __builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectAndOpen(proj)));

                    __builder.OpenElement(55, "div");
                    __builder.AddAttribute(56, "class", "d-flex align-items-center gap-2");
                    if (!string.IsNullOrWhiteSpace(proj.IncidentType))
                    {
                        __builder.OpenElement(57, "span");
                        __builder.AddAttribute(58, "class", "dash-incident-badge");
                        __builder.AddContent(59, proj.IncidentType);
                        __builder.CloseElement();
                    }
                    __builder.OpenElement(60, "span");
                    __builder.AddAttribute(61, "class", "dash-recent-name");
                    __builder.AddContent(62, proj.Name);
                    __builder.CloseElement();
                    __builder.CloseElement();

                    __builder.AddMarkupContent(63, "\n                        ");
                    __builder.OpenElement(64, "div");
                    __builder.AddAttribute(65, "class", "dash-recent-sub");
                    __builder.AddContent(66, proj.Vehicles.Count);
                    __builder.AddContent(67, " ");
                    __builder.AddContent(68, proj.Vehicles.Count == 1 ? "vehicle" : "vehicles");
                    __builder.AddMarkupContent(69, " · ");
                    __builder.AddContent(70, proj.People.Count);
                    __builder.AddContent(71, " ");
                    __builder.AddContent(72, proj.People.Count == 1 ? "person" : "people");
                    __builder.CloseElement();

                    __builder.AddMarkupContent(73, "\n                        ");
                    __builder.OpenElement(74, "div");
                    __builder.AddAttribute(75, "class", "dash-recent-date");
                    // The date is formatted with the current culture as an abbreviated month name,
                    // a day without a leading zero and a four-digit year.
                    __builder.AddContent(76, proj.CreationDate.ToString("MMM d, yyyy"));
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
            }
            else
            {
                __builder.AddMarkupContent(77, "<div class=\"dash-no-project\"><div class=\"dash-project-meta\">No recent projects yet</div></div>");
            }
            __builder.CloseElement();
            __builder.CloseElement();

            __builder.AddMarkupContent(78, "\n\n    ");
            // This card is fixed markup and does not depend on any project state.
            __builder.AddMarkupContent(79, "<div class=\"row\"><div class=\"col-12\"><div class=\"dash-whats-new-card\"><div class=\"dash-section-label\">What's New</div>\n                <div class=\"dash-project-meta mb-1\">v0.12.7 — May 2026</div>\n                <ul class=\"dash-whats-new-list\"><li>Completed Coefficient of Friction Adjustments calculator</li>\n                    <li>PEMDAS formula steps display update</li>\n                    <li>Use Solution — send CoF child tab result back to parent formula</li>\n                    <li>Home page dashboard with project overview and favorites</li></ul></div></div></div>");
            __builder.CloseElement();
        }

    /// <summary>
    /// Takes every registered project, orders them by CreationDate descending and keeps at most
    /// five. Fewer projects yield a shorter list, and none yields an empty list, which shows the
    /// "No recent projects yet" message.
    /// </summary>
    private List<ProjectState> RecentProjects =>
        ProjService.GetProjects().Values.OrderByDescending(p => p.CreationDate).Take(5).ToList();

    /// <summary>
    /// Sets the shared current project before navigating, so the calculators page reads this
    /// project from ProjectsService.
    /// </summary>
    private void SelectAndOpen(ProjectState project)
    {
        ProjService.Current = project;
        // With forceLoad false the navigation stays inside the running app instead of reloading
        // the page, so the in-memory service state set just above is kept.
        Nav.NavigateTo("/Calculators", forceLoad: false);
    }

    /// <summary>
    /// The first render can happen while loading is still awaited. ComponentBase renders again once
    /// this task completes, which lets both columns show the loaded projects.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Reload all projects from disk so the dashboard shows real data on every visit
        var all = await Persistence.LoadAllProjectsAsync();
        // With no saved projects, nothing is registered and the current project is left as it was.
        if (all.Count == 0) return;

        foreach (var entry in all)
            ProjService.LoadProject(entry.Project);

        // Restore session: find the most-recently-modified project with a stored vehicle ID
        var mostRecent = all
            .Where(e => e.LastSelectedVehicleId.HasValue)
            .OrderByDescending(e => e.FileModifiedAt)
            .FirstOrDefault();

        // The chosen entry is the one with the latest FileModifiedAt among entries that record a
        // vehicle ID. When none record one, projects stay loaded but no session is restored.
        if (mostRecent is null) return;

        // The null-forgiving Value cannot fail here, because only entries whose
        // LastSelectedVehicleId has a value reach this point.
        var savedVehicle = mostRecent.Project.Vehicles
            .FirstOrDefault(v => v.Id == mostRecent.LastSelectedVehicleId!.Value);

        // A stored ID that matches no vehicle in that project stops the restore, so neither the
        // current project nor the current vehicle changes.
        if (savedVehicle is null) return;

        // The project and vehicle are set together, so the current vehicle belongs to the current
        // project.
        ProjService.Current       = mostRecent.Project;
        VehicleService.CurrentVehicle = savedVehicle;

        // Saved formula variables are loaded only when the restored vehicle has at least one
        // formula.
        if (savedVehicle.Formulas.Count > 0)
            SavedVars.Load(savedVehicle.Formulas);
    }

       /// <summary>
       /// The injected services are assigned by dependency injection before lifecycle methods run,
       /// so the null! initializers only keep the compiler from warning.
       /// </summary>
       [Inject] private NavigationManager Nav { get; set; } = null!;

       [Inject] private SavedVariablesService SavedVars { get; set; } = null!;

       [Inject] private VehicleService VehicleService { get; set; } = null!;

       [Inject] private ProjectsService ProjService { get; set; } = null!;

       [Inject] private ProjectPersistenceService Persistence { get; set; } = null!;
    }
}
