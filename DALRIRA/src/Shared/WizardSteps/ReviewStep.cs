/*
 * Renders a read-only summary of the wizard's data before the project is created: the project
 * fields, the chosen template with its calculators, and the staged vehicles and people. It keeps
 * no state of its own and raises no events, so each render reflects only the four parameters the
 * parent passes in. BuildRenderTree writes four sections in a fixed order. It leaves out optional
 * rows whose text is blank and shows a muted placeholder when there is no template or a list is
 * empty. A person is tied to a vehicle only when the person's ParentVehicle equals the Id of a
 * vehicle still present in StagedVehicles.
 */
using System.Collections.Generic;
using System.Linq;
using DataProvider.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DALRIRA.Shared.WizardSteps
{
    /// <summary>
    /// Blazor component whose markup is built directly in BuildRenderTree rather than from a
    /// template file.
    /// </summary>
    public class ReviewStep : ComponentBase
    {
        /// <summary>
        /// A null value is the blank-project case and renders the "None — blank project" rows.
        /// </summary>
        [Parameter] public ProjectTemplate?          SelectedTemplate { get; set; }
        /// <summary>
        /// Defaults to an empty instance when the parent omits the parameter, so reading Name or
        /// Count needs no null check.
        /// </summary>
        [Parameter] public ProjectState              Project          { get; set; } = new();
        [Parameter] public List<VehicleState>        StagedVehicles   { get; set; } = [];
        [Parameter] public List<PeopleState>         StagedPeople     { get; set; } = [];

        /// <summary>
        /// Drops null, empty and whitespace-only parts before joining, so a missing field never
        /// leaves a doubled or dangling separator; for example ("2015", null, "Civic", " ") joined
        /// with " " gives "2015 Civic", and all-blank input gives an empty string, which callers
        /// test to choose a fallback label.
        /// </summary>
        private static string JoinNonBlank(string separator, params string?[] parts) =>
            string.Join(separator, parts.Where(part => !string.IsNullOrWhiteSpace(part)));

        /// <summary>
        /// Every builder call takes a constant sequence number tied to its place in the code, which
        /// Blazor's diffing relies on; numbers repeat on each loop pass by design, and a new call
        /// needs a fresh constant rather than one computed at runtime.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mb-3");
            builder.AddMarkupContent(2, "<h5 class=\"text-white mb-1\">Review & Create</h5>\n    ");
            builder.AddMarkupContent(3, "<p class=\"text-white-50 small mb-4\">Confirm the details below, then create your project.</p>\n\n    ");

            // Project details
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "rvw-section mb-3");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "rvw-row");
            builder.AddMarkupContent(8, "<span class=\"rvw-key\">Project Name</span>\n            ");
            builder.OpenElement(9, "span");
            builder.AddAttribute(10, "class", "rvw-val");
            // The name is written with no fallback, unlike Incident Type, so a blank name leaves
            // the value span empty.
            builder.AddContent(11, Project.Name);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(12, "\n        ");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "rvw-row");
            builder.AddMarkupContent(15, "<span class=\"rvw-key\">Incident Type</span>\n            ");
            builder.OpenElement(16, "span");
            builder.AddAttribute(17, "class", "rvw-val");
            // A blank or whitespace-only incident type shows an em dash so the row never looks
            // empty.
            builder.AddContent(18, string.IsNullOrWhiteSpace(Project.IncidentType) ? "—" : Project.IncidentType);
            builder.CloseElement();
            builder.CloseElement();

            // Report Number and Notes rows are left out entirely when blank instead of showing a
            // placeholder.
            if (!string.IsNullOrWhiteSpace(Project.ReportNumber))
            {
                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "class", "rvw-row");
                builder.AddMarkupContent(21, "<span class=\"rvw-key\">Report Number</span>\n                ");
                builder.OpenElement(22, "span");
                builder.AddAttribute(23, "class", "rvw-val");
                builder.AddContent(24, Project.ReportNumber);
                builder.CloseElement();
                builder.CloseElement();
            }

            if (!string.IsNullOrWhiteSpace(Project.Notes))
            {
                builder.OpenElement(25, "div");
                builder.AddAttribute(26, "class", "rvw-row rvw-row-notes");
                builder.AddMarkupContent(27, "<span class=\"rvw-key\">Notes</span>\n                ");
                builder.OpenElement(28, "span");
                builder.AddAttribute(29, "class", "rvw-val");
                builder.AddContent(30, Project.Notes);
                builder.CloseElement();
                builder.CloseElement();
            }
            // Closes the project-details section opened above, after the optional rows so they sit
            // inside it.
            builder.CloseElement();
            builder.AddMarkupContent(31, "\n\n    ");

            // Template
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "rvw-section mb-3");
            builder.AddMarkupContent(34, "<div class=\"rvw-section-title\">Template</div>");
            // Only the template's Name and RecommendedCalculators are read; its other fields do
            // not appear in the review.
            if (SelectedTemplate != null)
            {
                builder.OpenElement(35, "div");
                builder.AddAttribute(36, "class", "rvw-row");
                builder.AddMarkupContent(37, "<span class=\"rvw-key\">Name</span>\n                ");
                builder.OpenElement(38, "span");
                builder.AddAttribute(39, "class", "rvw-val");
                builder.AddContent(40, SelectedTemplate.Name);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(41, "\n            ");

                builder.OpenElement(42, "div");
                builder.AddAttribute(43, "class", "rvw-row rvw-row-calcs");
                builder.AddMarkupContent(44, "<span class=\"rvw-key\">Calculators</span>\n                ");
                builder.OpenElement(45, "span");
                builder.AddAttribute(46, "class", "rvw-val");
                builder.OpenElement(47, "div");
                builder.AddAttribute(48, "class", "d-flex flex-wrap gap-1 mt-1");
                // One chip per calculator; an empty array renders an empty chip row with no
                // placeholder, unlike the custom cards in the picker.
                foreach (var calculator in SelectedTemplate.RecommendedCalculators)
                {
                    builder.OpenElement(49, "span");
                    builder.AddAttribute(50, "class", "rvw-chip");
                    builder.AddContent(51, calculator);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                // The blank-project case is fixed markup with two muted rows, since no template
                // data needs to be shown.
                builder.AddMarkupContent(52, "<div class=\"rvw-row\"><span class=\"rvw-key\">Template</span>\n                <span class=\"rvw-val rvw-muted\">None — blank project</span></div>\n            ");
                builder.AddMarkupContent(53, "<div class=\"rvw-row\"><span class=\"rvw-key\">Calculators</span>\n                <span class=\"rvw-val rvw-muted\">None — open from nav menu</span></div>");
            }
            builder.CloseElement();
            builder.AddMarkupContent(54, "\n\n    ");

            // Vehicles
            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "class", "rvw-section mb-3");
            builder.OpenElement(57, "div");
            builder.AddAttribute(58, "class", "rvw-section-title");
            // The title is built from three content pieces, giving for example "Vehicles (2)" for
            // two staged vehicles.
            builder.AddContent(59, "Vehicles (");
            builder.AddContent(60, StagedVehicles.Count);
            builder.AddContent(61, ")");
            builder.CloseElement();
            // An empty list gets one muted row in place of vehicle rows; the count in the title
            // still shows 0.
            if (StagedVehicles.Count == 0)
            {
                builder.AddMarkupContent(62, "<div class=\"rvw-row\"><span class=\"rvw-val rvw-muted\">None — add from Project Info after creation</span></div>");
            }
            else
            {
                foreach (var vehicle in StagedVehicles)
                {
                    // The title uses year, make, model and trim, while color and plate go into a
                    // separate hint; a red car with no plate gives details "Red" with no " · ".
                    var title   = JoinNonBlank(" ", vehicle.Year, vehicle.Make, vehicle.Model, vehicle.Trim);
                    var details = JoinNonBlank(" · ", vehicle.Color, vehicle.LicensePlate);

                    builder.OpenElement(63, "div");
                    builder.AddAttribute(64, "class", "rvw-row");
                    builder.OpenElement(65, "span");
                    builder.AddAttribute(66, "class", "rvw-val");
                    // When all four title fields are blank, the generic label "Vehicle" is shown.
                    builder.AddContent(67, string.IsNullOrWhiteSpace(title) ? "Vehicle" : title);
                    // The hint span, including its leading dash, is emitted only when there are
                    // details, so no stray " — " appears.
                    if (!string.IsNullOrWhiteSpace(details))
                    {
                        builder.OpenElement(68, "span");
                        builder.AddAttribute(69, "class", "rvw-hint");
                        builder.AddMarkupContent(70, " — ");
                        builder.AddContent(71, details);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            builder.AddMarkupContent(72, "\n\n    ");

            // People
            builder.OpenElement(73, "div");
            builder.AddAttribute(74, "class", "rvw-section mb-3");
            builder.OpenElement(75, "div");
            builder.AddAttribute(76, "class", "rvw-section-title");
            builder.AddContent(77, "People (");
            builder.AddContent(78, StagedPeople.Count);
            builder.AddContent(79, ")");
            builder.CloseElement();
            if (StagedPeople.Count == 0)
            {
                builder.AddMarkupContent(80, "<div class=\"rvw-row\"><span class=\"rvw-val rvw-muted\">None — add from Project Info after creation</span></div>");
            }
            else
            {
                foreach (var person in StagedPeople)
                {
                    var name          = JoinNonBlank(" ", person.FirstName, person.LastName);
                    // A blank type falls back to "Person", which both the name fallback and the
                    // hint below use.
                    var personType    = string.IsNullOrWhiteSpace(person.PersonType) ? "Person" : person.PersonType;
                    // Looks up the first staged vehicle whose Id matches; no match gives null and
                    // no bracketed label, and the label leaves out Trim, unlike the vehicle rows
                    // above.
                    var parentVehicle = StagedVehicles.FirstOrDefault(v => v.Id == person.ParentVehicle);
                    var vehicleLabel  = parentVehicle != null
                        ? JoinNonBlank(" ", parentVehicle.Year, parentVehicle.Make, parentVehicle.Model)
                        : null;

                    builder.OpenElement(81, "div");
                    builder.AddAttribute(82, "class", "rvw-row");
                    builder.OpenElement(83, "span");
                    builder.AddAttribute(84, "class", "rvw-val");
                    // With no first or last name, the type stands in for the name, so a nameless
                    // driver reads "Driver — Driver".
                    builder.AddContent(85, string.IsNullOrWhiteSpace(name) ? personType : name);
                    builder.AddMarkupContent(86, "\n                        ");
                    builder.OpenElement(87, "span");
                    builder.AddAttribute(88, "class", "rvw-hint");
                    builder.AddMarkupContent(89, " — ");
                    builder.AddContent(90, personType);
                    builder.CloseElement();
                    // A seat position is appended after a comma, for example "— Driver, Front
                    // Left".
                    if (!string.IsNullOrWhiteSpace(person.SeatPosition))
                    {
                        builder.OpenElement(91, "span");
                        builder.AddAttribute(92, "class", "rvw-hint");
                        builder.AddContent(93, ", ");
                        builder.AddContent(94, person.SeatPosition);
                        builder.CloseElement();
                    }
                    // This also hides the bracket when the matched vehicle's year, make and model
                    // are all blank, because the join then returns an empty string.
                    if (!string.IsNullOrWhiteSpace(vehicleLabel))
                    {
                        builder.OpenElement(95, "span");
                        builder.AddAttribute(96, "class", "rvw-hint");
                        builder.AddContent(97, " [");
                        builder.AddContent(98, vehicleLabel);
                        builder.AddContent(99, "]");
                        builder.CloseElement();
                    }
                    // The injury badge is added last inside the value span, after any seat and
                    // vehicle hints.
                    if (person.Injury)
                    {
                        builder.AddMarkupContent(100, "<span class=\"rvw-badge-injury ms-1\">Injured</span>");
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            // The last CloseElement closes the outer "mb-3" container opened at the top of the
            // render.
            builder.CloseElement();
        }
    }
}
