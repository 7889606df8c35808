/*
 * A Blazor wizard step where the user picks a built-in or custom project template, starts with no
 * template, or creates, edits or deletes custom templates. The parent owns the template lists and
 * any saving; the component only reports choices through its callbacks. BuildRenderTree shows one
 * of three views, chosen by private fields: the picker grid, an overwrite prompt, or the embedded
 * CustomTemplateBuilderForm. The steps run in a set order. Edit, then the builder saves and the
 * change is staged in _pendingOverwrite. Only after the user confirms does OnCustomTemplateUpdated
 * fire. Deleting works the same way, through _pendingDeleteId and a prompt on the card.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider.Models;

namespace DALRIRA.Shared.WizardSteps
{
    /// <summary>
    /// Renders by hand in BuildRenderTree rather than from markup, so every element and sequence
    /// number below is written out explicitly.
    /// </summary>
    public class TemplatePickerStep : ComponentBase
    {
        /// <summary>
        /// Defaults to an empty array, so the picker loop renders no cards instead of failing when
        /// the parent leaves this unset.
        /// </summary>
        [Parameter] public IReadOnlyList<ProjectTemplate> Templates { get; set; } = Array.Empty<ProjectTemplate>();
        /// <summary>
        /// Cards are highlighted by comparing Id values, not references, so a different instance
        /// with the same Id still shows as selected.
        /// </summary>
        [Parameter] public ProjectTemplate? SelectedTemplate { get; set; }
        /// <summary>
        /// Receives the chosen template, or null when the user picks the blank option.
        /// </summary>
        [Parameter] public EventCallback<ProjectTemplate?> OnTemplateSelected { get; set; }

        // Custom template support
        [Parameter] public IReadOnlyList<ProjectTemplate> CustomTemplates { get; set; } = Array.Empty<ProjectTemplate>();
        /// <summary>
        /// Receives only the Id of the template to delete, and only after the user confirms on the
        /// card.
        /// </summary>
        [Parameter] public EventCallback<string> OnDeleteCustomTemplate { get; set; }
        /// <summary>
        /// Raised for a template built in create mode, that is, when no template was being edited.
        /// </summary>
        [Parameter] public EventCallback<ProjectTemplate> OnCustomTemplateSaved { get; set; }
        /// <summary>
        /// Raised only from ConfirmOverwrite, after the user accepts the overwrite prompt for an
        /// edited template.
        /// </summary>
        [Parameter] public EventCallback<ProjectTemplate> OnCustomTemplateUpdated { get; set; }

        private async Task SelectTemplate(ProjectTemplate template)
            => await OnTemplateSelected.InvokeAsync(template);

        /// <summary>
        /// Null is the signal for a blank project; no card is highlighted for it, because the
        /// highlight only compares template Ids.
        /// </summary>
        private async Task StartBlank()
            => await OnTemplateSelected.InvokeAsync(null);

        /// <summary>
        /// Enter and space activate the div that has role button, the same as a click; all other
        /// keys are ignored.
        /// </summary>
        private async Task OnBlankKeyDown(KeyboardEventArgs e)
        {
            if (e.Key == "Enter" || e.Key == " ")
                await StartBlank();
        }

        private async Task OnCardKeyDown(KeyboardEventArgs e, ProjectTemplate t)
        {
            if (e.Key == "Enter" || e.Key == " ")
                await SelectTemplate(t);
        }

        /// <summary>
        /// isPendingDelete is the value captured when the card was rendered, so while the delete
        /// prompt is open, pressing keys on the card does not select the template.
        /// </summary>
        private async Task OnCustomCardKeyDown(KeyboardEventArgs e, ProjectTemplate t, bool isPendingDelete)
        {
            if ((e.Key == "Enter" || e.Key == " ") && !isPendingDelete)
                await SelectTemplate(t);
        }

        /// <summary>
        /// When true, the picker is replaced by the builder form or, if an edit is staged, by the
        /// overwrite prompt.
        /// </summary>
        private bool _showingBuilder = false;
        /// <summary>
        /// Only one card can show the delete prompt at a time, because there is a single field;
        /// opening another card's prompt replaces it.
        /// </summary>
        private string? _pendingDeleteId = null;
        /// <summary>
        /// When set, the builder runs in edit mode: it is passed as ExistingTemplate, and it makes
        /// HandleBuilderSave stage the result instead of saving it.
        /// </summary>
        private ProjectTemplate? _editingTemplate = null;
        /// <summary>
        /// Holds the edited template while it waits for confirmation; while this is set and the
        /// builder is showing, the prompt is rendered in place of the form.
        /// </summary>
        private ProjectTemplate? _pendingOverwrite = null;

        private void StartEdit(ProjectTemplate t)
        {
            _editingTemplate = t;
            _showingBuilder = true;
        }

        /// <summary>
        /// Clears the edit target as well, so the next Create Custom Template click opens the
        /// builder in create mode rather than still editing.
        /// </summary>
        private void HandleBuilderCancel()
        {
            _showingBuilder = false;
            _editingTemplate = null;
        }

        /// <summary>
        /// In edit mode _showingBuilder stays true, so the next render finds _pendingOverwrite set
        /// and shows the prompt; in create mode the builder closes before the parent is told.
        /// </summary>
        private async Task HandleBuilderSave(ProjectTemplate t)
        {
            if (_editingTemplate != null)
            {
                // Editing: stage for confirmation before overwriting.
                _pendingOverwrite = t;
            }
            else
            {
                _showingBuilder = false;
                await OnCustomTemplateSaved.InvokeAsync(t);
            }
        }

        /// <summary>
        /// The null guard makes a second click after the prompt has already closed do nothing.
        /// State is cleared before the await, so a render during the callback already shows the
        /// picker.
        /// </summary>
        private async Task ConfirmOverwrite()
        {
            if (_pendingOverwrite == null) return;
            var t = _pendingOverwrite;
            _pendingOverwrite = null;
            _editingTemplate = null;
            _showingBuilder = false;
            await OnCustomTemplateUpdated.InvokeAsync(t);
        }

        /// <summary>
        /// Sets the edit target to the staged, edited copy rather than the original, so the builder
        /// reopens with that copy as ExistingTemplate; _showingBuilder stays true.
        /// </summary>
        private void CancelOverwrite()
        {
            _editingTemplate = _pendingOverwrite;
            _pendingOverwrite = null;
        }

        /// <summary>
        /// The prompt is cleared first; the card itself only goes away when the parent removes it
        /// from CustomTemplates.
        /// </summary>
        private async Task ConfirmDelete(string id)
        {
            _pendingDeleteId = null;
            await OnDeleteCustomTemplate.InvokeAsync(id);
        }

        /// <summary>
        /// Sequence numbers are constant literals tied to each call site, and the diff relies on
        /// them; loop iterations reuse the same numbers. Code added here needs new, unique numbers
        /// in source order.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mb-3");

            // Picker view: intro, blank card, built-in grid, optional custom grid and the create
            // button.
            if (!_showingBuilder)
            {
                builder.AddMarkupContent(2, "<h5 class=\"text-white mb-1\">Choose a Template</h5>\n");
                builder.AddMarkupContent(3, "<p class=\"tps-intro small mb-4\">Select a crash type to pre-load relevant calculators, or start blank and build your own setup.</p>");

                // Blank project card
                builder.OpenElement(4, "div");
                // role and tabindex make the div focusable and announced as a button; keyboard
                // activation comes from the onkeydown handler.
                builder.AddAttribute(5, "class", "tps-blank-card mb-4");
                builder.AddAttribute(6, "role", "button");
                builder.AddAttribute(7, "tabindex", "0");
                builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartBlank));
                builder.AddAttribute(9, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnBlankKeyDown));
                builder.AddMarkupContent(10, "<span class=\"tps-title\">Start Blank &mdash; No Template</span>\n");
                builder.AddMarkupContent(11, "<p class=\"tps-desc mb-0\">Build your project from scratch without any pre-loaded calculators.</p>");
                builder.CloseElement();

                // Built-in templates
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "row row-cols-1 row-cols-md-2 g-3 mb-4");
                foreach (var template in Templates)
                {
                    var t = template;
                    // When SelectedTemplate is null, each card's Id is compared against null.
                    bool isSelected = SelectedTemplate?.Id == t.Id;

                    builder.OpenElement(14, "div");
                    builder.AddAttribute(15, "class", "col");

                    builder.OpenElement(16, "div");
                    // Yields "tps-card tps-card-selected" for the chosen card and "tps-card " with
                    // a trailing space for the others.
                    builder.AddAttribute(17, "class", "tps-card " + (isSelected ? "tps-card-selected" : ""));
                    builder.AddAttribute(18, "role", "button");
                    builder.AddAttribute(19, "tabindex", "0");
                    builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectTemplate(t)));
                    builder.AddAttribute(21, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, (KeyboardEventArgs e) => OnCardKeyDown(e, t)));

                    builder.OpenElement(22, "div");
                    builder.AddAttribute(23, "class", "d-flex justify-content-between align-items-start mb-2");
                    builder.OpenElement(24, "span");
                    builder.AddAttribute(25, "class", "tps-title");
                    builder.AddContent(26, t.Name);
                    builder.CloseElement();
                    builder.AddMarkupContent(27, "\n");
                    builder.OpenElement(28, "span");
                    builder.AddAttribute(29, "class", "badge rounded-pill tps-vehicle-badge ms-2 flex-shrink-0");
                    builder.AddContent(30, t.DefaultVehicleCount);
                    builder.AddContent(31, " ");
                    // A count of 1 renders "1 Vehicle"; 0 or 2 render "0 Vehicles" or "2
                    // Vehicles".
                    builder.AddContent(32, t.DefaultVehicleCount == 1 ? "Vehicle" : "Vehicles");
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.AddMarkupContent(33, "\n");
                    builder.OpenElement(34, "p");
                    builder.AddAttribute(35, "class", "tps-desc mb-3");
                    builder.AddContent(36, t.Description);
                    builder.CloseElement();

                    builder.AddMarkupContent(37, "\n");
                    builder.OpenElement(38, "div");
                    builder.AddAttribute(39, "class", "d-flex flex-wrap gap-1");
                    // Built-in cards show one chip per calculator name and no placeholder when the
                    // list is empty, unlike custom cards.
                    foreach (var calculator in t.RecommendedCalculators)
                    {
                        builder.OpenElement(40, "span");
                        builder.AddAttribute(41, "class", "tps-chip");
                        builder.AddContent(42, calculator);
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
                    // The heading and grid appear only when there is at least one custom template.
                    builder.AddMarkupContent(43, "<div class=\"tps-custom-header\">Custom Templates</div>\n");
                    builder.OpenElement(44, "div");
                    builder.AddAttribute(45, "class", "row row-cols-1 row-cols-md-2 g-3 mb-4");
                    foreach (var template in CustomTemplates)
                    {
                        var t = template;
                        bool isSelected = SelectedTemplate?.Id == t.Id;
                        // Decides per card whether to show the delete prompt in place of the
                        // description, chips and action buttons.
                        bool isPendingDelete = _pendingDeleteId == t.Id;

                        builder.OpenElement(46, "div");
                        builder.AddAttribute(47, "class", "col");

                        builder.OpenElement(48, "div");
                        builder.AddAttribute(49, "class", "tps-card " + (isSelected ? "tps-card-selected" : ""));
                        builder.AddAttribute(50, "role", "button");
                        builder.AddAttribute(51, "tabindex", "0");
                        // The click handler closes over isPendingDelete from this render, so a
                        // click on a card with an open prompt does not change the selection.
                        builder.AddAttribute(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                        {
                            if (!isPendingDelete)
                                await SelectTemplate(t);
                        }));
                        builder.AddAttribute(53, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, (KeyboardEventArgs e) => OnCustomCardKeyDown(e, t, isPendingDelete)));

                        builder.OpenElement(54, "div");
                        builder.AddAttribute(55, "class", "d-flex justify-content-between align-items-start mb-2");
                        builder.OpenElement(56, "span");
                        builder.AddAttribute(57, "class", "tps-title");
                        builder.AddContent(58, t.Name);
                        builder.CloseElement();
                        builder.AddMarkupContent(59, "\n");

                        builder.OpenElement(60, "div");
                        builder.AddAttribute(61, "class", "d-flex align-items-center gap-1 ms-2 flex-shrink-0");
                        builder.OpenElement(62, "span");
                        builder.AddAttribute(63, "class", "badge rounded-pill tps-vehicle-badge");
                        builder.AddContent(64, t.DefaultVehicleCount);
                        builder.AddContent(65, " ");
                        builder.AddContent(66, t.DefaultVehicleCount == 1 ? "Vehicle" : "Vehicles");
                        builder.CloseElement();

                        // Edit and delete buttons are hidden while this card's delete prompt is
                        // open, so the only choices left are to confirm or cancel.
                        if (!isPendingDelete)
                        {
                            builder.OpenElement(67, "button");
                            builder.AddAttribute(68, "class", "tps-edit-btn");
                            builder.AddAttribute(69, "title", "Edit template");
                            builder.AddAttribute(70, "aria-label", "Edit template");
                            // Stopping propagation keeps a click or key on this button from
                            // reaching the card's handlers, which would otherwise also select the
                            // template.
                            builder.AddEventStopPropagationAttribute(71, "onclick", true);
                            builder.AddEventStopPropagationAttribute(72, "onkeydown", true);
                            builder.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => StartEdit(t)));
                            builder.AddMarkupContent(74, "&#9998;");
                            builder.CloseElement();

                            builder.AddMarkupContent(75, "\n");
                            builder.OpenElement(76, "button");
                            builder.AddAttribute(77, "class", "tps-delete-btn");
                            builder.AddAttribute(78, "title", "Delete template");
                            builder.AddAttribute(79, "aria-label", "Delete template");
                            builder.AddEventStopPropagationAttribute(80, "onclick", true);
                            builder.AddEventStopPropagationAttribute(81, "onkeydown", true);
                            // Clicking delete only opens the prompt; nothing is removed until
                            // ConfirmDelete runs.
                            builder.AddAttribute(82, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _pendingDeleteId = t.Id; }));
                            builder.AddMarkupContent(83, "&#10005;");
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                        builder.CloseElement();

                        if (isPendingDelete)
                        {
                            builder.OpenElement(84, "div");
                            builder.AddAttribute(85, "class", "tps-delete-confirm");
                            // Clicks inside the prompt stop here, so the card's own handler does
                            // not run alongside Delete or Cancel.
                            builder.AddEventStopPropagationAttribute(86, "onclick", true);
                            builder.AddEventStopPropagationAttribute(87, "onkeydown", true);
                            builder.AddMarkupContent(88, "<span class=\"tps-delete-msg\">Delete this template?</span>\n");

                            builder.OpenElement(89, "button");
                            builder.AddAttribute(90, "class", "tps-confirm-yes");
                            builder.AddAttribute(91, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConfirmDelete(t.Id)));
                            builder.AddContent(92, "Delete");
                            builder.CloseElement();

                            builder.AddMarkupContent(93, "\n");
                            builder.OpenElement(94, "button");
                            builder.AddAttribute(95, "class", "tps-confirm-no");
                            // Closes the prompt without telling the parent; the card goes back to
                            // its normal view on the next render.
                            builder.AddAttribute(96, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _pendingDeleteId = null; }));
                            builder.AddContent(97, "Cancel");
                            builder.CloseElement();

                            builder.CloseElement();
                        }
                        else
                        {
                            builder.OpenElement(98, "p");
                            builder.AddAttribute(99, "class", "tps-desc mb-3");
                            // A null, empty or whitespace-only description is shown as "Custom
                            // template".
                            builder.AddContent(100, string.IsNullOrWhiteSpace(t.Description) ? "Custom template" : t.Description);
                            builder.CloseElement();

                            builder.AddMarkupContent(101, "\n");
                            builder.OpenElement(102, "div");
                            builder.AddAttribute(103, "class", "d-flex flex-wrap gap-1");
                            // An empty list shows a muted "No calculators" chip, so the card
                            // layout stays the same height as cards that have chips.
                            if (t.RecommendedCalculators.Length == 0)
                            {
                                builder.AddMarkupContent(104, "<span class=\"tps-chip tps-chip-muted\">No calculators</span>");
                            }
                            else
                            {
                                foreach (var calculator in t.RecommendedCalculators)
                                {
                                    builder.OpenElement(105, "span");
                                    builder.AddAttribute(106, "class", "tps-chip");
                                    builder.AddContent(107, calculator);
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

                builder.OpenElement(108, "div");
                builder.AddAttribute(109, "class", "d-flex justify-content-between align-items-center flex-wrap gap-2");
                builder.OpenElement(110, "button");
                builder.AddAttribute(111, "class", "btn btn-outline-light");
                // _editingTemplate is null at every point where this button is reachable, so the
                // builder always opens in create mode from here.
                builder.AddAttribute(112, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _showingBuilder = true; }));
                builder.AddMarkupContent(113, "\n+ Create Custom Template\n");
                builder.CloseElement();
                builder.CloseElement();
            }
            else if (_pendingOverwrite != null)
            {
                // Overwrite confirmation for an edited template
                builder.OpenElement(114, "div");
                // Uses the same styling as the delete prompt on the cards.
                builder.AddAttribute(115, "class", "tps-delete-confirm mb-3");
                builder.OpenElement(116, "span");
                builder.AddAttribute(117, "class", "tps-delete-msg");
                builder.AddContent(118, "Overwrite \"");
                // Shows the name from the edited copy, so a renamed template appears here under
                // its new name.
                builder.AddContent(119, _pendingOverwrite.Name);
                builder.AddContent(120, "\" with these changes? This cannot be undone.");
                builder.CloseElement();

                builder.AddMarkupContent(121, "\n");
                builder.OpenElement(122, "button");
                builder.AddAttribute(123, "class", "tps-confirm-yes");
                builder.AddAttribute(124, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmOverwrite));
                builder.AddContent(125, "Overwrite");
                builder.CloseElement();

                builder.AddMarkupContent(126, "\n");
                builder.OpenElement(127, "button");
                builder.AddAttribute(128, "class", "tps-confirm-no");
                builder.AddAttribute(129, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelOverwrite));
                builder.AddContent(130, "Cancel");
                builder.CloseElement();

                builder.CloseElement();
            }
            else
            {
                // Builder view: the form reports back through OnSave and OnCancel, and
                // ExistingTemplate is null for a new template or the template being edited.
                builder.OpenComponent<CustomTemplateBuilderForm>(131);
                builder.AddComponentParameter(132, "OnSave", EventCallback.Factory.Create<ProjectTemplate>(this, HandleBuilderSave));
                // OnCancel uses the non-generic EventCallback, because HandleBuilderCancel takes
                // no arguments.
                builder.AddComponentParameter(133, "OnCancel", EventCallback.Factory.Create(this, HandleBuilderCancel));
                builder.AddComponentParameter(134, "ExistingTemplate", _editingTemplate);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }
    }
}
