/*
 * Lets the user pick a built-in or custom project template, start blank, or open a form to create
 * or edit a custom template. Selection, saving, updating and deletion are not carried out here;
 * each goes to the parent through an EventCallback, and the highlighted card and the custom list
 * come only from the parameters the parent supplies. Three private fields hold local UI state:
 * whether the builder form replaces the picker, which custom card is awaiting delete confirmation,
 * and which template is being edited. StartEdit sets the editing field before the builder opens,
 * and HandleBuilderSave reads it to choose between the update and save callbacks, so it must stay
 * set until save or cancel.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DataProvider.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Shared.WizardSteps
{
    public class TemplatePickerStep : ComponentBase
    {
        [Parameter] public IReadOnlyList<ProjectTemplate> Templates      { get; set; } = [];
        [Parameter] public IReadOnlyList<ProjectTemplate> CustomTemplates { get; set; } = [];
        /// <summary>
        /// Cards are matched against this only by Id, so a different instance with the same Id is
        /// still highlighted.
        /// </summary>
        [Parameter] public ProjectTemplate?               SelectedTemplate { get; set; }
        /// <summary>
        /// Invoked with null when the user starts blank, and with the clicked template otherwise.
        /// </summary>
        [Parameter] public EventCallback<ProjectTemplate?>      OnTemplateSelected      { get; set; }
        /// <summary>
        /// Receives only the template's Id string, not the template itself.
        /// </summary>
        [Parameter] public EventCallback<string>                OnDeleteCustomTemplate  { get; set; }
        [Parameter] public EventCallback<ProjectTemplate>       OnCustomTemplateSaved   { get; set; }
        [Parameter] public EventCallback<ProjectTemplate>       OnCustomTemplateUpdated { get; set; }

        /// <summary>
        /// While true, the whole picker is replaced by CustomTemplateBuilderForm.
        /// </summary>
        private bool             _showingBuilder;
        /// <summary>
        /// Holds one Id, so at most one card shows its delete confirmation; pressing delete on
        /// another card moves it there.
        /// </summary>
        private string?          _pendingDeleteId;
        /// <summary>
        /// Set only by StartEdit; a non-null value means the builder was opened to edit and is
        /// passed as ExistingTemplate.
        /// </summary>
        private ProjectTemplate? _editingTemplate;

        /// <summary>
        /// Only forwards the template; clicking an already-selected card raises it again and never
        /// deselects it.
        /// </summary>
        private async Task SelectTemplate(ProjectTemplate template)
        {
            await OnTemplateSelected.InvokeAsync(template);
        }

        private async Task StartBlank()
        {
            await OnTemplateSelected.InvokeAsync(null);
        }

        private void StartEdit(ProjectTemplate template)
        {
            _editingTemplate = template;
            _showingBuilder  = true;
        }

        /// <summary>
        /// Clears the editing template as well, so the next "Create Custom Template" click opens
        /// the builder in create mode rather than with the last edited template.
        /// </summary>
        private void HandleBuilderCancel()
        {
            _showingBuilder  = false;
            _editingTemplate = null;
        }

        /// <summary>
        /// Hides the builder first, then uses _editingTemplate to decide the callback: after
        /// StartEdit the saved form goes to OnCustomTemplateUpdated, and after the create button it
        /// goes to OnCustomTemplateSaved. The field is cleared before invoking so a later create is
        /// not treated as an edit.
        /// </summary>
        private async Task HandleBuilderSave(ProjectTemplate template)
        {
            _showingBuilder = false;
            if (_editingTemplate != null)
            {
                _editingTemplate = null;
                await OnCustomTemplateUpdated.InvokeAsync(template);
            }
            else
            {
                await OnCustomTemplateSaved.InvokeAsync(template);
            }
        }

        /// <summary>
        /// Clears the pending Id before notifying the parent, so the card leaves its confirmation
        /// view whatever the parent does with the Id.
        /// </summary>
        private async Task ConfirmDelete(string id)
        {
            _pendingDeleteId = null;
            await OnDeleteCustomTemplate.InvokeAsync(id);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mb-3");
            // The picker and the builder form are mutually exclusive; only one is rendered inside
            // the outer div.
            if (!_showingBuilder)
            {
                builder.AddMarkupContent(2, "<h5 class=\"text-white mb-1\">Choose a Template</h5>\n        ");
                builder.AddMarkupContent(3, "<p class=\"text-white-50 small mb-4\">Select a crash type to pre-load relevant calculators, or start blank and build your own setup.</p>");

                // Blank project card
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "tps-blank-card mb-4");
                builder.AddAttribute(6, "role", "button");
                builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartBlank));
                builder.AddMarkupContent(8, "<span class=\"tps-title\">Start Blank &mdash; No Template</span>\n            ");
                builder.AddMarkupContent(9, "<p class=\"tps-desc mb-0\">Build your project from scratch without any pre-loaded calculators.</p>");
                builder.CloseElement();

                // Built-in templates
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "row row-cols-1 row-cols-md-2 g-3 mb-4");
                foreach (var template in Templates)
                {
                    // Compared by Id so the highlight follows whatever SelectedTemplate the parent
                    // passes back after selection.
                    var isSelected = SelectedTemplate?.Id == template.Id;

                    builder.OpenElement(12, "div");
                    builder.AddAttribute(13, "class", "col");
                    builder.OpenElement(14, "div");
                    builder.AddAttribute(15, "class", "tps-card " + (isSelected ? "tps-card-selected" : ""));
                    builder.AddAttribute(16, "role", "button");
                    builder.AddAttribute(17, "tabindex", "0");
                    // The lambda captures the foreach variable, which is a fresh variable on each
                    // pass in C#, so each card selects its own template.
                    builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectTemplate(template)));

                    builder.OpenElement(19, "div");
                    builder.AddAttribute(20, "class", "d-flex justify-content-between align-items-start mb-2");
                    builder.OpenElement(21, "span");
                    builder.AddAttribute(22, "class", "tps-title");
                    builder.AddContent(23, template.Name);
                    builder.CloseElement();
                    builder.AddMarkupContent(24, "\n                            ");
                    builder.OpenElement(25, "span");
                    builder.AddAttribute(26, "class", "badge rounded-pill tps-vehicle-badge ms-2 flex-shrink-0");
                    // Pluralizes on exactly 1: one vehicle reads "1 Vehicle", while 0 or 3 read
                    // "Vehicles".
                    builder.AddContent(27, template.DefaultVehicleCount);
                    builder.AddContent(28, " ");
                    builder.AddContent(29, template.DefaultVehicleCount == 1 ? "Vehicle" : "Vehicles");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(30, "\n\n                        ");

                    builder.OpenElement(31, "p");
                    builder.AddAttribute(32, "class", "tps-desc mb-3");
                    builder.AddContent(33, template.Description);
                    builder.CloseElement();
                    builder.AddMarkupContent(34, "\n\n                        ");

                    builder.OpenElement(35, "div");
                    builder.AddAttribute(36, "class", "d-flex flex-wrap gap-1");
                    foreach (var calculator in template.RecommendedCalculators)
                    {
                        builder.OpenElement(37, "span");
                        builder.AddAttribute(38, "class", "tps-chip");
                        builder.AddContent(39, calculator);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();

                // Custom templates
                if (CustomTemplates.Count > 0)
                {
                    builder.AddMarkupContent(40, "<div class=\"tps-custom-header\">Custom Templates</div>\n            ");
                    builder.OpenElement(41, "div");
                    builder.AddAttribute(42, "class", "row row-cols-1 row-cols-md-2 g-3 mb-4");
                    foreach (var template in CustomTemplates)
                    {
                        var isSelected      = SelectedTemplate?.Id == template.Id;
                        // Computed per render and captured by the click handler below, so it
                        // reflects the state at the last render.
                        var isPendingDelete = _pendingDeleteId == template.Id;

                        builder.OpenElement(43, "div");
                        builder.AddAttribute(44, "class", "col");
                        builder.OpenElement(45, "div");
                        builder.AddAttribute(46, "class", "tps-card " + (isSelected ? "tps-card-selected" : ""));
                        builder.AddAttribute(47, "role", "button");
                        builder.AddAttribute(48, "tabindex", "0");
                        // While a card shows its delete confirmation, clicking the card does not
                        // select it.
                        builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                        {
                            if (!isPendingDelete)
                                await SelectTemplate(template);
                        }));

                        builder.OpenElement(50, "div");
                        builder.AddAttribute(51, "class", "d-flex justify-content-between align-items-start mb-2");
                        builder.OpenElement(52, "span");
                        builder.AddAttribute(53, "class", "tps-title");
                        builder.AddContent(54, template.Name);
                        builder.CloseElement();
                        builder.AddMarkupContent(55, "\n                                ");
                        builder.OpenElement(56, "div");
                        builder.AddAttribute(57, "class", "d-flex align-items-center gap-1 ms-2 flex-shrink-0");
                        builder.OpenElement(58, "span");
                        builder.AddAttribute(59, "class", "badge rounded-pill tps-vehicle-badge");
                        builder.AddContent(60, template.DefaultVehicleCount);
                        builder.AddContent(61, " ");
                        builder.AddContent(62, template.DefaultVehicleCount == 1 ? "Vehicle" : "Vehicles");
                        builder.CloseElement();
                        // Edit and delete buttons are hidden during confirmation, leaving only the
                        // Delete and Cancel choices.
                        if (!isPendingDelete)
                        {
                            builder.OpenElement(63, "button");
                            builder.AddAttribute(64, "class", "tps-edit-btn");
                            builder.AddAttribute(65, "title", "Edit template");
                            // Stops the click from bubbling to the card's own onclick; otherwise
                            // pressing edit would also select the template.
                            builder.AddEventStopPropagationAttribute(66, "onclick", true);
                            builder.AddAttribute(67, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { StartEdit(template); }));
                            builder.AddMarkupContent(68, "&#9998;");
                            builder.CloseElement();
                            builder.AddMarkupContent(69, "\n                                        ");
                            builder.OpenElement(70, "button");
                            builder.AddAttribute(71, "class", "tps-delete-btn");
                            builder.AddAttribute(72, "title", "Delete template");
                            builder.AddEventStopPropagationAttribute(73, "onclick", true);
                            // Only marks the card for confirmation; nothing is removed until
                            // ConfirmDelete runs.
                            builder.AddAttribute(74, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _pendingDeleteId = template.Id; }));
                            builder.AddMarkupContent(75, "&#10005;");
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                        builder.CloseElement();

                        if (isPendingDelete)
                        {
                            builder.OpenElement(76, "div");
                            builder.AddAttribute(77, "class", "tps-delete-confirm");
                            // Stops clicks anywhere in the confirmation panel, including its
                            // buttons, from reaching the card.
                            builder.AddEventStopPropagationAttribute(78, "onclick", true);
                            builder.AddMarkupContent(79, "<span class=\"tps-delete-msg\">Delete this template?</span>\n                                    ");
                            builder.OpenElement(80, "button");
                            builder.AddAttribute(81, "class", "tps-confirm-yes");
                            builder.AddAttribute(82, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConfirmDelete(template.Id)));
                            builder.AddContent(83, "Delete");
                            builder.CloseElement();
                            builder.AddMarkupContent(84, "\n                                    ");
                            builder.OpenElement(85, "button");
                            builder.AddAttribute(86, "class", "tps-confirm-no");
                            // Cancel clears only the pending Id; no callback is raised.
                            builder.AddAttribute(87, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _pendingDeleteId = null; }));
                            builder.AddContent(88, "Cancel");
                            builder.CloseElement();
                            builder.CloseElement();
                        }
                        else
                        {
                            builder.OpenElement(89, "p");
                            builder.AddAttribute(90, "class", "tps-desc mb-3");
                            // A blank description falls back to "Custom template" so the card
                            // always has body text.
                            builder.AddContent(91, string.IsNullOrWhiteSpace(template.Description) ? "Custom template" : template.Description);
                            builder.CloseElement();
                            builder.AddMarkupContent(92, "\n                                ");
                            builder.OpenElement(93, "div");
                            builder.AddAttribute(94, "class", "d-flex flex-wrap gap-1");
                            // Custom templates with no calculators show a muted "No calculators"
                            // chip, while built-in cards show nothing in that case.
                            if (template.RecommendedCalculators.Length == 0)
                            {
                                builder.AddMarkupContent(95, "<span class=\"tps-chip tps-chip-muted\">No calculators</span>");
                            }
                            else
                            {
                                foreach (var calculator in template.RecommendedCalculators)
                                {
                                    builder.OpenElement(96, "span");
                                    builder.AddAttribute(97, "class", "tps-chip");
                                    builder.AddContent(98, calculator);
                                    builder.CloseElement();
                                }
                            }
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }

                builder.OpenElement(99, "div");
                builder.AddAttribute(100, "class", "d-flex justify-content-between align-items-center flex-wrap gap-2");
                builder.OpenElement(101, "button");
                builder.AddAttribute(102, "class", "btn btn-outline-light");
                // Opens the builder with _editingTemplate as it stands, which is null after any
                // save or cancel, so the form starts in create mode.
                builder.AddAttribute(103, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _showingBuilder = true; }));
                builder.AddMarkupContent(104, "\n                + Create Custom Template\n            ");
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                // The form reports back only through OnSave and OnCancel, which route to
                // HandleBuilderSave and HandleBuilderCancel to restore the picker.
                builder.OpenComponent<CustomTemplateBuilderForm>(105);
                builder.AddComponentParameter(106, "OnSave", EventCallback.Factory.Create<ProjectTemplate>(this, HandleBuilderSave));
                builder.AddComponentParameter(107, "OnCancel", EventCallback.Factory.Create(this, HandleBuilderCancel));
                // Null here means a new template; after StartEdit it is the template being edited.
                builder.AddComponentParameter(108, "ExistingTemplate", _editingTemplate);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
    }
}
