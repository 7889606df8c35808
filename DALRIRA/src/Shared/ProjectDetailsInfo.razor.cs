/*
 * Renders an edit form for the loaded project's name, incident type, report number and notes, or a
 * short notice when no project is loaded. Each field's handler writes the new text straight into
 * the project object captured at render time and then calls Save, which persists the current
 * project at once. Because the text fields use oninput, every keystroke in them triggers a save.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DataProvider.Services;

namespace DALRIRA.Shared
{
    public class ProjectDetailsInfo : ComponentBase
    {
        [Inject] private ProjectPersistenceService Persistence   { get; set; } = default!;
        [Inject] private ProjectsService           ProjService   { get; set; } = default!;

        /// <summary>
        /// Fixed option list for the incident select; options render in this order after the
        /// placeholder.
        /// </summary>
        private static readonly string[] _incidentTypes =
        {
            "Rear-End", "Head-On", "Angle", "Sideswipe", "Pedestrian",
            "Motorcycle", "Rollover", "Single Vehicle", "Hit & Run",
            "Multi-Vehicle", "Other"
        };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Returning early keeps the field bindings below from reading a null project.
            if (ProjService.Current == null)
            {
                builder.AddMarkupContent(0, "<p class=\"text-white-50 fst-italic\">No project loaded.</p>");
                return;
            }

            // Captured once per render, so the handlers created below keep writing to this same
            // object until the next render.
            var project = ProjService.Current;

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
            // A null input value becomes an empty string for Name, whereas the other fields store
            // null.
            builder.AddAttribute(10, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
            {
                project.Name = e.Value?.ToString() ?? string.Empty;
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
            builder.AddAttribute(17, "value", project.IncidentType);
            // Uses onchange rather than oninput, so a selection causes one save.
            builder.AddAttribute(18, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
            {
                project.IncidentType = e.Value?.ToString();
                Save();
            }));
            // The first option is a placeholder standing for no incident type chosen.
            builder.OpenElement(19, "option");
            builder.AddAttribute(20, "value");
            builder.AddMarkupContent(21, "— Select —");
            builder.CloseElement();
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
            // Saves on every keystroke, e.g. typing a ten-character report number makes ten saves.
            builder.AddAttribute(34, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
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
            builder.AddAttribute(44, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
            {
                project.Notes = e.Value?.ToString();
                Save();
            }));
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Saves whichever project is current when called, not necessarily the one a handler
        /// captured, and does nothing when none is loaded; it saves immediately, whereas the
        /// saved-variables panel only schedules its saves.
        /// </summary>
        private void Save()
        {
            if (ProjService.Current != null)
                Persistence.SaveImmediate(ProjService.Current);
        }
    }
}
