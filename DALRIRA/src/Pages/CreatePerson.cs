/*
 * A Blazor page at /CreatePerson shows a form for one person involved in an incident, and either
 * adds a new person or edits one already in the current project. OnInitialized takes the vehicle
 * list from ProjService.Current. When the PersonId query value matches someone in Current.People,
 * it copies that person's values into the private form fields and switches the page into edit mode
 * through _editPerson. BuildRenderTree draws inputs that read from and write to those same fields.
 * SavePerson copies the fields either back onto the edited person, or onto a new PeopleState that
 * it hands to both services, and then returns to /Projects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DataProvider.Models;
using DataProvider.Services;

namespace DALRIRA.Pages
{
    /// <summary>
    /// The route carries no segments, so both ids arrive only through the query string. When a
    /// query key is absent its Guid property stays Guid.Empty, and the code reads that as "not
    /// given".
    /// </summary>
    [Route("/CreatePerson")]
    public class CreatePerson : ComponentBase
    {
        /// <summary>
        /// Navigation is used only to leave for /Projects after a save. ProjService supplies the
        /// current project, its vehicles and people, and SaveCurrent and AddPerson. peopleService
        /// only receives newly created persons.
        /// </summary>
        [Inject]
        private NavigationManager Navigation { get; set; }
        [Inject]
        private ProjectsService ProjService { get; set; }
        [Inject]
        private PeopleService peopleService { get; set; }

        /// <summary>
        /// ProjectId can be passed as a query parameter: /CreatePerson?ProjectId=&lt;Guid&gt;
        /// </summary>
        [Parameter]
        [SupplyParameterFromQuery(Name = "ProjectId")]
        public Guid ProjectId { get; set; }

        /// <summary>
        /// PersonId can be passed as a query parameter for editing: /CreatePerson?PersonId=&lt;Guid&gt;
        /// </summary>
        [Parameter]
        [SupplyParameterFromQuery(Name = "PersonId")]
        public Guid PersonId { get; set; }

        /// <summary>
        /// These fields are the single working copy of the form. Each input's binder or change
        /// handler writes into them, each render reads them back, and SavePerson copies them out.
        /// The numeric fields start at 0, so a blank form shows 0 for Age, Weight and ZIP.
        /// </summary>
        private string FirstName = string.Empty;
        private string LastName = string.Empty;
        private string PersonType = string.Empty;
        private int Weight = default;
        private int zip = default;
        private bool injury = false;
        private bool seatbeltUsed = false;
        private int age = default;
        private string address = string.Empty;
        private string city = string.Empty;
        private string county = string.Empty;
        private string state = string.Empty;
        private string typeOfInjury = string.Empty;
        private string descriptionOfInjury = string.Empty;
        private string impairment = string.Empty;
        /// <summary>
        /// Unlike the other string fields, this one has no initializer and starts null. In create
        /// mode it is saved as null unless a seat is picked, and OnInitialized copies the edited
        /// person's value without a null check.
        /// </summary>
        private string seatPosition;

        /// <summary>
        /// This list feeds the Assigned Vehicle dropdown. OnInitialized replaces it with the
        /// current project's Vehicles, or with an empty list when there is no current project.
        /// </summary>
        private List<VehicleState> _vehicles = new();
        /// <summary>
        /// Guid.Empty stands for "no vehicle". The dropdown maps it to the empty-valued None option
        /// and back.
        /// </summary>
        private Guid _parentVehicleId = Guid.Empty;
        /// <summary>
        /// A non-null value means edit mode. It selects the header text, the save button's text and
        /// the branch taken in SavePerson. It refers to the object found in Current.People, so
        /// saving changes that object in place.
        /// </summary>
        private PeopleState _editPerson = null;

        /// <summary>
        /// Used only by the create branch of SavePerson. It is filled from the form and then given
        /// to both services.
        /// </summary>
        PeopleState personState = new PeopleState();

        /// <summary>
        /// Builds the markup by hand in the same shape Razor output takes. Each call site has a
        /// fixed sequence number so the renderer's diff can match frames between renders. The
        /// vehicle loop reuses 120 to 122 for every option, and the two conditional blocks own
        /// their own number ranges, so showing or hiding them leaves the other frames matched. New
        /// elements need numbers that no other call site uses.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // PageTitle takes its text as ChildContent and uses it to set the browser tab title.
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "DALRIRA - Create Person")));
            builder.CloseComponent();

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "container-fluid py-4");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row justify-content-center");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-lg-10 col-xl-9");

            // Header
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "mb-3");
            builder.OpenElement(11, "h5");
            builder.AddAttribute(12, "class", "text-white mb-0");
            // The header, like the save button's text, depends only on whether OnInitialized found
            // a person to edit.
            builder.AddContent(13, _editPerson != null ? "Edit Person" : "Add Person");
            builder.CloseElement();
            builder.AddMarkupContent(14, "<p class=\"text-white-50 small mb-0\">Enter information for a person involved in the incident.</p>");
            builder.CloseElement();

            // Identity
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "glazed rounded-3 p-4 mb-3");
            builder.AddMarkupContent(17, "<h6 class=\"cp-section-title\">Identity</h6>");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "row g-3");

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "col-md-3");
            builder.AddMarkupContent(22, "<label class=\"cds-label\" for=\"cp-first-name\">First Name</label>");
            builder.OpenElement(23, "input");
            builder.AddAttribute(24, "id", "cp-first-name");
            builder.AddAttribute(25, "type", "text");
            builder.AddAttribute(26, "class", "form-control cds-input");
            builder.AddAttribute(27, "placeholder", "First");
            builder.AddAttribute(28, "autocomplete", "given-name");
            // Every text input follows the same @bind pattern. The value is formatted from the
            // field, the oninput binder sets the field on each keystroke, and
            // SetUpdatesAttributeName("value") tells the renderer that the event updates the DOM
            // value, so a re-render does not treat the typed text as stale.
            builder.AddAttribute(29, "value", BindConverter.FormatValue(FirstName));
            builder.AddAttribute(30, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => FirstName = value, FirstName));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "col-md-3");
            builder.AddMarkupContent(33, "<label class=\"cds-label\" for=\"cp-last-name\">Last Name</label>");
            builder.OpenElement(34, "input");
            builder.AddAttribute(35, "id", "cp-last-name");
            builder.AddAttribute(36, "type", "text");
            builder.AddAttribute(37, "class", "form-control cds-input");
            builder.AddAttribute(38, "placeholder", "Last");
            builder.AddAttribute(39, "autocomplete", "family-name");
            builder.AddAttribute(40, "value", BindConverter.FormatValue(LastName));
            builder.AddAttribute(41, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => LastName = value, LastName));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "col-md-3");
            builder.AddMarkupContent(44, "<label class=\"cds-label\" for=\"cp-age\">Age</label>");
            builder.OpenElement(45, "input");
            builder.AddAttribute(46, "id", "cp-age");
            builder.AddAttribute(47, "type", "number");
            builder.AddAttribute(48, "class", "form-control cds-input");
            builder.AddAttribute(49, "placeholder", "—");
            // Number inputs format and parse with the invariant culture, so the text the browser
            // exchanges does not depend on the server's regional settings.
            builder.AddAttribute(50, "value", BindConverter.FormatValue(age, CultureInfo.InvariantCulture));
            builder.AddAttribute(51, "oninput", EventCallback.Factory.CreateBinder(this, (int value) => age = value, age, CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "col-md-3");
            builder.AddMarkupContent(54, "<label class=\"cds-label\" for=\"cp-weight\">Weight (lbs)</label>");
            builder.OpenElement(55, "input");
            builder.AddAttribute(56, "id", "cp-weight");
            builder.AddAttribute(57, "type", "number");
            builder.AddAttribute(58, "class", "form-control cds-input");
            builder.AddAttribute(59, "placeholder", "—");
            builder.AddAttribute(60, "value", BindConverter.FormatValue(Weight, CultureInfo.InvariantCulture));
            builder.AddAttribute(61, "oninput", EventCallback.Factory.CreateBinder(this, (int value) => Weight = value, Weight, CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            // Role
            builder.OpenElement(62, "div");
            builder.AddAttribute(63, "class", "glazed rounded-3 p-4 mb-3");
            builder.AddMarkupContent(64, "<h6 class=\"cp-section-title\">Role</h6>");
            builder.OpenElement(65, "div");
            builder.AddAttribute(66, "class", "row g-3");

            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "col-md-4");
            builder.AddMarkupContent(69, "<label class=\"cds-label\" for=\"cp-person-type\">Person Type</label>");
            builder.OpenElement(70, "select");
            builder.AddAttribute(71, "id", "cp-person-type");
            builder.AddAttribute(72, "class", "form-select cds-input");
            // An empty PersonType selects the "— Select —" option. The other options have no value
            // attribute, so their text, such as "Passenger", is what the change event carries.
            builder.AddAttribute(73, "value", PersonType);
            // This select uses a plain value attribute and an onchange handler instead of a
            // binder, so SelectPersonType turns a null event value into an empty string.
            builder.AddAttribute(74, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SelectPersonType));
            builder.OpenElement(75, "option");
            // The value attribute is added with no text, which gives this placeholder option an
            // empty value. An empty PersonType therefore selects it.
            builder.AddAttribute(76, "value");
            builder.AddMarkupContent(77, "— Select —");
            builder.CloseElement();
            builder.OpenElement(78, "option");
            builder.AddContent(79, "Driver");
            builder.CloseElement();
            builder.OpenElement(80, "option");
            builder.AddContent(81, "Passenger");
            builder.CloseElement();
            builder.OpenElement(82, "option");
            builder.AddContent(83, "Pedestrian");
            builder.CloseElement();
            builder.OpenElement(84, "option");
            builder.AddContent(85, "Witness");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(86, "div");
            builder.AddAttribute(87, "class", "col-md-4");
            builder.AddMarkupContent(88, "<label class=\"cds-label\" for=\"cp-seat-position\">Seat Position</label>");
            builder.OpenElement(89, "select");
            builder.AddAttribute(90, "id", "cp-seat-position");
            builder.AddAttribute(91, "class", "form-select cds-input");
            builder.AddAttribute(92, "value", seatPosition);
            // Seat position is set straight from the event, and a null event value leaves
            // seatPosition null rather than empty.
            builder.AddAttribute(93, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => seatPosition = e.Value?.ToString()));
            builder.OpenElement(94, "option");
            builder.AddAttribute(95, "value");
            builder.AddMarkupContent(96, "— Select —");
            builder.CloseElement();
            builder.OpenElement(97, "option");
            builder.AddContent(98, "Driver");
            builder.CloseElement();
            builder.OpenElement(99, "option");
            builder.AddContent(100, "Front Passenger");
            builder.CloseElement();
            builder.OpenElement(101, "option");
            builder.AddContent(102, "Rear Left");
            builder.CloseElement();
            builder.OpenElement(103, "option");
            builder.AddContent(104, "Rear Center");
            builder.CloseElement();
            builder.OpenElement(105, "option");
            builder.AddContent(106, "Rear Right");
            builder.CloseElement();
            builder.OpenElement(107, "option");
            builder.AddContent(108, "Other");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The Assigned Vehicle column appears only when the project has at least one vehicle.
            // Without it, _parentVehicleId keeps whatever OnInitialized loaded, or Guid.Empty.
            if (_vehicles.Count > 0)
            {
                builder.OpenElement(109, "div");
                builder.AddAttribute(110, "class", "col-md-4");
                builder.AddMarkupContent(111, "<label class=\"cds-label\" for=\"cp-assigned-vehicle\">Assigned Vehicle</label>");
                builder.OpenElement(112, "select");
                builder.AddAttribute(113, "id", "cp-assigned-vehicle");
                builder.AddAttribute(114, "class", "form-select cds-input");
                // Guid.Empty is shown as "" so that the None option stays selected. Any other id
                // is shown as its string form, which has to match a vehicle option's value
                // attribute for that option to appear selected.
                builder.AddAttribute(115, "value", _parentVehicleId == Guid.Empty ? "" : _parentVehicleId.ToString());
                builder.AddAttribute(116, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnVehicleChanged));
                builder.OpenElement(117, "option");
                builder.AddAttribute(118, "value");
                builder.AddMarkupContent(119, "— None —");
                builder.CloseElement();
                // The loop passes a 1-based position so unnamed vehicles still get distinct
                // labels. For example, the third vehicle with a blank year, make and model is
                // listed as "Vehicle 3".
                for (int i = 0; i < _vehicles.Count; i++)
                {
                    var vehicle = _vehicles[i];
                    var label = VehicleLabel(vehicle, i + 1);
                    builder.OpenElement(120, "option");
                    // The option's value is the vehicle's Id. The string form sent back on change
                    // is what OnVehicleChanged parses into _parentVehicleId.
                    builder.AddAttribute(121, "value", vehicle.Id);
                    builder.AddContent(122, label);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();

            // Address
            builder.OpenElement(123, "div");
            builder.AddAttribute(124, "class", "glazed rounded-3 p-4 mb-3");
            builder.AddMarkupContent(125, "<h6 class=\"cp-section-title\">Address</h6>");
            builder.OpenElement(126, "div");
            builder.AddAttribute(127, "class", "row g-3");

            builder.OpenElement(128, "div");
            builder.AddAttribute(129, "class", "col-md-6");
            builder.AddMarkupContent(130, "<label class=\"cds-label\" for=\"cp-street-address\">Street Address</label>");
            builder.OpenElement(131, "input");
            builder.AddAttribute(132, "id", "cp-street-address");
            builder.AddAttribute(133, "type", "text");
            builder.AddAttribute(134, "class", "form-control cds-input");
            builder.AddAttribute(135, "placeholder", "123 Main St");
            builder.AddAttribute(136, "autocomplete", "street-address");
            builder.AddAttribute(137, "value", BindConverter.FormatValue(address));
            builder.AddAttribute(138, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => address = value, address));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(139, "div");
            builder.AddAttribute(140, "class", "col-md-6");
            builder.AddMarkupContent(141, "<label class=\"cds-label\" for=\"cp-city\">City</label>");
            builder.OpenElement(142, "input");
            builder.AddAttribute(143, "id", "cp-city");
            builder.AddAttribute(144, "type", "text");
            builder.AddAttribute(145, "class", "form-control cds-input");
            builder.AddAttribute(146, "placeholder", "Springfield");
            builder.AddAttribute(147, "autocomplete", "address-level2");
            builder.AddAttribute(148, "value", BindConverter.FormatValue(city));
            builder.AddAttribute(149, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => city = value, city));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(150, "div");
            builder.AddAttribute(151, "class", "col-md-4");
            builder.AddMarkupContent(152, "<label class=\"cds-label\" for=\"cp-county\">County</label>");
            builder.OpenElement(153, "input");
            builder.AddAttribute(154, "id", "cp-county");
            builder.AddAttribute(155, "type", "text");
            builder.AddAttribute(156, "class", "form-control cds-input");
            builder.AddAttribute(157, "placeholder", "Sangamon");
            builder.AddAttribute(158, "value", BindConverter.FormatValue(county));
            builder.AddAttribute(159, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => county = value, county));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(160, "div");
            builder.AddAttribute(161, "class", "col-md-4");
            builder.AddMarkupContent(162, "<label class=\"cds-label\" for=\"cp-state\">State</label>");
            builder.OpenElement(163, "input");
            builder.AddAttribute(164, "id", "cp-state");
            builder.AddAttribute(165, "type", "text");
            builder.AddAttribute(166, "class", "form-control cds-input");
            builder.AddAttribute(167, "placeholder", "IL");
            builder.AddAttribute(168, "autocomplete", "address-level1");
            builder.AddAttribute(169, "value", BindConverter.FormatValue(state));
            builder.AddAttribute(170, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => state = value, state));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(171, "div");
            builder.AddAttribute(172, "class", "col-md-4");
            builder.AddMarkupContent(173, "<label class=\"cds-label\" for=\"cp-zip\">ZIP Code</label>");
            builder.OpenElement(174, "input");
            builder.AddAttribute(175, "id", "cp-zip");
            builder.AddAttribute(176, "type", "number");
            builder.AddAttribute(177, "class", "form-control cds-input");
            builder.AddAttribute(178, "placeholder", "62701");
            builder.AddAttribute(179, "autocomplete", "postal-code");
            builder.AddAttribute(180, "value", BindConverter.FormatValue(zip, CultureInfo.InvariantCulture));
            builder.AddAttribute(181, "oninput", EventCallback.Factory.CreateBinder(this, (int value) => zip = value, zip, CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            // Incident details
            builder.OpenElement(182, "div");
            builder.AddAttribute(183, "class", "glazed rounded-3 p-4 mb-4");
            builder.AddMarkupContent(184, "<h6 class=\"cp-section-title\">Incident Details</h6>");
            builder.OpenElement(185, "div");
            builder.AddAttribute(186, "class", "row g-3");

            builder.OpenElement(187, "div");
            builder.AddAttribute(188, "class", "col-md-4");
            builder.AddMarkupContent(189, "<span class=\"cds-label\" id=\"cp-injury-label\">Injury</span>");
            builder.OpenElement(190, "div");
            builder.AddAttribute(191, "class", "cp-pill-toggle");
            builder.AddAttribute(192, "role", "group");
            builder.AddAttribute(193, "aria-labelledby", "cp-injury-label");
            builder.OpenElement(194, "button");
            // Each Yes/No pair is two buttons over one bool. The active class and aria-pressed
            // come from the bool, and each click sets it. The component re-renders after an
            // EventCallback, which is how the highlight moves and the injury fields appear or
            // vanish.
            builder.AddAttribute(195, "class", "cp-pill " + (injury ? "cp-pill-active" : ""));
            builder.AddAttribute(196, "aria-pressed", injury ? "true" : "false");
            builder.AddAttribute(197, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => injury = true));
            builder.AddContent(198, "Yes");
            builder.CloseElement();
            // Adds a whitespace text node between the two inline buttons, matching the line break
            // in the equivalent markup.
            builder.AddMarkupContent(199, "\n");
            builder.OpenElement(200, "button");
            builder.AddAttribute(201, "class", "cp-pill " + (!injury ? "cp-pill-active" : ""));
            builder.AddAttribute(202, "aria-pressed", !injury ? "true" : "false");
            builder.AddAttribute(203, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => injury = false));
            builder.AddContent(204, "No");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(205, "div");
            builder.AddAttribute(206, "class", "col-md-4");
            builder.AddMarkupContent(207, "<span class=\"cds-label\" id=\"cp-seatbelt-label\">Seatbelt Used</span>");
            builder.OpenElement(208, "div");
            builder.AddAttribute(209, "class", "cp-pill-toggle");
            builder.AddAttribute(210, "role", "group");
            builder.AddAttribute(211, "aria-labelledby", "cp-seatbelt-label");
            builder.OpenElement(212, "button");
            builder.AddAttribute(213, "class", "cp-pill " + (seatbeltUsed ? "cp-pill-active" : ""));
            builder.AddAttribute(214, "aria-pressed", seatbeltUsed ? "true" : "false");
            builder.AddAttribute(215, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => seatbeltUsed = true));
            builder.AddContent(216, "Yes");
            builder.CloseElement();
            builder.AddMarkupContent(217, "\n");
            builder.OpenElement(218, "button");
            builder.AddAttribute(219, "class", "cp-pill " + (!seatbeltUsed ? "cp-pill-active" : ""));
            builder.AddAttribute(220, "aria-pressed", !seatbeltUsed ? "true" : "false");
            builder.AddAttribute(221, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => seatbeltUsed = false));
            builder.AddContent(222, "No");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(223, "div");
            builder.AddAttribute(224, "class", "col-md-4");
            builder.AddMarkupContent(225, "<label class=\"cds-label\" for=\"cp-impairment\">Impairment</label>");
            builder.OpenElement(226, "select");
            builder.AddAttribute(227, "id", "cp-impairment");
            builder.AddAttribute(228, "class", "form-select cds-input");
            // An empty impairment selects "— None —". This is a separate choice from the "No"
            // option, whose value is the text "No".
            builder.AddAttribute(229, "value", impairment);
            builder.AddAttribute(230, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SelectImpairment));
            builder.OpenElement(231, "option");
            builder.AddAttribute(232, "value");
            builder.AddMarkupContent(233, "— None —");
            builder.CloseElement();
            builder.OpenElement(234, "option");
            builder.AddContent(235, "Drugs");
            builder.CloseElement();
            builder.OpenElement(236, "option");
            builder.AddContent(237, "Alcohol");
            builder.CloseElement();
            builder.OpenElement(238, "option");
            builder.AddContent(239, "Both");
            builder.CloseElement();
            builder.OpenElement(240, "option");
            builder.AddContent(241, "Unknown");
            builder.CloseElement();
            builder.OpenElement(242, "option");
            builder.AddContent(243, "No");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The injury text fields are drawn only while injury is true. Switching to No hides
            // them, but typeOfInjury and descriptionOfInjury keep their text, and SavePerson still
            // writes both.
            if (injury)
            {
                builder.OpenElement(244, "div");
                builder.AddAttribute(245, "class", "col-md-6");
                builder.AddMarkupContent(246, "<label class=\"cds-label\" for=\"cp-type-of-injury\">Type of Injury</label>");
                builder.OpenElement(247, "input");
                builder.AddAttribute(248, "id", "cp-type-of-injury");
                builder.AddAttribute(249, "type", "text");
                builder.AddAttribute(250, "class", "form-control cds-input");
                builder.AddAttribute(251, "placeholder", "e.g., Laceration, Fracture");
                builder.AddAttribute(252, "value", BindConverter.FormatValue(typeOfInjury));
                builder.AddAttribute(253, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => typeOfInjury = value, typeOfInjury));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(254, "div");
                builder.AddAttribute(255, "class", "col-md-6");
                builder.AddMarkupContent(256, "<label class=\"cds-label\" for=\"cp-description-of-injury\">Description of Injury</label>");
                builder.OpenElement(257, "input");
                builder.AddAttribute(258, "id", "cp-description-of-injury");
                builder.AddAttribute(259, "type", "text");
                builder.AddAttribute(260, "class", "form-control cds-input");
                builder.AddAttribute(261, "placeholder", "Brief description...");
                builder.AddAttribute(262, "value", BindConverter.FormatValue(descriptionOfInjury));
                builder.AddAttribute(263, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => descriptionOfInjury = value, descriptionOfInjury));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();

            // Actions
            builder.OpenElement(264, "div");
            builder.AddAttribute(265, "class", "d-flex justify-content-between");
            // Cancel is a plain link, so nothing is copied out of the form. In edit mode the
            // person object stays as it was, because changes reach it only in SavePerson.
            builder.AddMarkupContent(266, "<a class=\"btn btn-outline-light\" href=\"/Projects\">Cancel</a>");
            builder.OpenElement(267, "button");
            builder.AddAttribute(268, "class", "styled-btn");
            // The button's text follows the same mode check as the header, while SavePerson itself
            // picks the update or create branch.
            builder.AddAttribute(269, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SavePerson));
            builder.AddContent(270, _editPerson != null ? "Save Changes" : "Create Person");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Runs once, before the first render. With no current project, the vehicle list is empty
        /// and the page stays in create mode. A PersonId that matches nobody in Current.People also
        /// leaves the form blank and in create mode.
        /// </summary>
        protected override void OnInitialized()
        {
            _vehicles = ProjService.Current?.Vehicles ?? new List<VehicleState>();

            // Both a PersonId and a current project are needed to look for a person to edit.
            // Otherwise the page creates a new person.
            if (PersonId != Guid.Empty && ProjService.Current != null)
            {
                _editPerson = ProjService.Current.People.FirstOrDefault(p => p.Id == PersonId);
                if (_editPerson != null)
                {
                    // Null strings become empty so inputs and selects always get a value.
                    // seatPosition is the one string copied without this.
                    FirstName = _editPerson.FirstName ?? string.Empty;
                    LastName = _editPerson.LastName ?? string.Empty;
                    age = _editPerson.Age;
                    Weight = _editPerson.Weight;
                    PersonType = _editPerson.PersonType ?? string.Empty;
                    seatPosition = _editPerson.SeatPosition;
                    // The vehicle link is loaded even when no dropdown is shown for it, so saving
                    // writes the same id back unchanged.
                    _parentVehicleId = _editPerson.ParentVehicle;
                    address = _editPerson.Address ?? string.Empty;
                    city = _editPerson.City ?? string.Empty;
                    county = _editPerson.County ?? string.Empty;
                    state = _editPerson.State ?? string.Empty;
                    zip = _editPerson.Zip;
                    injury = _editPerson.Injury;
                    typeOfInjury = _editPerson.TypeOfInjury ?? string.Empty;
                    descriptionOfInjury = _editPerson.DescriptionOfInjury ?? string.Empty;
                    seatbeltUsed = _editPerson.SeatbeltUsed;
                    impairment = _editPerson.Impairment ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// Called by the save button. Edit mode updates the existing person and calls
        /// ProjService.SaveCurrent. Create mode fills personState and registers it. Both branches
        /// end by navigating to /Projects.
        /// </summary>
        private void SavePerson()
        {
            // In edit mode the values are written onto the object taken from Current.People. No
            // AddPerson call is made, so the project's people list is not added to.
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
                // The fields are copied before SaveCurrent is called, and navigation comes last.
                // The early return keeps the create branch from also running.
                ProjService.SaveCurrent();
                Navigation.NavigateTo("/Projects");
                return;
            }

            personState.FirstName = FirstName;
            personState.LastName = LastName;
            personState.Weight = Weight;
            personState.PersonType = PersonType;
            // An explicit ProjectId query value wins, then the current project's ProjectId, then
            // Guid.Empty. For example, /CreatePerson with no query while a project is current
            // gives that project's id.
            personState.ParentProject = ProjectId != Guid.Empty ? ProjectId : (ProjService.Current?.ProjectId ?? Guid.Empty);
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

            // The same personState instance goes to peopleService.CreatePerson and
            // ProjService.AddPerson and becomes peopleService.CurrentPerson, in that order.
            peopleService.CreatePerson(personState);
            ProjService.AddPerson(personState);
            peopleService.CurrentPerson = personState;

            Navigation.NavigateTo("/Projects");
        }

        /// <summary>
        /// The select's change value becomes PersonType. A null value becomes an empty string,
        /// which selects the placeholder option again.
        /// </summary>
        private void SelectPersonType(ChangeEventArgs e)
        {
            PersonType = e.Value?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Like SelectPersonType, this stores an empty string for a null value, which the None
        /// option then shows as selected.
        /// </summary>
        private void SelectImpairment(ChangeEventArgs e)
        {
            impairment = e.Value?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// The None option sends "", which fails TryParse and resets the link to Guid.Empty. Any
        /// text that parses as a Guid is stored as the new parent vehicle.
        /// </summary>
        private void OnVehicleChanged(ChangeEventArgs e)
        {
            if (Guid.TryParse(e.Value?.ToString(), out var id))
                _parentVehicleId = id;
            else
                _parentVehicleId = Guid.Empty;
        }

        /// <summary>
        /// Joins the non-blank values among Year, Make and Model with single spaces, keeping that
        /// order. For example, "2018", "Ford" and a blank model give "2018 Ford". If all three are
        /// blank, it falls back to "Vehicle " plus the index given by the render loop.
        /// </summary>
        private string VehicleLabel(VehicleState v, int index)
        {
            var label = string.Join(" ", new[] { v.Year, v.Make, v.Model }.Where(s => !string.IsNullOrWhiteSpace(s)));
            return string.IsNullOrWhiteSpace(label) ? $"Vehicle {index}" : label;
        }
    }
}
