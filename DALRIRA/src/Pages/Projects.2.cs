/*
 * Renders the /Projects page by building the render tree by hand: a sidebar listing the projects
 * from ProjectsService, newest first, and a main column for ProjectsService.Current with editable
 * name, incident type, report number and notes, then its vehicles and people. Clicks and key
 * presses either change Current or set one of three pending-delete fields. Handlers are created
 * with this component as receiver, so ComponentBase re-renders after each one, and that swaps
 * Delete links for Yes/No prompts and back. Each text edit is written straight into the current
 * ProjectState and persisted at once. The page also redraws when the service raises
 * OnChangeCurrentProject; OnInitialized subscribes to it and Dispose unsubscribes.
 */
using DataProvider.Models;
using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace DALRIRA.Pages
{
    /// <summary>
    /// Sequence numbers are fixed per call site and rise in the order frames are emitted across the
    /// helper methods. For example, the sidebar uses 6 to 49, between the page's 5 and 50. The
    /// renderer's diff matches frames between renders by these numbers, so a new element needs a
    /// number that fits that order.
    /// </summary>
    [Route("/Projects")]
    public class Projects : ComponentBase, IDisposable
    {
        /// <summary>
        /// Each of these three fields holds the one item whose Delete link was clicked and which
        /// now shows a Yes/No prompt; null means no prompt. Items are compared by reference, so
        /// only that exact object shows the prompt, and clicking Delete on another item of the same
        /// kind moves the prompt there.
        /// </summary>
        private ProjectState? _confirmDeleteProject;
        private VehicleState? _confirmDeleteVehicle;
        private PeopleState? _confirmDeletePerson;
        /// <summary>
        /// Set by OpenInReports when the report executable cannot be located; the header then shows
        /// a message until its ✕ link clears the flag.
        /// </summary>
        private bool _reportNotFound;

        [Inject] private NavigationManager Nav { get; set; } = default!;
        [Inject] private ProjectPersistenceService Persistence { get; set; } = default!;
        [Inject] private PeopleService PeopleService { get; set; } = default!;
        [Inject] private VehicleService VehicleService { get; set; } = default!;
        [Inject] private ProjectsService ProjService { get; set; } = default!;

        /// <summary>
        /// Options for the incident-type dropdown, in display order. A stored IncidentType must
        /// equal one of them exactly, case included, for that option to render as selected.
        /// </summary>
        private static readonly string[] _incidentTypes = new[]
        {
            "Rear-End", "Head-On", "Angle", "Sideswipe",
            "Pedestrian", "Motorcycle", "Rollover", "Single Vehicle",
            "Hit & Run", "Multi-Vehicle", "Other"
        };

        /// <summary>
        /// Current is read once into a local so that the header, vehicle and people sections all
        /// render the same project; with no current project only the empty-state prompt and its
        /// create link are shown.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "DALRIRA - Projects")));
            builder.CloseComponent();
            // Newline-only markup frames like this affect only the whitespace between rendered
            // elements.
            builder.AddMarkupContent(3, "\n\n\n");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-lg-3");
            BuildProjectSidebar(builder);
            builder.CloseElement();

            builder.AddMarkupContent(50, "\n\n\n");

            builder.OpenElement(51, "div");
            builder.AddAttribute(52, "class", "col-lg-9");
            var current = ProjService.Current;
            if (current is null)
            {
                builder.AddMarkupContent(53, "<div class=\"proj-empty-state glazed\"><div class=\"proj-empty-title\">No project selected</div>\n            <div class=\"proj-empty-sub\">Select a project from the list, or create a new one.</div>\n            <a href=\"/CreateProject\" class=\"proj-open-calc-btn mt-3\">+ Create New Project</a></div>");
            }
            else
            {
                BuildProjectHeader(builder, current);
                BuildVehicleSection(builder, current);
                BuildPeopleSection(builder, current);
            }
            builder.CloseElement();
        }

        private void BuildProjectSidebar(RenderTreeBuilder builder)
        {
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "proj-sidebar glazed");
            builder.AddMarkupContent(8, "<div class=\"proj-sidebar-header\"><span class=\"proj-sidebar-title\">Projects</span>\n            <a href=\"/CreateProject\" class=\"proj-new-btn\">+ New</a></div>");

            // When the service returns no entries the placeholder is shown and the loop below
            // renders nothing.
            var projects = ProjService.GetProjects();
            if (!projects.Any())
                builder.AddMarkupContent(9, "<div class=\"proj-list-empty\">No projects yet</div>");

            // Entries are ordered by CreationDate, newest first. LINQ ordering is stable, so
            // projects with equal dates keep the order the service returned them in.
            foreach (var entry in projects.OrderByDescending(e => e.Value.CreationDate))
                BuildProjectItem(builder, entry.Value);

            builder.CloseElement();
        }

        private void BuildProjectItem(RenderTreeBuilder builder, ProjectState proj)
        {
            // Active means the very same object as Current; another instance with the same
            // ProjectId is neither highlighted nor given a Delete link.
            bool isActive = ReferenceEquals(proj, ProjService.Current);

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "proj-list-item " + (isActive ? "is-active" : ""));
            // tabindex, role and the keydown handler make this div focusable and operable like a
            // button, and aria-pressed reports whether it is the active project.
            builder.AddAttribute(12, "tabindex", "0");
            builder.AddAttribute(13, "role", "button");
            builder.AddAttribute(14, "aria-label", "Select project " + proj.Name);
            builder.AddAttribute(15, "aria-pressed", isActive ? "true" : "false");
            // This click handler sits on the whole item, so any link inside that must not also
            // select the project has to stop its click from bubbling up to here.
            builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectProject(proj)));
            builder.AddAttribute(17, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e => OnProjectItemKeyDown(e, proj)));

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "proj-list-name");
            builder.AddContent(20, proj.Name);
            builder.CloseElement();
            builder.AddMarkupContent(21, "\n                ");

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "proj-list-meta");
            if (!string.IsNullOrWhiteSpace(proj.IncidentType))
            {
                builder.OpenElement(24, "span");
                builder.AddAttribute(25, "class", "proj-list-badge");
                builder.AddContent(26, proj.IncidentType);
                builder.CloseElement();
            }
            builder.OpenElement(27, "span");
            builder.AddAttribute(28, "class", "proj-list-sub");
            // Counts are read on each render. For example, 2 vehicles and 3 people show as "2 veh
            // · 3 ppl".
            builder.AddContent(29, proj.Vehicles.Count);
            builder.AddMarkupContent(30, " veh · ");
            builder.AddContent(31, proj.People.Count);
            builder.AddContent(32, " ppl");
            builder.CloseElement();
            builder.CloseElement();

            // Delete controls are rendered only on the active item, so a project has to be
            // selected before it can be deleted.
            if (isActive)
            {
                if (ReferenceEquals(_confirmDeleteProject, proj))
                {
                    builder.OpenElement(33, "div");
                    builder.AddAttribute(34, "class", "proj-list-confirm");
                    builder.AddMarkupContent(35, "\n                            Delete? ");
                    builder.OpenElement(36, "a");
                    // Without stopping propagation, a click on Yes would also run the item's
                    // SelectProject after the delete and make the removed project current again.
                    builder.AddEventStopPropagationAttribute(37, "onclick", true);
                    builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConfirmDeleteProject(proj)));
                    builder.AddContent(39, "Yes");
                    builder.CloseElement();
                    builder.AddMarkupContent(40, " · ");
                    builder.OpenElement(41, "a");
                    builder.AddEventStopPropagationAttribute(42, "onclick", true);
                    // No clears only the project prompt; pending vehicle or person prompts are
                    // left as they are.
                    builder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelDelete));
                    builder.AddContent(44, "No");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(45, "a");
                    builder.AddAttribute(46, "class", "proj-list-delete");
                    // Stopping propagation keeps the item's SelectProject from running after this
                    // click; that call would clear _confirmDeleteProject straight away, and the
                    // Yes/No prompt would never appear.
                    builder.AddEventStopPropagationAttribute(47, "onclick", true);
                    builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => InitiateDeleteProject(proj)));
                    builder.AddContent(49, "Delete");
                    builder.CloseElement();
                }
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Fields are bound one way: each value comes from p, and each oninput or onchange handler
        /// writes the new text back into p and calls Save. Because oninput fires per keystroke,
        /// typing a five-letter name causes five saves. A null event value stores null in the
        /// field.
        /// </summary>
        private void BuildProjectHeader(RenderTreeBuilder builder, ProjectState p)
        {
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "proj-header glazed mb-3");

            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "proj-header-top");
            if (!string.IsNullOrWhiteSpace(p.IncidentType))
            {
                builder.OpenElement(58, "span");
                builder.AddAttribute(59, "class", "dash-incident-badge me-2");
                builder.AddContent(60, p.IncidentType);
                builder.CloseElement();
            }
            builder.OpenElement(61, "input");
            builder.AddAttribute(62, "class", "proj-name-input");
            builder.AddAttribute(63, "value", p.Name);
            builder.AddAttribute(64, "placeholder", "Project Name");
            builder.AddAttribute(65, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
            {
                p.Name = e.Value?.ToString();
                Save();
            }));
            builder.CloseElement();
            builder.AddMarkupContent(66, "\n                ");
            builder.OpenElement(67, "button");
            builder.AddAttribute(68, "class", "proj-open-calc-btn ms-auto");
            // OpenInReports saves and then starts an external program; if that program cannot be
            // found it sets _reportNotFound, and the re-render after this click shows the message
            // below.
            builder.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenInReports));
            builder.AddMarkupContent(70, "Open in Reports →");
            builder.CloseElement();
            if (_reportNotFound)
            {
                builder.OpenElement(71, "span");
                builder.AddAttribute(72, "class", "proj-report-not-found");
                builder.AddContent(73, "DVI Report not found. Is it installed? ");
                builder.OpenElement(74, "a");
                // The ✕ link only resets the flag; the re-render that follows removes the message.
                builder.AddAttribute(75, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _reportNotFound = false));
                builder.AddMarkupContent(76, "✕");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(77, "\n            ");

            builder.OpenElement(78, "div");
            builder.AddAttribute(79, "class", "proj-meta-row");
            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "class", "proj-meta-field");
            builder.AddMarkupContent(82, "<label class=\"proj-meta-label\" for=\"proj-incident-type-select\">Incident Type</label>\n                    ");
            builder.OpenElement(83, "select");
            builder.AddAttribute(84, "id", "proj-incident-type-select");
            builder.AddAttribute(85, "class", "proj-meta-select");
            builder.AddAttribute(86, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
            {
                p.IncidentType = e.Value?.ToString();
                Save();
            }));
            builder.OpenElement(87, "option");
            // This overload adds the value attribute with no text, so picking the placeholder
            // stores an empty string, which the IsNullOrWhiteSpace checks treat as no incident
            // type.
            builder.AddAttribute(88, "value");
            builder.AddMarkupContent(89, "— Select —");
            builder.CloseElement();
            foreach (var type in _incidentTypes)
            {
                builder.OpenElement(90, "option");
                builder.AddAttribute(91, "value", type);
                // selected is a boolean attribute and is emitted only when true. If the stored
                // type matches none of the list, no option is marked and the browser shows the
                // first one, the placeholder.
                builder.AddAttribute(92, "selected", p.IncidentType == type);
                builder.AddContent(93, type);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(94, "\n                ");
            builder.OpenElement(95, "div");
            builder.AddAttribute(96, "class", "proj-meta-field");
            builder.AddMarkupContent(97, "<label class=\"proj-meta-label\">Report #</label>\n                    ");
            builder.OpenElement(98, "input");
            builder.AddAttribute(99, "class", "proj-meta-input");
            // The report number is free text; it may be left empty and is stored as typed.
            builder.AddAttribute(100, "value", p.ReportNumber);
            builder.AddAttribute(101, "placeholder", "Optional");
            builder.AddAttribute(102, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
            {
                p.ReportNumber = e.Value?.ToString();
                Save();
            }));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(103, "\n            ");

            builder.OpenElement(104, "div");
            builder.AddAttribute(105, "class", "proj-meta-field");
            builder.AddMarkupContent(106, "<label class=\"proj-meta-label\">Notes</label>\n                ");
            builder.OpenElement(107, "textarea");
            builder.AddAttribute(108, "class", "proj-notes-input");
            builder.AddAttribute(109, "rows", "2");
            builder.AddAttribute(110, "placeholder", "Case notes...");
            // Notes use the same pattern of writing on every input event and saving at once.
            builder.AddAttribute(111, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
            {
                p.Notes = e.Value?.ToString();
                Save();
            }));
            builder.AddContent(112, p.Notes);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        private void BuildVehicleSection(RenderTreeBuilder builder, ProjectState p)
        {
            builder.OpenElement(113, "div");
            builder.AddAttribute(114, "class", "proj-section glazed mb-3");
            builder.AddMarkupContent(115, "<div class=\"proj-section-header\"><span class=\"proj-section-label\">Vehicles</span>\n                <a href=\"/CreateVehicle\" class=\"proj-add-btn\">+ Add Vehicle</a></div>");
            if (p.Vehicles.Count == 0)
            {
                builder.AddMarkupContent(116, "<div class=\"proj-empty-section\">No vehicles added yet. <a href=\"/CreateVehicle\" class=\"proj-empty-link\">Add one →</a></div>");
            }
            else
            {
                builder.OpenElement(117, "div");
                builder.AddAttribute(118, "class", "row g-3");
                // Vehicles are numbered by list position starting at 1. BuildPersonRow derives its
                // "Veh N" badge from the same position, so the two labels agree, and removing an
                // earlier vehicle from the list renumbers later cards and badges.
                for (int index = 0; index < p.Vehicles.Count; index++)
                    BuildVehicleCard(builder, p.Vehicles[index], index + 1);
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        private void BuildVehicleCard(RenderTreeBuilder builder, VehicleState v, int number)
        {
            // Blank parts are dropped before joining. For example, Year "2019", Make "" and Model
            // "Civic" give "2019 Civic"; if all three are blank the description is empty and the
            // card shows "Unnamed Vehicle".
            var description = string.Join(" ", new[] { v.Year, v.Make, v.Model }.Where(s => !string.IsNullOrWhiteSpace(s)));

            builder.OpenElement(119, "div");
            builder.AddAttribute(120, "class", "col-md-4");
            builder.OpenElement(121, "div");
            builder.AddAttribute(122, "class", "proj-vehicle-card");

            builder.OpenElement(123, "div");
            builder.AddAttribute(124, "class", "proj-vehicle-num");
            builder.AddContent(125, "Vehicle ");
            builder.AddContent(126, number);
            builder.CloseElement();
            builder.AddMarkupContent(127, "\n                                ");
            builder.OpenElement(128, "div");
            builder.AddAttribute(129, "class", "proj-vehicle-name");
            builder.AddContent(130, string.IsNullOrWhiteSpace(description) ? "Unnamed Vehicle" : description);
            builder.CloseElement();

            // The badge appears when any of Year, Make or Model is blank, so the "2019 Civic"
            // example above is still marked Incomplete.
            if (IsVehicleIncomplete(v))
                builder.AddMarkupContent(131, "<span class=\"proj-warn-badge\">&#9888; Incomplete</span>");

            if (!string.IsNullOrWhiteSpace(v.Trim))
            {
                builder.OpenElement(132, "div");
                builder.AddAttribute(133, "class", "proj-vehicle-sub");
                builder.AddContent(134, v.Trim);
                builder.CloseElement();
            }

            builder.OpenElement(135, "div");
            builder.AddAttribute(136, "class", "proj-vehicle-sub");
            builder.AddContent(137, v.Formulas.Count);
            builder.AddContent(138, " ");
            // The singular is used only for exactly one, so 0 shows "0 formulas" and 1 shows "1
            // formula".
            builder.AddContent(139, v.Formulas.Count == 1 ? "formula" : "formulas");
            // The occupant part is left out entirely when the count is zero or below.
            if (v.OccupantCount > 0)
            {
                builder.OpenElement(140, "span");
                builder.AddMarkupContent(141, " · ");
                builder.AddContent(142, v.OccupantCount);
                builder.AddContent(143, " ");
                builder.AddContent(144, v.OccupantCount == 1 ? "occupant" : "occupants");
                builder.CloseElement();
            }
            builder.CloseElement();

            if (!string.IsNullOrWhiteSpace(v.Color))
            {
                builder.OpenElement(145, "span");
                builder.AddAttribute(146, "class", "proj-vehicle-tag");
                builder.AddContent(147, v.Color);
                builder.CloseElement();
            }

            builder.OpenElement(148, "div");
            builder.AddAttribute(149, "class", "proj-vehicle-actions");
            builder.OpenElement(150, "a");
            // Editing happens on the CreateVehicle page, which receives this vehicle's Id in the
            // query string.
            builder.AddAttribute(151, "href", "/CreateVehicle?VehicleId=" + v.Id.ToString());
            builder.AddAttribute(152, "class", "proj-edit-link");
            builder.AddContent(153, "Edit");
            builder.CloseElement();
            builder.AddMarkupContent(154, "\n                                    ");
            builder.AddMarkupContent(155, "<span class=\"proj-action-sep\">·</span>\n                                    ");
            builder.OpenElement(156, "div");
            builder.AddAttribute(157, "class", "proj-vehicle-delete");
            builder.AddAttribute(158, "style", "display:inline;");
            // No parent of these links has a click handler, so unlike the sidebar they need no
            // stopPropagation; No just clears the field, and the re-render shows the Delete link
            // again.
            if (ReferenceEquals(_confirmDeleteVehicle, v))
            {
                builder.AddMarkupContent(159, "<span class=\"proj-confirm-text\">Delete?</span>\n                                            ");
                builder.OpenElement(160, "a");
                builder.AddAttribute(161, "class", "proj-delete-link");
                builder.AddAttribute(162, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConfirmDeleteVehicle(v)));
                builder.AddContent(163, "Yes");
                builder.CloseElement();
                builder.AddMarkupContent(164, "\n                                            ");
                builder.AddMarkupContent(165, "<span class=\"proj-action-sep\"> · </span>\n                                            ");
                builder.OpenElement(166, "a");
                builder.AddAttribute(167, "class", "proj-delete-link");
                builder.AddAttribute(168, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _confirmDeleteVehicle = null));
                builder.AddContent(169, "No");
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(170, "a");
                builder.AddAttribute(171, "class", "proj-delete-link");
                builder.AddAttribute(172, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _confirmDeleteVehicle = v));
                builder.AddContent(173, "Delete");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildPeopleSection(RenderTreeBuilder builder, ProjectState p)
        {
            builder.OpenElement(174, "div");
            builder.AddAttribute(175, "class", "proj-section glazed");
            builder.OpenElement(176, "div");
            builder.AddAttribute(177, "class", "proj-section-header");
            builder.AddMarkupContent(178, "<span class=\"proj-section-label\">People</span>\n                ");
            builder.OpenElement(179, "a");
            // The add-person links pass this project's ProjectId in the query string.
            builder.AddAttribute(180, "href", "/CreatePerson?ProjectId=" + p.ProjectId.ToString());
            builder.AddAttribute(181, "class", "proj-add-btn");
            builder.AddContent(182, "+ Add Person");
            builder.CloseElement();
            builder.CloseElement();

            if (p.People.Count == 0)
            {
                builder.OpenElement(183, "div");
                builder.AddAttribute(184, "class", "proj-empty-section");
                builder.AddContent(185, "No people added yet. ");
                builder.OpenElement(186, "a");
                builder.AddAttribute(187, "href", "/CreatePerson?ProjectId=" + p.ProjectId.ToString());
                builder.AddAttribute(188, "class", "proj-empty-link");
                builder.AddMarkupContent(189, "Add one →");
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                foreach (var person in p.People)
                    BuildPersonRow(builder, p, person);
            }
            builder.CloseElement();
        }

        private void BuildPersonRow(RenderTreeBuilder builder, ProjectState p, PeopleState person)
        {
            // FindIndex returns -1 when ParentVehicle matches no vehicle in this project, and the
            // Veh badge is then skipped. Otherwise index + 1 matches the vehicle card number; for
            // example, a match on the second vehicle shows "Veh 2".
            int vehicleIndex = p.Vehicles.FindIndex(v => v.Id == person.ParentVehicle);

            builder.OpenElement(190, "div");
            builder.AddAttribute(191, "class", "proj-person-row");
            builder.OpenElement(192, "span");
            builder.AddAttribute(193, "class", "proj-person-name");
            // With both names blank only the separating space is rendered, and the Incomplete
            // badge below marks that case.
            builder.AddContent(194, person.FirstName);
            builder.AddContent(195, " ");
            builder.AddContent(196, person.LastName);
            builder.CloseElement();
            builder.AddMarkupContent(197, "\n                        ");

            builder.OpenElement(198, "div");
            builder.AddAttribute(199, "class", "proj-person-badges");
            if (IsPersonIncomplete(person))
                builder.AddMarkupContent(200, "<span class=\"proj-person-badge warn\">&#9888; Incomplete</span>");
            if (!string.IsNullOrWhiteSpace(person.PersonType))
            {
                builder.OpenElement(201, "span");
                builder.AddAttribute(202, "class", "proj-person-badge");
                builder.AddContent(203, person.PersonType);
                builder.CloseElement();
            }
            if (vehicleIndex >= 0)
            {
                builder.OpenElement(204, "span");
                builder.AddAttribute(205, "class", "proj-person-badge veh");
                builder.AddContent(206, "Veh ");
                builder.AddContent(207, vehicleIndex + 1);
                builder.CloseElement();
            }
            if (person.Injury)
                builder.AddMarkupContent(208, "<span class=\"proj-person-badge injury\">Injury</span>");
            // Age is shown only when positive, so zero is treated as not entered.
            if (person.Age > 0)
            {
                builder.OpenElement(209, "span");
                builder.AddAttribute(210, "class", "proj-person-badge neutral");
                builder.AddContent(211, "Age ");
                builder.AddContent(212, person.Age);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(213, "\n                        ");

            builder.OpenElement(214, "div");
            builder.AddAttribute(215, "class", "proj-person-delete ms-auto d-flex align-items-center gap-2");
            builder.OpenElement(216, "a");
            // Editing a person goes to CreatePerson with the person's Id instead of the project's.
            builder.AddAttribute(217, "href", "/CreatePerson?PersonId=" + person.Id.ToString());
            builder.AddAttribute(218, "class", "proj-edit-link");
            builder.AddContent(219, "Edit");
            builder.CloseElement();
            builder.AddMarkupContent(220, "\n                            ");
            builder.AddMarkupContent(221, "<span class=\"proj-action-sep\">·</span>");
            // This swaps between a Delete link and a Yes/No prompt in the same way as the vehicle
            // cards, keyed on the reference held in _confirmDeletePerson.
            if (ReferenceEquals(_confirmDeletePerson, person))
            {
                builder.AddMarkupContent(222, "<span class=\"proj-confirm-text\">Delete?</span>\n                                ");
                builder.OpenElement(223, "a");
                builder.AddAttribute(224, "class", "proj-delete-link");
                builder.AddAttribute(225, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConfirmDeletePerson(person)));
                builder.AddContent(226, "Yes");
                builder.CloseElement();
                builder.AddMarkupContent(227, "\n                                ");
                builder.AddMarkupContent(228, "<span class=\"proj-action-sep\"> · </span>\n                                ");
                builder.OpenElement(229, "a");
                builder.AddAttribute(230, "class", "proj-delete-link");
                builder.AddAttribute(231, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _confirmDeletePerson = null));
                builder.AddContent(232, "No");
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(233, "a");
                builder.AddAttribute(234, "class", "proj-delete-link");
                builder.AddAttribute(235, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _confirmDeletePerson = person));
                builder.AddContent(236, "Delete");
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            // Lets changes to the current project made through the service redraw this page even
            // when they do not come from one of its own handlers.
            ProjService.OnChangeCurrentProject += StateHasChanged;
        }

        public void Dispose()
        {
            // Removing the handler stops the service's event from keeping a reference to, and
            // calling into, this component after it has been disposed.
            ProjService.OnChangeCurrentProject -= StateHasChanged;
        }

        private void SelectProject(ProjectState proj)
        {
            // All three prompts are cleared so that a pending delete confirmation never carries
            // over to a different project.
            ProjService.Current = proj;
            _confirmDeleteProject = null;
            _confirmDeleteVehicle = null;
            _confirmDeletePerson = null;
        }

        private void OnProjectItemKeyDown(KeyboardEventArgs e, ProjectState proj)
        {
            // Enter and Space (reported as a single space character) select the item, in the same
            // way as a click on a button.
            if (e.Key is "Enter" or " ") SelectProject(proj);
        }

        private void Save()
        {
            // Persists whatever project is current when the handler runs, which is read here
            // rather than taken from the render that created the handler; with no current project
            // nothing is saved.
            if (ProjService.Current is not null)
                Persistence.SaveImmediate(ProjService.Current);
        }

        /// <summary>
        /// Launches the external report program on the current project's JSON file. It saves first,
        /// then reads the program's path from the per-user registry, then creates a one-time
        /// Windows scheduled task that runs the program with that file, starts the task and deletes
        /// it.
        /// </summary>
        private void OpenInReports()
        {
            var proj = ProjService.Current;
            if (proj is null) return;
            // Saving before launch makes sure the latest edits are persisted before the other
            // program is started.
            Save();

            // The path is built from the roaming application-data folder and the project id,
            // giving …\DVI\Projects\<ProjectId>.json. Nothing here checks that the file exists.
            var projectPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "DVI", "Projects", $"{proj.ProjectId}.json");

            using var key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\DVIReport");
            // The key is null when it is absent, and the as cast yields null when the value is not
            // a string; either case, like a path to a missing file, ends in the not-found message.
            var exePath = key?.GetValue("ExecutablePath") as string;
            if (string.IsNullOrEmpty(exePath) || !File.Exists(exePath))
            {
                _reportNotFound = true;
                return;
            }

            // The task name gets the first 8 hex digits of a fresh GUID in "N" format (32 digits,
            // no hyphens), for example "DVIReport_" plus eight such characters, so separate clicks
            // use different task names.
            var taskName = "DVIReport_" + Guid.NewGuid().ToString("N")[..8];
            // Both paths are wrapped in quotes below, so any quote character inside them is
            // removed, because it would end the quoted segment early.
            var safeExe = exePath.Replace("\"", "");
            var safePath = projectPath.Replace("\"", "");
            // Each path is wrapped in backslash-escaped quotes so that it survives inside the
            // outer quoted /TR argument. For example, exe C:\A B\r.exe and file C:\p.json give /TR
            // "\"C:\A B\r.exe\" \"C:\p.json\"".
            var tr = $"\\\"{safeExe}\\\" \\\"{safePath}\\\"";

            using var create = Process.Start(new ProcessStartInfo("schtasks.exe")
            {
                Arguments = $"/Create /F /TN \"{taskName}\" /TR \"{tr}\" /SC ONCE /ST 00:00",
                UseShellExecute = false,
                CreateNoWindow = true
            });
            // Waiting here makes sure the task exists before /Run asks for it. This wait and the
            // next one hold up this handler until each schtasks call returns.
            create?.WaitForExit();

            Process.Start(new ProcessStartInfo("schtasks.exe")
            {
                Arguments = $"/Run /TN \"{taskName}\"",
                UseShellExecute = false,
                CreateNoWindow = true
            })?.WaitForExit();

            // The delete request is started without waiting for it to finish.
            Process.Start(new ProcessStartInfo("schtasks.exe")
            {
                Arguments = $"/Delete /TN \"{taskName}\" /F",
                UseShellExecute = false,
                CreateNoWindow = true
            });
        }

        private void InitiateDeleteProject(ProjectState proj)
        {
            // This only marks the project; the actual delete waits for the Yes link that the next
            // render shows.
            _confirmDeleteProject = proj;
        }

        private void CancelDelete()
        {
            _confirmDeleteProject = null;
        }

        private void ConfirmDeleteProject(ProjectState proj)
        {
            // The delete goes by ProjectId through the service, and the prompt field is then
            // cleared so that it does not keep a reference to the removed project.
            ProjService.DeleteProject(proj.ProjectId);
            _confirmDeleteProject = null;
        }

        private void ConfirmDeleteVehicle(VehicleState v)
        {
            // Both services are told to remove the vehicle, then the prompt is cleared; on the
            // next render the numbering of the remaining cards follows their list positions.
            VehicleService.DeleteVehicle(v);
            ProjService.DeleteVehicle(v);
            _confirmDeleteVehicle = null;
        }

        private void ConfirmDeletePerson(PeopleState person)
        {
            // This mirrors the vehicle delete: PeopleService first, then ProjectsService, then the
            // prompt is reset.
            PeopleService.DeletePerson(person);
            ProjService.DeletePerson(person);
            _confirmDeletePerson = null;
        }

        /// <summary>
        /// A vehicle is incomplete when any one of Year, Make or Model is blank or whitespace.
        /// </summary>
        private static bool IsVehicleIncomplete(VehicleState v)
            => string.IsNullOrWhiteSpace(v.Year)
            || string.IsNullOrWhiteSpace(v.Make)
            || string.IsNullOrWhiteSpace(v.Model);

        /// <summary>
        /// A person counts as incomplete only when both names are blank. For example, FirstName
        /// "Ana" with an empty LastName is not flagged.
        /// </summary>
        private static bool IsPersonIncomplete(PeopleState p)
            => string.IsNullOrWhiteSpace(p.FirstName) && string.IsNullOrWhiteSpace(p.LastName);
    }
}
