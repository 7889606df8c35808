/*
 * Renders the projects page in two columns: a sidebar listing every project, newest first, and a
 * details panel for the project the projects service marks as current. Every edit in the details
 * panel writes straight into that current ProjectState and saves it at once through the
 * persistence service. Deleting a project, vehicle or person takes two clicks. The first click
 * stores the item in a pending field, which swaps the Delete link for a Yes/No prompt, and "Yes"
 * calls the services. The component re-renders when the service raises its current-project change
 * event. It subscribes to that event at initialization and unsubscribes on disposal. "Open in
 * Reports" saves the project, finds an external executable through the current user's registry and
 * starts it with the project's JSON path through a short-lived scheduled task.
 */
using DataProvider.Models;
using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Win32;
using System.Diagnostics;

namespace DALRIRA.Pages
{
    /// <summary>
    /// The markup is built by hand in BuildRenderTree rather than from a template. IDisposable lets
    /// the renderer call Dispose when the page is removed, so the service event subscription can be
    /// dropped.
    /// </summary>
    [Route("/Projects")]
    public class Projects : ComponentBase, IDisposable
    {
        /// <summary>
        /// Options for the Incident Type dropdown, shown in this order after the "— Select —"
        /// placeholder. A project's stored IncidentType is compared against these strings exactly
        /// to decide which option is marked selected.
        /// </summary>
        private static readonly string[] _incidentTypes =
        {
            "Rear-End", "Head-On", "Angle", "Sideswipe", "Pedestrian",
            "Motorcycle", "Rollover", "Single Vehicle", "Hit & Run", "Multi-Vehicle", "Other"
        };

        /// <summary>
        /// The framework sets the injected properties before OnInitialized runs. The null!
        /// initializers only silence nullable warnings and are never read.
        /// </summary>
        [Inject] private NavigationManager Nav { get; set; } = null!;
        [Inject] private ProjectPersistenceService Persistence { get; set; } = null!;
        [Inject] private PeopleService PeopleService { get; set; } = null!;
        [Inject] private VehicleService VehicleService { get; set; } = null!;
        [Inject] private ProjectsService ProjService { get; set; } = null!;

        /// <summary>
        /// Holds the project whose deletion awaits a "Yes". The render tree compares it by
        /// reference, so only that exact instance shows the prompt. Null means no prompt is open,
        /// and holding one reference means at most one project prompt at a time.
        /// </summary>
        private ProjectState? _confirmDeleteProject = null;
        /// <summary>
        /// Works the same way for vehicle cards and person rows. Clicking Delete on a second
        /// vehicle moves the prompt to it, because this field can hold only one vehicle.
        /// </summary>
        private VehicleState? _confirmDeleteVehicle = null;
        private PeopleState? _confirmDeletePerson = null;
        /// <summary>
        /// Set by OpenInReports when no usable executable path is found. While it is true, the
        /// header shows the not-found banner. Only the banner's ✕ link sets it back to false.
        /// </summary>
        private bool _reportNotFound = false;

        /// <summary>
        /// Sequence numbers are fixed for each position in the code, not counters, so the same
        /// number repeats on every loop iteration. That is expected by the renderer's diff. No keys
        /// are set, so list rows are matched to earlier output by position. Every OpenElement must
        /// be paired with a CloseElement in the same branch, or the nesting of all later elements
        /// shifts.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Project list sidebar
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-lg-3");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "proj-sidebar glazed");
            builder.AddMarkupContent(4, "<div class=\"proj-sidebar-header\"><span class=\"proj-sidebar-title\">Projects</span>\n            <a href=\"/CreateProject\" class=\"proj-new-btn\">+ New</a></div>");

            // GetProjects is called again for the loop below. With no entries, the loop renders
            // nothing and this placeholder is the whole list.
            if (!ProjService.GetProjects().Any())
                builder.AddMarkupContent(5, "<div class=\"proj-list-empty\">No projects yet</div>");

            // Newest projects come first. Each entry's Value is the ProjectState used by the click
            // handlers, and its key is not read here.
            foreach (var entry in ProjService.GetProjects().OrderByDescending(e => e.Value.CreationDate))
            {
                var proj = entry.Value;
                // The active row is found by reference identity, so it is highlighted only when
                // Current is the very same instance held in the service's collection.
                bool isActive = ReferenceEquals(proj, ProjService.Current);

                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "proj-list-item " + (isActive ? "is-active" : ""));
                // In C#, each foreach iteration has its own proj variable, so each row's lambda
                // selects its own project. Because the callback is created with this as receiver,
                // the component re-renders after the click.
                builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectProject(proj)));

                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "proj-list-name");
                builder.AddContent(11, proj.Name);
                builder.CloseElement();
                builder.AddMarkupContent(12, "\n                ");

                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "proj-list-meta");
                if (!string.IsNullOrWhiteSpace(proj.IncidentType))
                {
                    builder.OpenElement(15, "span");
                    builder.AddAttribute(16, "class", "proj-list-badge");
                    builder.AddContent(17, proj.IncidentType);
                    builder.CloseElement();
                }
                builder.OpenElement(18, "span");
                builder.AddAttribute(19, "class", "proj-list-sub");
                builder.AddContent(20, proj.Vehicles.Count);
                builder.AddMarkupContent(21, " veh · ");
                builder.AddContent(22, proj.People.Count);
                builder.AddContent(23, " ppl");
                builder.CloseElement();
                builder.CloseElement();

                // Delete controls appear only on the active row, so a project must be selected
                // before it can be deleted.
                if (isActive)
                {
                    if (ReferenceEquals(_confirmDeleteProject, proj))
                    {
                        builder.OpenElement(24, "div");
                        builder.AddAttribute(25, "class", "proj-list-confirm");
                        builder.AddMarkupContent(26, "\n                            Delete? ");
                        builder.OpenElement(27, "a");
                        // The row itself has an onclick that calls SelectProject, which clears
                        // _confirmDeleteProject. Without stopping propagation, clicking "Delete"
                        // would set the pending project and the row click would then clear it
                        // again, so the prompt would never appear. The same applies to the "Yes"
                        // and "No" links.
                        builder.AddEventStopPropagationAttribute(28, "onclick", true);
                        builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConfirmDeleteProject(proj)));
                        builder.AddContent(30, "Yes");
                        builder.CloseElement();
                        builder.AddMarkupContent(31, " · ");
                        builder.OpenElement(32, "a");
                        builder.AddEventStopPropagationAttribute(33, "onclick", true);
                        builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelDelete));
                        builder.AddContent(35, "No");
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.OpenElement(36, "a");
                        builder.AddAttribute(37, "class", "proj-list-delete");
                        builder.AddEventStopPropagationAttribute(38, "onclick", true);
                        builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => InitiateDeleteProject(proj)));
                        builder.AddContent(40, "Delete");
                        builder.CloseElement();
                    }
                }
                // Closes the proj-list-item div opened at the start of this iteration.
                builder.CloseElement();
            }
            // These two closes end the sidebar panel and its col-lg-3 column, in that order.
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(41, "\n\n\n");

            // Project details
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "col-lg-9");
            // With no current project, the details column shows only the empty state with a create
            // link, and none of the handlers below are built.
            if (ProjService.Current is null)
            {
                builder.AddMarkupContent(44, "<div class=\"proj-empty-state glazed\"><div class=\"proj-empty-title\">No project selected</div>\n            <div class=\"proj-empty-sub\">Select a project from the list, or create a new one.</div>\n            <a href=\"/CreateProject\" class=\"proj-open-calc-btn mt-3\">+ Create New Project</a></div>");
            }
            else
            {
                // The handlers below capture p, so an edit writes into the project that was
                // current when the panel was rendered.
                var p = ProjService.Current;

                builder.OpenElement(45, "div");
                builder.AddAttribute(46, "class", "proj-header glazed mb-3");

                builder.OpenElement(47, "div");
                builder.AddAttribute(48, "class", "proj-header-top");
                if (!string.IsNullOrWhiteSpace(p.IncidentType))
                {
                    builder.OpenElement(49, "span");
                    builder.AddAttribute(50, "class", "dash-incident-badge me-2");
                    builder.AddContent(51, p.IncidentType);
                    builder.CloseElement();
                }
                builder.OpenElement(52, "input");
                builder.AddAttribute(53, "class", "proj-name-input");
                builder.AddAttribute(54, "value", p.Name);
                builder.AddAttribute(55, "placeholder", "Project Name");
                // oninput fires on every keystroke, so each character saves the whole project at
                // once. A null event value stores a null name rather than an empty string.
                builder.AddAttribute(56, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) =>
                {
                    p.Name = e.Value?.ToString();
                    Save();
                }));
                builder.CloseElement();
                builder.AddMarkupContent(57, "\n                ");
                builder.OpenElement(58, "button");
                builder.AddAttribute(59, "class", "proj-open-calc-btn ms-auto");
                // Launching is synchronous inside the click handler, because OpenInReports waits
                // for the schtasks commands before it returns.
                builder.AddAttribute(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenInReports));
                builder.AddMarkupContent(61, "Open in Reports →");
                builder.CloseElement();
                // The banner sits in the header row and stays until dismissed, even across later
                // clicks.
                if (_reportNotFound)
                {
                    builder.OpenElement(62, "span");
                    builder.AddAttribute(63, "class", "proj-report-not-found");
                    builder.AddContent(64, "NORBEREL Report not found. Is it installed? ");
                    builder.OpenElement(65, "a");
                    // The lambda only clears the flag. Because the callback is created with this,
                    // the component re-renders and the banner disappears.
                    builder.AddAttribute(66, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _reportNotFound = false; }));
                    builder.AddMarkupContent(67, "✕");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.AddMarkupContent(68, "\n            ");

                builder.OpenElement(69, "div");
                builder.AddAttribute(70, "class", "proj-meta-row");
                builder.OpenElement(71, "div");
                builder.AddAttribute(72, "class", "proj-meta-field");
                builder.AddMarkupContent(73, "<label class=\"proj-meta-label\">Incident Type</label>\n                    ");
                builder.OpenElement(74, "select");
                builder.AddAttribute(75, "class", "proj-meta-select");
                // onchange fires once per selection rather than per keystroke. Choosing the
                // placeholder stores that option's value in IncidentType.
                builder.AddAttribute(76, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) =>
                {
                    p.IncidentType = e.Value?.ToString();
                    Save();
                }));
                builder.OpenElement(77, "option");
                builder.AddAttribute(78, "value");
                builder.AddMarkupContent(79, "— Select —");
                builder.CloseElement();
                // The renderer omits a boolean attribute whose value is false, so only the option
                // equal to IncidentType carries selected. If the stored value matches none of the
                // list, the browser falls back to the first option, the placeholder.
                foreach (string type in _incidentTypes)
                {
                    builder.OpenElement(80, "option");
                    builder.AddAttribute(81, "value", type);
                    builder.AddAttribute(82, "selected", p.IncidentType == type);
                    builder.AddContent(83, type);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(84, "\n                ");
                builder.OpenElement(85, "div");
                builder.AddAttribute(86, "class", "proj-meta-field");
                builder.AddMarkupContent(87, "<label class=\"proj-meta-label\">Report #</label>\n                    ");
                builder.OpenElement(88, "input");
                builder.AddAttribute(89, "class", "proj-meta-input");
                builder.AddAttribute(90, "value", p.ReportNumber);
                builder.AddAttribute(91, "placeholder", "Optional");
                // The report number is optional free text and is saved on every keystroke, like
                // the name.
                builder.AddAttribute(92, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) =>
                {
                    p.ReportNumber = e.Value?.ToString();
                    Save();
                }));
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(93, "\n            ");

                builder.OpenElement(94, "div");
                builder.AddAttribute(95, "class", "proj-meta-field");
                builder.AddMarkupContent(96, "<label class=\"proj-meta-label\">Notes</label>\n                ");
                builder.OpenElement(97, "textarea");
                builder.AddAttribute(98, "class", "proj-notes-input");
                builder.AddAttribute(99, "rows", "2");
                builder.AddAttribute(100, "placeholder", "Case notes...");
                builder.AddAttribute(101, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) =>
                {
                    p.Notes = e.Value?.ToString();
                    Save();
                }));
                // The textarea's text is set through its value, which the renderer applies as a
                // property, so it still updates after the user has edited the box.
                builder.AddAttribute(102, "value", p.Notes);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                // Vehicles
                builder.OpenElement(103, "div");
                builder.AddAttribute(104, "class", "proj-section glazed mb-3");
                builder.AddMarkupContent(105, "<div class=\"proj-section-header\"><span class=\"proj-section-label\">Vehicles</span>\n                <a href=\"/CreateVehicle\" class=\"proj-add-btn\">+ Add Vehicle</a></div>");
                // The vehicles section shows either this prompt or the card grid, never both.
                if (p.Vehicles.Count == 0)
                {
                    builder.AddMarkupContent(106, "<div class=\"proj-empty-section\">No vehicles added yet. <a href=\"/CreateVehicle\" class=\"proj-empty-link\">Add one →</a></div>");
                }
                else
                {
                    builder.OpenElement(107, "div");
                    builder.AddAttribute(108, "class", "row g-3");
                    // An index loop is used because the 1-based position is shown as the vehicle
                    // number.
                    for (int i = 0; i < p.Vehicles.Count; i++)
                    {
                        var v = p.Vehicles[i];
                        // Vehicle numbers follow list order, so deleting Vehicle 1 renumbers the
                        // rest. The people section derives its "Veh N" badges the same way, so the
                        // badges stay consistent with the cards.
                        int number = i + 1;
                        // Only non-blank parts are joined. For example, Year "2018", Make " " and
                        // Model "Civic" give "2018 Civic". If all three are blank, the title is
                        // empty and the card shows "Unnamed Vehicle".
                        string title = string.Join(" ", new[] { v.Year, v.Make, v.Model }.Where(s => !string.IsNullOrWhiteSpace(s)));

                        builder.OpenElement(109, "div");
                        builder.AddAttribute(110, "class", "col-md-4");
                        builder.OpenElement(111, "div");
                        builder.AddAttribute(112, "class", "proj-vehicle-card");

                        builder.OpenElement(113, "div");
                        builder.AddAttribute(114, "class", "proj-vehicle-num");
                        builder.AddContent(115, "Vehicle ");
                        builder.AddContent(116, number);
                        builder.CloseElement();
                        builder.AddMarkupContent(117, "\n                                ");
                        builder.OpenElement(118, "div");
                        builder.AddAttribute(119, "class", "proj-vehicle-name");
                        builder.AddContent(120, string.IsNullOrWhiteSpace(title) ? "Unnamed Vehicle" : title);
                        builder.CloseElement();

                        // The badge appears when any one of year, make or model is blank, so a
                        // card titled "2018 Civic" still shows it.
                        if (IsVehicleIncomplete(v))
                            builder.AddMarkupContent(121, "<span class=\"proj-warn-badge\">&#9888; Incomplete</span>");

                        if (!string.IsNullOrWhiteSpace(v.Trim))
                        {
                            builder.OpenElement(122, "div");
                            builder.AddAttribute(123, "class", "proj-vehicle-sub");
                            builder.AddContent(124, v.Trim);
                            builder.CloseElement();
                        }

                        builder.OpenElement(125, "div");
                        builder.AddAttribute(126, "class", "proj-vehicle-sub");
                        builder.AddContent(127, v.Formulas.Count);
                        builder.AddContent(128, " ");
                        // The noun follows the count: 1 gives "1 formula", while 0 and 2 give "0
                        // formulas" and "2 formulas".
                        builder.AddContent(129, v.Formulas.Count == 1 ? "formula" : "formulas");
                        // The occupant part is shown only for counts above zero, with the same
                        // singular/plural choice as formulas.
                        if (v.OccupantCount > 0)
                        {
                            builder.OpenElement(130, "span");
                            builder.AddMarkupContent(131, " · ");
                            builder.AddContent(132, v.OccupantCount);
                            builder.AddContent(133, " ");
                            builder.AddContent(134, v.OccupantCount == 1 ? "occupant" : "occupants");
                            builder.CloseElement();
                        }
                        builder.CloseElement();

                        if (!string.IsNullOrWhiteSpace(v.Color))
                        {
                            builder.OpenElement(135, "span");
                            builder.AddAttribute(136, "class", "proj-vehicle-tag");
                            builder.AddContent(137, v.Color);
                            builder.CloseElement();
                        }

                        builder.OpenElement(138, "div");
                        builder.AddAttribute(139, "class", "proj-vehicle-actions");
                        builder.OpenElement(140, "a");
                        // The edit page receives the vehicle through its Id in the query string.
                        builder.AddAttribute(141, "href", "/CreateVehicle?VehicleId=" + v.Id.ToString());
                        builder.AddAttribute(142, "class", "proj-edit-link");
                        builder.AddContent(143, "Edit");
                        builder.CloseElement();
                        builder.AddMarkupContent(144, "\n                                    ");
                        builder.AddMarkupContent(145, "<span class=\"proj-action-sep\">·</span>\n                                    ");
                        builder.OpenElement(146, "div");
                        builder.AddAttribute(147, "class", "proj-vehicle-delete");
                        builder.AddAttribute(148, "style", "display:inline;");
                        // The card being confirmed shows "Delete?" with Yes/No links in place of
                        // the Delete link. Other cards keep their plain Delete link.
                        if (ReferenceEquals(_confirmDeleteVehicle, v))
                        {
                            builder.AddMarkupContent(149, "<span class=\"proj-confirm-text\">Delete?</span>\n                                            ");
                            builder.OpenElement(150, "a");
                            builder.AddAttribute(151, "class", "proj-delete-link");
                            builder.AddAttribute(152, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConfirmDeleteVehicle(v)));
                            builder.AddContent(153, "Yes");
                            builder.CloseElement();
                            builder.AddMarkupContent(154, "\n                                            ");
                            builder.AddMarkupContent(155, "<span class=\"proj-action-sep\"> · </span>\n                                            ");
                            builder.OpenElement(156, "a");
                            builder.AddAttribute(157, "class", "proj-delete-link");
                            // "No" only clears the pending vehicle. Nothing is deleted, and the
                            // re-render restores the Delete link.
                            builder.AddAttribute(158, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDeleteVehicle = null; }));
                            builder.AddContent(159, "No");
                            builder.CloseElement();
                        }
                        else
                        {
                            builder.OpenElement(160, "a");
                            builder.AddAttribute(161, "class", "proj-delete-link");
                            // The first click only marks this vehicle as pending. The actual
                            // deletion waits for "Yes" through ConfirmDeleteVehicle.
                            builder.AddAttribute(162, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDeleteVehicle = v; }));
                            builder.AddContent(163, "Delete");
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }
                builder.CloseElement();

                // People
                builder.OpenElement(164, "div");
                builder.AddAttribute(165, "class", "proj-section glazed");
                builder.OpenElement(166, "div");
                builder.AddAttribute(167, "class", "proj-section-header");
                builder.AddMarkupContent(168, "<span class=\"proj-section-label\">People</span>\n                ");
                builder.OpenElement(169, "a");
                // The add-person link passes the current project's ProjectId, both here and in the
                // empty-state link below.
                builder.AddAttribute(170, "href", "/CreatePerson?ProjectId=" + p.ProjectId.ToString());
                builder.AddAttribute(171, "class", "proj-add-btn");
                builder.AddContent(172, "+ Add Person");
                builder.CloseElement();
                builder.CloseElement();
                if (p.People.Count == 0)
                {
                    builder.OpenElement(173, "div");
                    builder.AddAttribute(174, "class", "proj-empty-section");
                    builder.AddContent(175, "No people added yet. ");
                    builder.OpenElement(176, "a");
                    builder.AddAttribute(177, "href", "/CreatePerson?ProjectId=" + p.ProjectId.ToString());
                    builder.AddAttribute(178, "class", "proj-empty-link");
                    builder.AddMarkupContent(179, "Add one →");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else
                {
                    foreach (var person in p.People)
                    {
                        // FindIndex returns -1 when no vehicle's Id equals the person's
                        // ParentVehicle, and then no vehicle badge is drawn. A match at index 0
                        // shows "Veh 1", the same number as that vehicle's card.
                        int vehicleIndex = p.Vehicles.FindIndex(veh => veh.Id == person.ParentVehicle);

                        builder.OpenElement(180, "div");
                        builder.AddAttribute(181, "class", "proj-person-row");
                        builder.OpenElement(182, "span");
                        builder.AddAttribute(183, "class", "proj-person-name");
                        builder.AddContent(184, person.FirstName);
                        builder.AddContent(185, " ");
                        builder.AddContent(186, person.LastName);
                        builder.CloseElement();
                        builder.AddMarkupContent(187, "\n                        ");

                        builder.OpenElement(188, "div");
                        builder.AddAttribute(189, "class", "proj-person-badges");
                        // A person counts as incomplete only when both first and last name are
                        // blank.
                        if (IsPersonIncomplete(person))
                            builder.AddMarkupContent(190, "<span class=\"proj-person-badge warn\">&#9888; Incomplete</span>");
                        if (!string.IsNullOrWhiteSpace(person.PersonType))
                        {
                            builder.OpenElement(191, "span");
                            builder.AddAttribute(192, "class", "proj-person-badge");
                            builder.AddContent(193, person.PersonType);
                            builder.CloseElement();
                        }
                        if (vehicleIndex >= 0)
                        {
                            builder.OpenElement(194, "span");
                            builder.AddAttribute(195, "class", "proj-person-badge veh");
                            builder.AddContent(196, "Veh ");
                            builder.AddContent(197, vehicleIndex + 1);
                            builder.CloseElement();
                        }
                        if (person.Injury)
                            builder.AddMarkupContent(198, "<span class=\"proj-person-badge injury\">Injury</span>");
                        // Age is shown only when greater than zero, so an age of 0 is treated as
                        // not entered.
                        if (person.Age > 0)
                        {
                            builder.OpenElement(199, "span");
                            builder.AddAttribute(200, "class", "proj-person-badge neutral");
                            builder.AddContent(201, "Age ");
                            builder.AddContent(202, person.Age);
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                        builder.AddMarkupContent(203, "\n                        ");

                        builder.OpenElement(204, "div");
                        builder.AddAttribute(205, "class", "proj-person-delete ms-auto d-flex align-items-center gap-2");
                        builder.OpenElement(206, "a");
                        // The edit link identifies the person by Id, not by project.
                        builder.AddAttribute(207, "href", "/CreatePerson?PersonId=" + person.Id.ToString());
                        builder.AddAttribute(208, "class", "proj-edit-link");
                        builder.AddContent(209, "Edit");
                        builder.CloseElement();
                        builder.AddMarkupContent(210, "\n                            ");
                        builder.AddMarkupContent(211, "<span class=\"proj-action-sep\">·</span>");
                        // This uses the same two-step prompt as vehicles. Only the row whose
                        // PeopleState is the pending instance shows Yes/No.
                        if (ReferenceEquals(_confirmDeletePerson, person))
                        {
                            builder.AddMarkupContent(212, "<span class=\"proj-confirm-text\">Delete?</span>\n                                ");
                            builder.OpenElement(213, "a");
                            builder.AddAttribute(214, "class", "proj-delete-link");
                            builder.AddAttribute(215, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConfirmDeletePerson(person)));
                            builder.AddContent(216, "Yes");
                            builder.CloseElement();
                            builder.AddMarkupContent(217, "\n                                ");
                            builder.AddMarkupContent(218, "<span class=\"proj-action-sep\"> · </span>\n                                ");
                            builder.OpenElement(219, "a");
                            builder.AddAttribute(220, "class", "proj-delete-link");
                            builder.AddAttribute(221, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDeletePerson = null; }));
                            builder.AddContent(222, "No");
                            builder.CloseElement();
                        }
                        else
                        {
                            builder.OpenElement(223, "a");
                            builder.AddAttribute(224, "class", "proj-delete-link");
                            builder.AddAttribute(225, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDeletePerson = person; }));
                            builder.AddContent(226, "Delete");
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// StateHasChanged is attached so the page re-renders when the service reports a change of
        /// current project.
        /// </summary>
        protected override void OnInitialized()
        {
            ProjService.OnChangeCurrentProject += StateHasChanged;
        }

        /// <summary>
        /// The handler must be removed, or the service would keep a reference to this component and
        /// call StateHasChanged on it after it is gone.
        /// </summary>
        public void Dispose()
        {
            ProjService.OnChangeCurrentProject -= StateHasChanged;
        }

        /// <summary>
        /// Switching projects clears all three pending prompts. Otherwise a stale prompt could
        /// reappear if the earlier project or item were shown again.
        /// </summary>
        private void SelectProject(ProjectState proj)
        {
            ProjService.Current = proj;
            _confirmDeleteProject = null;
            _confirmDeleteVehicle = null;
            _confirmDeletePerson = null;
        }

        /// <summary>
        /// With no current project, nothing is saved. Otherwise the whole current project is
        /// written through the persistence service at each call.
        /// </summary>
        private void Save()
        {
            if (ProjService.Current != null)
                Persistence.SaveImmediate(ProjService.Current);
        }

        /// <summary>
        /// Saves the current project, finds the report executable and launches it with the
        /// project's JSON path as its only argument. Either path that finds no usable executable
        /// ends by setting _reportNotFound.
        /// </summary>
        private void OpenInReports()
        {
            var proj = ProjService.Current;
            if (proj is null) return;
            // Saving first means the JSON file on disk holds the latest edits before the external
            // program reads it.
            Save();

            // This resolves to the roaming application-data folder plus
            // NORBEREL\Projects\<ProjectId>.json. It must match the location where the persistence
            // service writes project files.
            string jsonPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "NORBEREL", "Projects", $"{proj.ProjectId}.json");

            string? reportExe;
            // regKey is null when the key, or off Windows the registry, does not exist. The "as
            // string" cast yields null when the value is missing or is not a string. All these
            // cases fall through to the not-found message below.
            using (var regKey = Registry.CurrentUser?.OpenSubKey(@"SOFTWARE\NORBERELReport"))
                reportExe = regKey?.GetValue("ExecutablePath") as string;

            // The stored path must be non-empty and name an existing file. Otherwise the banner is
            // shown and no process is started.
            if (string.IsNullOrEmpty(reportExe) || !File.Exists(reportExe))
            {
                _reportNotFound = true;
                return;
            }

            // The 8-character suffix comes from the GUID's "N" format, which is 32 hex digits
            // without dashes. Each click gets its own task name, for example
            // "NORBERELReport_3f9a1c07", so two launches never share a task.
            string taskName = "NORBERELReport_" + Guid.NewGuid().ToString("N")[..8];
            // Any double quotes are removed from both paths so they cannot end the quoted paths
            // early. For example, an executable C:\Tools\report.exe and a file C:\Data\p.json give
            // the /TR text \"C:\Tools\report.exe\" \"C:\Data\p.json\", which schtasks stores as
            // "C:\Tools\report.exe" "C:\Data\p.json".
            string safeExe  = reportExe.Replace("\"", "");
            string safePath = jsonPath.Replace("\"", "");
            // schtasks /TR takes the full executable + args as one string; escape inner quotes with backslashes
            string taskArg  = $"\\\"{safeExe}\\\" \\\"{safePath}\\\"";

            // /F replaces any task with the same name. /SC ONCE requires a start time, so /ST
            // 00:00 is given. The task is actually started on demand by the /Run call below, not
            // at that time.
            using var create = Process.Start(new ProcessStartInfo("schtasks.exe")
            {
                Arguments       = $"/Create /F /TN \"{taskName}\" /TR \"{taskArg}\" /SC ONCE /ST 00:00",
                UseShellExecute = false,
                CreateNoWindow  = true
            });
            // This wait makes sure the task has been created before /Run asks for it. A run issued
            // earlier would find no such task.
            create?.WaitForExit();

            // Run now while the task exists.
            var run = Process.Start(new ProcessStartInfo("schtasks.exe")
            {
                Arguments       = $"/Run /TN \"{taskName}\"",
                UseShellExecute = false,
                CreateNoWindow  = true
            });
            // schtasks /Run returns once the run request is made, not when the report program
            // exits. Waiting for it makes sure the request is issued before the task is removed.
            run?.WaitForExit();

            // The delete command is started without waiting, so the click handler returns without
            // blocking on the removal.
            Process.Start(new ProcessStartInfo("schtasks.exe")
            {
                Arguments       = $"/Delete /TN \"{taskName}\" /F",
                UseShellExecute = false,
                CreateNoWindow  = true
            });
        }

        /// <summary>
        /// This only records the pending project. The render then swaps its Delete link for the
        /// Yes/No prompt.
        /// </summary>
        private void InitiateDeleteProject(ProjectState proj)
        {
            _confirmDeleteProject = proj;
        }

        /// <summary>
        /// This clears only the pending project. Pending vehicle and person prompts are left as
        /// they are.
        /// </summary>
        private void CancelDelete()
        {
            _confirmDeleteProject = null;
        }

        /// <summary>
        /// The project is deleted by ProjectId through the projects service, and then the pending
        /// reference is dropped so no prompt points at the removed project.
        /// </summary>
        private void ConfirmDeleteProject(ProjectState proj)
        {
            ProjService.DeleteProject(proj.ProjectId);
            _confirmDeleteProject = null;
        }

        /// <summary>
        /// The vehicle is passed to both the vehicle service and the projects service. After that,
        /// the pending field is cleared so the prompt does not track a removed card.
        /// </summary>
        private void ConfirmDeleteVehicle(VehicleState v)
        {
            VehicleService.DeleteVehicle(v);
            ProjService.DeleteVehicle(v);
            _confirmDeleteVehicle = null;
        }

        /// <summary>
        /// This mirrors ConfirmDeleteVehicle: the person goes to both the people service and the
        /// projects service, and then the pending field is cleared.
        /// </summary>
        private void ConfirmDeletePerson(PeopleState person)
        {
            PeopleService.DeletePerson(person);
            ProjService.DeletePerson(person);
            _confirmDeletePerson = null;
        }

        /// <summary>
        /// A vehicle is incomplete when any one of year, make or model is null, empty or
        /// whitespace. For example, Year "2018", Make "Honda" and Model "" return true.
        /// </summary>
        private static bool IsVehicleIncomplete(VehicleState v)
            => string.IsNullOrWhiteSpace(v.Year)
            || string.IsNullOrWhiteSpace(v.Make)
            || string.IsNullOrWhiteSpace(v.Model);

        /// <summary>
        /// Both names must be blank for true. First name "Ana" with a blank last name counts as
        /// complete.
        /// </summary>
        private static bool IsPersonIncomplete(PeopleState p)
            => string.IsNullOrWhiteSpace(p.FirstName) && string.IsNullOrWhiteSpace(p.LastName);
    }
}
