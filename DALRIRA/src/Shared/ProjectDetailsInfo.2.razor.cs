/*
 * Renders an edit form for the current project's name, incident type, report number and notes.
 * Every edit writes straight into the shared ProjectState object and then saves it at once through
 * the persistence service. When no project is loaded, the component shows a short placeholder
 * message instead. Each handler captures the project instance that was current when the form
 * rendered, and updates that object in place.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DataProvider.Services;
using DataProvider.Models;

namespace DALRIRA.Shared;

public class ProjectDetailsInfo : ComponentBase
{
    [Inject] private ProjectPersistenceService Persistence { get; set; } = default!;
    [Inject] private ProjectsService           ProjService { get; set; } = default!;

    /// <summary>
    /// Fixed option list for the incident select; a stored IncidentType outside this list has no
    /// matching option.
    /// </summary>
    private static readonly string[] _incidentTypes =
    [
        "Rear-End", "Head-On", "Angle", "Sideswipe",
        "Pedestrian", "Motorcycle", "Rollover", "Single Vehicle",
        "Hit & Run", "Multi-Vehicle", "Other"
    ];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Null check comes first because every field below dereferences the project.
        if (ProjService.Current is null)
        {
            builder.AddMarkupContent(0, "<p class=\"text-white-50 fst-italic\">No project loaded.</p>");
            return;
        }

        // Captured by every handler closure, so edits go to this instance even if Current is
        // replaced before the event fires.
        ProjectState project = ProjService.Current;

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "pdi-form");

        // Project name
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "mb-3");
        builder.AddMarkupContent(5, "<label class=\"pdi-label\">Project Name</label>\n            ");
        builder.OpenElement(6, "input");
        builder.AddAttribute(7, "type", "text");
        builder.AddAttribute(8, "class", "form-control pdi-input");
        builder.AddAttribute(9, "value", project.Name);
        builder.AddAttribute(10, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) =>
        {
            // Name falls back to an empty string, while the other fields take the nullable result
            // as it is.
            project.Name = e.Value?.ToString() ?? string.Empty;
            // Saves on every keystroke, with no batching or delay.
            Save();
        }));
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(11, "\n\n        ");

        // Incident type
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "mb-3");
        builder.AddMarkupContent(14, "<label class=\"pdi-label\">Incident Type</label>\n            ");
        builder.OpenElement(15, "select");
        builder.AddAttribute(16, "class", "form-select pdi-input");
        // The select's value is set from the stored type, so a previously chosen type shows as
        // selected after rendering.
        builder.AddAttribute(17, "value", project.IncidentType);
        // A select raises change on each pick, so onchange here saves as often as oninput does for
        // the text fields.
        builder.AddAttribute(18, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) =>
        {
            project.IncidentType = e.Value?.ToString();
            Save();
        }));
        builder.OpenElement(19, "option");
        // The placeholder option has a valueless attribute, so picking it stores an empty string
        // rather than null.
        builder.AddAttribute(20, "value");
        builder.AddMarkupContent(21, "— Select —");
        builder.CloseElement();
        // The loop reuses sequence numbers 22 to 24 for every option, which the render tree diff
        // handles as repeated content.
        foreach (var incidentType in _incidentTypes)
        {
            builder.OpenElement(22, "option");
            builder.AddAttribute(23, "value", incidentType);
            builder.AddContent(24, incidentType);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(25, "\n\n        ");

        // Report number
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "mb-3");
        builder.AddMarkupContent(28, "<label class=\"pdi-label\">Report Number <span class=\"text-white-50 small fw-normal\">(optional)</span></label>\n            ");
        builder.OpenElement(29, "input");
        builder.AddAttribute(30, "type", "text");
        builder.AddAttribute(31, "class", "form-control pdi-input");
        builder.AddAttribute(32, "placeholder", "e.g., 2024-CR-00142");
        builder.AddAttribute(33, "value", project.ReportNumber);
        builder.AddAttribute(34, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) =>
        {
            project.ReportNumber = e.Value?.ToString();
            Save();
        }));
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(35, "\n\n        ");

        // Notes
        builder.OpenElement(36, "div");
        builder.AddAttribute(37, "class", "mb-3");
        builder.AddMarkupContent(38, "<label class=\"pdi-label\">Notes / Description <span class=\"text-white-50 small fw-normal\">(optional)</span></label>\n            ");
        builder.OpenElement(39, "textarea");
        builder.AddAttribute(40, "class", "form-control pdi-input");
        builder.AddAttribute(41, "rows", "4");
        builder.AddAttribute(42, "placeholder", "Case notes or description...");
        builder.AddAttribute(43, "value", project.Notes);
        builder.AddAttribute(44, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) =>
        {
            project.Notes = e.Value?.ToString();
            Save();
        }));
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void Save()
    {
        // Saves whatever project is current when the event fires, which is the same object the
        // handlers edit unless Current has since changed.
        if (ProjService.Current is not null)
            Persistence.SaveImmediate(ProjService.Current);
    }
}
