/*
 * Renders a form for entering or editing one person involved in an incident, then stores that
 * person in the current project. OnInitialized runs first. It points _vehicles at the current
 * project's vehicles and, when the PersonId query value matches a person in that project, copies
 * that record into the private fields and keeps it in _editPerson. BuildRenderTree draws inputs
 * bound two-way to those fields, so each keystroke or selection writes straight into them.
 * SavePerson then either writes the fields back onto _editPerson and saves the project, or fills
 * personState, hands it to both services, and returns to /Projects.
 */
#pragma warning disable 1591

namespace DALRIRA.Pages
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using DataProvider.Models;
    using DataProvider.Services;

    /// <summary>
    /// ProjectId and PersonId come from the query string rather than from route segments, so this
    /// single route serves both adding and editing.
    /// </summary>
    [global::Microsoft.AspNetCore.Components.RouteAttribute("/CreatePerson")]
    public class CreatePerson : global::Microsoft.AspNetCore.Components.ComponentBase
    {
        #pragma warning disable 1998
        /// <summary>
        /// Rebuilds the whole form on each render. The first argument of each builder call is a
        /// fixed sequence position that the renderer uses to match nodes between renders. That is
        /// why the vehicle loop below reuses the same positions for every option instead of
        /// numbering each one.
        /// </summary>
        protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "container-fluid py-4");
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "row justify-content-center");
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "col-lg-10 col-xl-9");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "mb-3");
            __builder.OpenElement(8, "h5");
            __builder.AddAttribute(9, "class", "text-white mb-0");
            // _editPerson is set only when PersonId matched a person in the current project, so an
            // unmatched PersonId still shows "Add Person" and saving creates a new record.
            __builder.AddContent(10, _editPerson != null ? "Edit Person" : "Add Person");
            __builder.CloseElement();
            __builder.AddMarkupContent(11, "\n                ");
            __builder.AddMarkupContent(12, "<p class=\"text-white-50 small mb-0\">Enter information for a person involved in the incident.</p>");
            __builder.CloseElement();
            __builder.AddMarkupContent(13, "\n\n            ");

            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", "glazed rounded-3 p-4 mb-3");
            __builder.AddMarkupContent(16, "<h6 class=\"cp-section-title\">Identity</h6>\n                ");
            __builder.OpenElement(17, "div");
            __builder.AddAttribute(18, "class", "row g-3");
            __builder.OpenElement(19, "div");
            __builder.AddAttribute(20, "class", "col-md-3");
            __builder.AddMarkupContent(21, "<label class=\"cds-label\">First Name</label>\n                        ");
            __builder.OpenElement(22, "input");
            __builder.AddAttribute(23, "type", "text");
            __builder.AddAttribute(24, "class", "form-control cds-input");
            __builder.AddAttribute(25, "placeholder", "First");
            // The box shows the current field text, and the binder on the next line assigns
            // FirstName on every oninput event, so the field follows each keystroke rather than
            // waiting for blur.
            __builder.AddAttribute(26, "value", BindConverter.FormatValue(FirstName));
            __builder.AddAttribute(27, "oninput", EventCallback.Factory.CreateBinder(this, __value => FirstName = __value, FirstName));
            // Marks "value" as the attribute this event updates, so a re-render does not overwrite
            // text the user is still typing.
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(28, "\n                    ");
            __builder.OpenElement(29, "div");
            __builder.AddAttribute(30, "class", "col-md-3");
            __builder.AddMarkupContent(31, "<label class=\"cds-label\">Last Name</label>\n                        ");
            __builder.OpenElement(32, "input");
            __builder.AddAttribute(33, "type", "text");
            __builder.AddAttribute(34, "class", "form-control cds-input");
            __builder.AddAttribute(35, "placeholder", "Last");
            __builder.AddAttribute(36, "value", BindConverter.FormatValue(LastName));
            __builder.AddAttribute(37, "oninput", EventCallback.Factory.CreateBinder(this, __value => LastName = __value, LastName));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(38, "\n                    ");
            __builder.OpenElement(39, "div");
            __builder.AddAttribute(40, "class", "col-md-3");
            __builder.AddMarkupContent(41, "<label class=\"cds-label\">Age</label>\n                        ");
            __builder.OpenElement(42, "input");
            __builder.AddAttribute(43, "type", "number");
            __builder.AddAttribute(44, "class", "form-control cds-input");
            __builder.AddAttribute(45, "placeholder", "—");
            // Age is an int formatted and parsed with the invariant culture. Because age starts at
            // 0 for a new person, the box shows 0 instead of the dash placeholder.
            __builder.AddAttribute(46, "value", BindConverter.FormatValue(age, CultureInfo.InvariantCulture));
            __builder.AddAttribute(47, "oninput", EventCallback.Factory.CreateBinder(this, __value => age = __value, age, CultureInfo.InvariantCulture));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(48, "\n                    ");
            __builder.OpenElement(49, "div");
            __builder.AddAttribute(50, "class", "col-md-3");
            __builder.AddMarkupContent(51, "<label class=\"cds-label\">Weight (lbs)</label>\n                        ");
            __builder.OpenElement(52, "input");
            __builder.AddAttribute(53, "type", "number");
            __builder.AddAttribute(54, "class", "form-control cds-input");
            __builder.AddAttribute(55, "placeholder", "—");
            // Weight is handled like age: an int with invariant-culture formatting, showing 0 for
            // a new person until the user types a value.
            __builder.AddAttribute(56, "value", BindConverter.FormatValue(Weight, CultureInfo.InvariantCulture));
            __builder.AddAttribute(57, "oninput", EventCallback.Factory.CreateBinder(this, __value => Weight = __value, Weight, CultureInfo.InvariantCulture));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(58, "\n\n            ");

            __builder.OpenElement(59, "div");
            __builder.AddAttribute(60, "class", "glazed rounded-3 p-4 mb-3");
            __builder.AddMarkupContent(61, "<h6 class=\"cp-section-title\">Role</h6>\n                ");
            __builder.OpenElement(62, "div");
            __builder.AddAttribute(63, "class", "row g-3");
            __builder.OpenElement(64, "div");
            __builder.AddAttribute(65, "class", "col-md-4");
            __builder.AddMarkupContent(66, "<label class=\"cds-label\">Person Type</label>\n                        ");
            __builder.OpenElement(67, "select");
            __builder.AddAttribute(68, "class", "form-select cds-input");
            // The select's value is set one way from PersonType, and SelectPersonType writes the
            // choice back. Options without a value attribute submit their visible text, so the
            // stored PersonType is the label itself, e.g. "Passenger".
            __builder.AddAttribute(69, "value", PersonType);
            __builder.AddAttribute(70, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SelectPersonType));
            __builder.OpenElement(71, "option");
            // An attribute added with only a name renders with no text value, so choosing "—
            // Select —" sends an empty value and resets PersonType to "".
            __builder.AddAttribute(72, "value");
            __builder.AddMarkupContent(73, "— Select —");
            __builder.CloseElement();
            __builder.AddMarkupContent(74, "\n                            ");
            __builder.OpenElement(75, "option");
            __builder.AddContent(76, "Driver");
            __builder.CloseElement();
            __builder.AddMarkupContent(77, "\n                            ");
            __builder.OpenElement(78, "option");
            __builder.AddContent(79, "Passenger");
            __builder.CloseElement();
            __builder.AddMarkupContent(80, "\n                            ");
            __builder.OpenElement(81, "option");
            __builder.AddContent(82, "Pedestrian");
            __builder.CloseElement();
            __builder.AddMarkupContent(83, "\n                            ");
            __builder.OpenElement(84, "option");
            __builder.AddContent(85, "Witness");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(86, "\n                    ");
            __builder.OpenElement(87, "div");
            __builder.AddAttribute(88, "class", "col-md-4");
            __builder.AddMarkupContent(89, "<label class=\"cds-label\">Seat Position</label>\n                        ");
            __builder.OpenElement(90, "select");
            __builder.AddAttribute(91, "class", "form-select cds-input");
            __builder.AddAttribute(92, "value", seatPosition);
            // Unlike the other select handlers, this lambda has no "" fallback. seatPosition stays
            // null until a choice is made, and a null event value stores null.
            __builder.AddAttribute(93, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => seatPosition = e.Value?.ToString()));
            __builder.OpenElement(94, "option");
            __builder.AddAttribute(95, "value");
            __builder.AddMarkupContent(96, "— Select —");
            __builder.CloseElement();
            __builder.AddMarkupContent(97, "\n                            ");
            __builder.OpenElement(98, "option");
            __builder.AddContent(99, "Driver");
            __builder.CloseElement();
            __builder.AddMarkupContent(100, "\n                            ");
            __builder.OpenElement(101, "option");
            __builder.AddContent(102, "Front Passenger");
            __builder.CloseElement();
            __builder.AddMarkupContent(103, "\n                            ");
            __builder.OpenElement(104, "option");
            __builder.AddContent(105, "Rear Left");
            __builder.CloseElement();
            __builder.AddMarkupContent(106, "\n                            ");
            __builder.OpenElement(107, "option");
            __builder.AddContent(108, "Rear Center");
            __builder.CloseElement();
            __builder.AddMarkupContent(109, "\n                            ");
            __builder.OpenElement(110, "option");
            __builder.AddContent(111, "Rear Right");
            __builder.CloseElement();
            __builder.AddMarkupContent(112, "\n                            ");
            __builder.OpenElement(113, "option");
            __builder.AddContent(114, "Other");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            // The vehicle column is drawn only when the project has vehicles. With none,
            // _parentVehicleId keeps whatever OnInitialized loaded, which is Guid.Empty for a new
            // person.
            if (_vehicles.Count > 0)
            {
                __builder.OpenElement(115, "div");
                __builder.AddAttribute(116, "class", "col-md-4");
                __builder.AddMarkupContent(117, "<label class=\"cds-label\">Assigned Vehicle</label>\n                            ");
                __builder.OpenElement(118, "select");
                __builder.AddAttribute(119, "class", "form-select cds-input");
                // Guid.Empty maps to "" so the "— None —" option shows as selected. Any other id
                // is compared as its string form against each option's value, which is rendered
                // from vehicle.Id.
                __builder.AddAttribute(120, "value", _parentVehicleId == Guid.Empty ? "" : _parentVehicleId.ToString());
                __builder.AddAttribute(121, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnVehicleChanged));
                __builder.OpenElement(122, "option");
                __builder.AddAttribute(123, "value");
                __builder.AddMarkupContent(124, "— None —");
                __builder.CloseElement();
                // The loop index is passed as i + 1 so fallback labels are 1-based, e.g. a third
                // vehicle with no year, make or model is listed as "Vehicle 3".
                for (int i = 0; i < _vehicles.Count; i++)
                {
                    var vehicle = _vehicles[i];
                    var label = VehicleLabel(vehicle, i + 1);
                    __builder.OpenElement(125, "option");
                    // The option value carries the vehicle id; OnVehicleChanged parses it back
                    // into a Guid when the choice changes.
                    __builder.AddAttribute(126, "value", vehicle.Id);
                    __builder.AddContent(127, label);
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(128, "\n\n            ");

            __builder.OpenElement(129, "div");
            __builder.AddAttribute(130, "class", "glazed rounded-3 p-4 mb-3");
            __builder.AddMarkupContent(131, "<h6 class=\"cp-section-title\">Address</h6>\n                ");
            __builder.OpenElement(132, "div");
            __builder.AddAttribute(133, "class", "row g-3");
            __builder.OpenElement(134, "div");
            __builder.AddAttribute(135, "class", "col-md-6");
            __builder.AddMarkupContent(136, "<label class=\"cds-label\">Street Address</label>\n                        ");
            __builder.OpenElement(137, "input");
            __builder.AddAttribute(138, "type", "text");
            __builder.AddAttribute(139, "class", "form-control cds-input");
            __builder.AddAttribute(140, "placeholder", "123 Main St");
            __builder.AddAttribute(141, "value", BindConverter.FormatValue(address));
            __builder.AddAttribute(142, "oninput", EventCallback.Factory.CreateBinder(this, __value => address = __value, address));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(143, "\n                    ");
            __builder.OpenElement(144, "div");
            __builder.AddAttribute(145, "class", "col-md-6");
            __builder.AddMarkupContent(146, "<label class=\"cds-label\">City</label>\n                        ");
            __builder.OpenElement(147, "input");
            __builder.AddAttribute(148, "type", "text");
            __builder.AddAttribute(149, "class", "form-control cds-input");
            __builder.AddAttribute(150, "placeholder", "Springfield");
            __builder.AddAttribute(151, "value", BindConverter.FormatValue(city));
            __builder.AddAttribute(152, "oninput", EventCallback.Factory.CreateBinder(this, __value => city = __value, city));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(153, "\n                    ");
            __builder.OpenElement(154, "div");
            __builder.AddAttribute(155, "class", "col-md-4");
            __builder.AddMarkupContent(156, "<label class=\"cds-label\">County</label>\n                        ");
            __builder.OpenElement(157, "input");
            __builder.AddAttribute(158, "type", "text");
            __builder.AddAttribute(159, "class", "form-control cds-input");
            __builder.AddAttribute(160, "placeholder", "Sangamon");
            __builder.AddAttribute(161, "value", BindConverter.FormatValue(county));
            __builder.AddAttribute(162, "oninput", EventCallback.Factory.CreateBinder(this, __value => county = __value, county));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(163, "\n                    ");
            __builder.OpenElement(164, "div");
            __builder.AddAttribute(165, "class", "col-md-4");
            __builder.AddMarkupContent(166, "<label class=\"cds-label\">State</label>\n                        ");
            __builder.OpenElement(167, "input");
            __builder.AddAttribute(168, "type", "text");
            __builder.AddAttribute(169, "class", "form-control cds-input");
            __builder.AddAttribute(170, "placeholder", "IL");
            __builder.AddAttribute(171, "value", BindConverter.FormatValue(state));
            __builder.AddAttribute(172, "oninput", EventCallback.Factory.CreateBinder(this, __value => state = __value, state));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(173, "\n                    ");
            __builder.OpenElement(174, "div");
            __builder.AddAttribute(175, "class", "col-md-4");
            __builder.AddMarkupContent(176, "<label class=\"cds-label\">ZIP Code</label>\n                        ");
            __builder.OpenElement(177, "input");
            __builder.AddAttribute(178, "type", "number");
            __builder.AddAttribute(179, "class", "form-control cds-input");
            __builder.AddAttribute(180, "placeholder", "62701");
            __builder.AddAttribute(181, "value", BindConverter.FormatValue(zip, CultureInfo.InvariantCulture));
            __builder.AddAttribute(182, "oninput", EventCallback.Factory.CreateBinder(this, __value => zip = __value, zip, CultureInfo.InvariantCulture));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(183, "\n\n            ");

            __builder.OpenElement(184, "div");
            __builder.AddAttribute(185, "class", "glazed rounded-3 p-4 mb-4");
            __builder.AddMarkupContent(186, "<h6 class=\"cp-section-title\">Incident Details</h6>\n                ");
            __builder.OpenElement(187, "div");
            __builder.AddAttribute(188, "class", "row g-3");
            __builder.OpenElement(189, "div");
            __builder.AddAttribute(190, "class", "col-md-4");
            __builder.AddMarkupContent(191, "<label class=\"cds-label\">Injury</label>\n                        ");
            __builder.OpenElement(192, "div");
            __builder.AddAttribute(193, "class", "cp-pill-toggle");
            __builder.OpenElement(194, "button");
            // The active pill gets "cp-pill cp-pill-active" and the other keeps just "cp-pill ".
            // Since the callbacks are created with this component as receiver, each click
            // re-renders and the highlight moves at once.
            __builder.AddAttribute(195, "class", "cp-pill " + (injury ? "cp-pill-active" : ""));
            __builder.AddAttribute(196, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => injury = true));
            __builder.AddContent(197, "Yes");
            __builder.CloseElement();
            __builder.AddMarkupContent(198, "\n                            ");
            __builder.OpenElement(199, "button");
            __builder.AddAttribute(200, "class", "cp-pill " + (!injury ? "cp-pill-active" : ""));
            __builder.AddAttribute(201, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => injury = false));
            __builder.AddContent(202, "No");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(203, "\n\n                    ");
            __builder.OpenElement(204, "div");
            __builder.AddAttribute(205, "class", "col-md-4");
            __builder.AddMarkupContent(206, "<label class=\"cds-label\">Seatbelt Used</label>\n                        ");
            __builder.OpenElement(207, "div");
            __builder.AddAttribute(208, "class", "cp-pill-toggle");
            __builder.OpenElement(209, "button");
            // Works the same way as the injury toggle. seatbeltUsed starts false, so "No" is
            // highlighted on a new form.
            __builder.AddAttribute(210, "class", "cp-pill " + (seatbeltUsed ? "cp-pill-active" : ""));
            __builder.AddAttribute(211, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => seatbeltUsed = true));
            __builder.AddContent(212, "Yes");
            __builder.CloseElement();
            __builder.AddMarkupContent(213, "\n                            ");
            __builder.OpenElement(214, "button");
            __builder.AddAttribute(215, "class", "cp-pill " + (!seatbeltUsed ? "cp-pill-active" : ""));
            __builder.AddAttribute(216, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => seatbeltUsed = false));
            __builder.AddContent(217, "No");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(218, "\n\n                    ");
            __builder.OpenElement(219, "div");
            __builder.AddAttribute(220, "class", "col-md-4");
            __builder.AddMarkupContent(221, "<label class=\"cds-label\">Impairment</label>\n                        ");
            __builder.OpenElement(222, "select");
            __builder.AddAttribute(223, "class", "form-select cds-input");
            // "— None —" carries an empty value and stores "", which is distinct from the "No"
            // option, whose value is its text "No".
            __builder.AddAttribute(224, "value", impairment);
            __builder.AddAttribute(225, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SelectImpairment));
            __builder.OpenElement(226, "option");
            __builder.AddAttribute(227, "value");
            __builder.AddMarkupContent(228, "— None —");
            __builder.CloseElement();
            __builder.AddMarkupContent(229, "\n                            ");
            __builder.OpenElement(230, "option");
            __builder.AddContent(231, "Drugs");
            __builder.CloseElement();
            __builder.AddMarkupContent(232, "\n                            ");
            __builder.OpenElement(233, "option");
            __builder.AddContent(234, "Alcohol");
            __builder.CloseElement();
            __builder.AddMarkupContent(235, "\n                            ");
            __builder.OpenElement(236, "option");
            __builder.AddContent(237, "Both");
            __builder.CloseElement();
            __builder.AddMarkupContent(238, "\n                            ");
            __builder.OpenElement(239, "option");
            __builder.AddContent(240, "Unknown");
            __builder.CloseElement();
            __builder.AddMarkupContent(241, "\n                            ");
            __builder.OpenElement(242, "option");
            __builder.AddContent(243, "No");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            // The injury detail inputs appear only while injury is true. Switching injury back to
            // false hides them, but typeOfInjury and descriptionOfInjury keep their text and
            // SavePerson still writes it.
            if (injury)
            {
                __builder.OpenElement(244, "div");
                __builder.AddAttribute(245, "class", "col-md-6");
                __builder.AddMarkupContent(246, "<label class=\"cds-label\">Type of Injury</label>\n                            ");
                __builder.OpenElement(247, "input");
                __builder.AddAttribute(248, "type", "text");
                __builder.AddAttribute(249, "class", "form-control cds-input");
                __builder.AddAttribute(250, "placeholder", "e.g., Laceration, Fracture");
                __builder.AddAttribute(251, "value", BindConverter.FormatValue(typeOfInjury));
                __builder.AddAttribute(252, "oninput", EventCallback.Factory.CreateBinder(this, __value => typeOfInjury = __value, typeOfInjury));
                __builder.SetUpdatesAttributeName("value");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(253, "\n                        ");
                __builder.OpenElement(254, "div");
                __builder.AddAttribute(255, "class", "col-md-6");
                __builder.AddMarkupContent(256, "<label class=\"cds-label\">Description of Injury</label>\n                            ");
                __builder.OpenElement(257, "input");
                __builder.AddAttribute(258, "type", "text");
                __builder.AddAttribute(259, "class", "form-control cds-input");
                __builder.AddAttribute(260, "placeholder", "Brief description...");
                __builder.AddAttribute(261, "value", BindConverter.FormatValue(descriptionOfInjury));
                __builder.AddAttribute(262, "oninput", EventCallback.Factory.CreateBinder(this, __value => descriptionOfInjury = __value, descriptionOfInjury));
                __builder.SetUpdatesAttributeName("value");
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(263, "\n\n            ");

            __builder.OpenElement(264, "div");
            __builder.AddAttribute(265, "class", "d-flex justify-content-between");
            // Cancel is a plain link to /Projects and does not call SavePerson. In edit mode the
            // edits live only in this component's fields, so leaving this way leaves the stored
            // person unchanged.
            __builder.AddMarkupContent(266, "<a class=\"btn btn-outline-light\" href=\"/Projects\">Cancel</a>\n                ");
            __builder.OpenElement(267, "button");
            __builder.AddAttribute(268, "class", "styled-btn");
            // Both the create and the edit path run through SavePerson; the button label below
            // tells the user which one applies.
            __builder.AddAttribute(269, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SavePerson));
            __builder.AddContent(270, _editPerson != null ? "Save Changes" : "Create Person");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
        #pragma warning restore 1998

    /// <summary>
    /// Value-type form fields start at 0, false or Guid.Empty for a new person and are overwritten
    /// from the stored record in edit mode.
    /// </summary>
    private int Weight;
    private int zip;
    private bool injury;
    private bool seatbeltUsed;
    private int age;
    /// <summary>
    /// seatPosition is the only form string without an initial "" and may stay null; both the load
    /// and the select handler allow that.
    /// </summary>
    private string seatPosition;
    /// <summary>
    /// Guid.Empty means no assigned vehicle; OnVehicleChanged sets it back to Guid.Empty when "—
    /// None —" is chosen.
    /// </summary>
    private Guid _parentVehicleId;
    /// <summary>
    /// Holds the person object found in the current project's People list. SavePerson changes this
    /// object in place, so it must stay the one taken from that list.
    /// </summary>
    private PeopleState _editPerson;

    /// <summary>
    /// Text fields start as "" so binding and saving see an empty string rather than null;
    /// OnInitialized keeps that with its ?? "" fallbacks.
    /// </summary>
    private string FirstName = "";
    private string LastName = "";
    private string PersonType = "";
    private string address = "";
    private string city = "";
    private string county = "";
    private string state = "";
    private string typeOfInjury = "";
    private string descriptionOfInjury = "";
    private string impairment = "";
    /// <summary>
    /// Replaced in OnInitialized by the current project's Vehicles, or by an empty list when there
    /// is no current project, so the count check in the render never sees null.
    /// </summary>
    private List<VehicleState> _vehicles = new();
    /// <summary>
    /// Filled and handed to the services only on the create path; edit mode writes to _editPerson
    /// instead.
    /// </summary>
    private PeopleState personState = new();

    /// <summary>
    /// Used only when creating. When absent it stays Guid.Empty and SavePerson falls back to the
    /// current project's id.
    /// </summary>
    [Parameter, SupplyParameterFromQuery(Name = "ProjectId")]
    public Guid ProjectId { get; set; }
    /// <summary>
    /// A non-empty value that matches a person in the current project switches the page into edit
    /// mode.
    /// </summary>
    [Parameter, SupplyParameterFromQuery(Name = "PersonId")]
    public Guid PersonId { get; set; }

    /// <summary>
    /// Runs once, after the query parameters are set and before the first render, so the form opens
    /// already filled. Null strings from the record become "", except SeatPosition, which is copied
    /// as is.
    /// </summary>
    protected override void OnInitialized()
    {
        _vehicles = ProjService.Current?.Vehicles ?? new();

        // Both checks are needed. Without a current project there is nothing to search, and
        // Guid.Empty means a new person, so both cases leave _editPerson null.
        if (PersonId != Guid.Empty && ProjService.Current != null)
        {
            // The person is looked up only among the current project's People; if no id matches,
            // the fields keep their defaults.
            _editPerson = ProjService.Current.People.FirstOrDefault(p => p.Id == PersonId);
            if (_editPerson != null)
            {
                FirstName = _editPerson.FirstName ?? "";
                LastName = _editPerson.LastName ?? "";
                age = _editPerson.Age;
                Weight = _editPerson.Weight;
                PersonType = _editPerson.PersonType ?? "";
                seatPosition = _editPerson.SeatPosition;
                _parentVehicleId = _editPerson.ParentVehicle;
                address = _editPerson.Address ?? "";
                city = _editPerson.City ?? "";
                county = _editPerson.County ?? "";
                state = _editPerson.State ?? "";
                zip = _editPerson.Zip;
                injury = _editPerson.Injury;
                typeOfInjury = _editPerson.TypeOfInjury ?? "";
                descriptionOfInjury = _editPerson.DescriptionOfInjury ?? "";
                seatbeltUsed = _editPerson.SeatbeltUsed;
                impairment = _editPerson.Impairment ?? "";
            }
        }
    }

    /// <summary>
    /// Chooses its path by _editPerson. Editing writes the fields back onto the stored object and
    /// saves the project; creating builds personState and hands it to the services. Both end by
    /// navigating to /Projects.
    /// </summary>
    private void SavePerson()
    {
        // Edit path: the object already sits in the project's list, so only SaveCurrent is called
        // and AddPerson is skipped, which avoids a second entry for the same person.
        if (_editPerson != null)
        {
            _editPerson.FirstName = FirstName;
            _editPerson.LastName = LastName;
            _editPerson.Age = age;
            _editPerson.Weight = Weight;
            _editPerson.PersonType = PersonType;
            _editPerson.SeatPosition = seatPosition;
            _editPerson.ParentVehicle = _parentVehicleId;
            _editPerson.Address = address;
            _editPerson.City = city;
            _editPerson.County = county;
            _editPerson.State = state;
            _editPerson.Zip = zip;
            _editPerson.Injury = injury;
            _editPerson.TypeOfInjury = typeOfInjury;
            _editPerson.DescriptionOfInjury = descriptionOfInjury;
            _editPerson.SeatbeltUsed = seatbeltUsed;
            _editPerson.Impairment = impairment;
            ProjService.SaveCurrent();
            // forceLoad false keeps navigation inside the running app without a full page reload,
            // and replace false adds a history entry so Back returns to this form.
            Navigation.NavigateTo("/Projects", forceLoad: false, replace: false);
            // Returning here keeps the create steps below from also running for an edited person.
            return;
        }

        personState.FirstName = FirstName;
        personState.LastName = LastName;
        personState.Weight = Weight;
        personState.PersonType = PersonType;
        // ?? binds tighter than ?:, so a non-empty ProjectId query value wins. Otherwise the
        // current project's ProjectId is used, and Guid.Empty if there is no current project. For
        // example, with no ProjectId in the query and a current project loaded, the person is
        // linked to that project.
        personState.ParentProject = ProjectId != Guid.Empty ? ProjectId : ProjService.Current?.ProjectId ?? Guid.Empty;
        personState.Address = address;
        personState.City = city;
        personState.County = county;
        personState.State = state;
        personState.Zip = zip;
        personState.Injury = injury;
        personState.TypeOfInjury = typeOfInjury;
        personState.DescriptionOfInjury = descriptionOfInjury;
        personState.SeatbeltUsed = seatbeltUsed;
        personState.Age = age;
        personState.Impairment = impairment;
        personState.SeatPosition = seatPosition;
        personState.ParentVehicle = _parentVehicleId;
        // The same personState instance goes first to peopleService.CreatePerson, then to
        // ProjService.AddPerson, and is then set as peopleService.CurrentPerson, in that order.
        peopleService.CreatePerson(personState);
        ProjService.AddPerson(personState);
        peopleService.CurrentPerson = personState;
        Navigation.NavigateTo("/Projects", forceLoad: false, replace: false);
    }

    /// <summary>
    /// A null event value becomes "", matching the empty "— Select —" option, so PersonType is
    /// never null after a change.
    /// </summary>
    private void SelectPersonType(ChangeEventArgs e)
    {
        PersonType = e.Value?.ToString() ?? "";
    }

    /// <summary>
    /// Like SelectPersonType: a null event value becomes "", the same value the "— None —" option
    /// sends.
    /// </summary>
    private void SelectImpairment(ChangeEventArgs e)
    {
        impairment = e.Value?.ToString() ?? "";
    }

    /// <summary>
    /// Anything that is not a valid Guid sets Guid.Empty. For example, "— None —" sends "",
    /// TryParse fails, and the person is unassigned; a vehicle option sends its id text, which
    /// parses back to that vehicle's Guid.
    /// </summary>
    private void OnVehicleChanged(ChangeEventArgs e)
    {
        var val = e.Value?.ToString();
        if (Guid.TryParse(val, out var id))
            _parentVehicleId = id;
        else
            _parentVehicleId = Guid.Empty;
    }

    /// <summary>
    /// Joins the non-blank values of Year, Make and Model with single spaces, so blank parts leave
    /// no double spaces. For example, Year "2018", blank Make and Model "Civic" give "2018 Civic".
    /// If all three are blank it falls back to "Vehicle" plus the 1-based index passed in, e.g.
    /// "Vehicle 2".
    /// </summary>
    private string VehicleLabel(VehicleState v, int index)
    {
        var name = string.Join(" ", new[] { v.Year, v.Make, v.Model }.Where(s => !string.IsNullOrWhiteSpace(s)));
        return string.IsNullOrWhiteSpace(name) ? $"Vehicle {index}" : name;
    }

        /// <summary>
        /// Navigation, ProjService and peopleService are supplied by dependency injection before
        /// OnInitialized runs, which is why OnInitialized can read ProjService.Current directly.
        /// </summary>
        [global::Microsoft.AspNetCore.Components.InjectAttribute] private NavigationManager Navigation { get; set; }
        [global::Microsoft.AspNetCore.Components.InjectAttribute] private ProjectsService ProjService { get; set; }
        [global::Microsoft.AspNetCore.Components.InjectAttribute] private PeopleService peopleService { get; set; }
    }
}
#pragma warning restore 1591
