/*
 * Renders a panel of saved variables grouped first by each vehicle in the current project and then
 * by calculator name. From the panel the user can pass a variable to the parent or remove one
 * after a two-step confirmation. The current vehicle's list is read from SavedVariablesService,
 * while other vehicles' lists are rebuilt from their stored formulas on every render. A removal
 * goes through the service, and its OnVariableRemoved event then writes the service's list back
 * onto the current vehicle and schedules a project save. Both service events are subscribed in
 * OnInitialized and released in Dispose.
 */
using System.Linq;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider.Models;
using DataProvider.Services;

namespace DALRIRA.Shared
{
    public class FormulaSuggestionSavedVariables : ComponentBase, IDisposable
    {
        [Inject] private ProjectPersistenceService persistence { get; set; } = default!;
        [Inject] private ProjectsService           projService { get; set; } = default!;
        [Inject] private VehicleService   vehicleService{ get; set; } = default!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = default!;

        /// <summary>
        /// Invoked with the chosen item when its "Add to known variables" button is clicked; the
        /// parent decides what adding means.
        /// </summary>
        [Parameter] public EventCallback<SavedVariable> AddToKnownVariables { get; set; }

        /// <summary>
        /// Id of the one item showing the Remove/Cancel prompt, or null when none is; since there
        /// is a single field, arming another item replaces the earlier prompt.
        /// </summary>
        private Guid? _pendingRemoveId;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence arguments mark source positions for Blazor's diffing, so they stay
            // fixed literals even inside loops, and every repeated element reuses the same
            // numbers.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "saved-variables-panel");
            builder.AddMarkupContent(2, "<div class=\"saved-variables-title\">Saved Variables</div>");

            // The warning only informs, and rendering continues so the variables of every vehicle
            // still show.
            if (vehicleService.CurrentVehicle == null)
            {
                builder.AddMarkupContent(3, "<div class=\"alert alert-warning py-1 px-2 mb-2\" style=\"font-size:0.7rem;\" role=\"status\" aria-live=\"polite\">\n            No vehicle selected. New saves will not be attached to a vehicle.\n        </div>");
            }

            // With no project loaded this falls back to an empty list, which takes the empty-state
            // branch below.
            var vehicles = projService.Current?.Vehicles ?? new List<VehicleState>();
            if (!vehicles.Any())
            {
                builder.AddMarkupContent(4, "<p class=\"saved-empty\">No saved variables yet.</p>");
            }
            else
            {
                foreach (var vehicle in vehicles)
                {
                    // A vehicle is current when its Id matches the selected vehicle's; with no
                    // selection none matches, so every list is rebuilt from stored formulas.
                    bool isCurrent = vehicleService.CurrentVehicle?.Id == vehicle.Id;

                    List<SavedVariable> variables;
                    if (isCurrent)
                    {
                        // The selected vehicle's items come from the service rather than
                        // vehicle.Formulas; OnRemoved copies the service's list back onto the
                        // vehicle after a removal.
                        variables = savedVariables.GetVariables().ToList();
                    }
                    else
                    {
                        // Each id is built by DeriveStableId from the vehicle Id and the formula's
                        // index in the list.
                        variables = vehicle.Formulas
                            .Select((formula, index) => SavedVariablesService.ToSavedVariable(
                                formula, SavedVariablesService.DeriveStableId(vehicle.Id, index)))
                            .ToList();
                    }

                    // Numbers vehicles from 1 by list position, e.g. the first vehicle with Year
                    // 2018, Make Ford and an empty Model gives "Vehicle 1: 2018 Ford " and Trim
                    // drops the trailing space.
                    string heading = $"Vehicle {vehicles.IndexOf(vehicle) + 1}: {vehicle.Year} {vehicle.Make} {vehicle.Model}".Trim();
                    // Groups are ordered by calculator name ascending; items within a group keep
                    // their order from the source list.
                    var groups = variables
                        .GroupBy(v => v.CalculatorName)
                        .OrderBy(g => g.Key)
                        .ToList();

                    builder.OpenElement(5, "div");
                    builder.AddAttribute(6, "class", "saved-vehicle-group");

                    builder.OpenElement(7, "div");
                    builder.AddAttribute(8, "class", "saved-vehicle-header " + (isCurrent ? "is-current" : ""));
                    builder.AddContent(9, heading);
                    if (isCurrent)
                    {
                        builder.AddMarkupContent(10, "<span class=\"saved-vehicle-current-badge\">Current</span>");
                    }
                    builder.CloseElement();

                    // A vehicle with no variables still gets its header, followed by the empty
                    // message.
                    if (!groups.Any())
                    {
                        builder.AddMarkupContent(11, "<p class=\"saved-empty\">No saved variables yet.</p>");
                    }
                    else
                    {
                        foreach (var group in groups)
                        {
                            builder.OpenElement(12, "div");
                            builder.AddAttribute(13, "class", "saved-group");

                            builder.OpenElement(14, "div");
                            builder.AddAttribute(15, "class", "saved-group-header");
                            builder.AddContent(16, group.Key);
                            builder.CloseElement();
                            builder.AddMarkupContent(17, "\n                            ");

                            builder.OpenElement(18, "ul");
                            builder.AddAttribute(19, "class", "saved-group-items");
                            foreach (var item in group)
                            {
                                // Passing isCurrent lets RenderItem offer removal only on the
                                // selected vehicle's items.
                                RenderItem(builder, item, isCurrent);
                            }
                            builder.CloseElement();

                            builder.CloseElement();
                        }
                    }

                    builder.CloseElement();
                }
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Renders one list entry either as a Remove/Cancel prompt, when its id equals
        /// _pendingRemoveId, or as name, value and action buttons.
        /// </summary>
        private void RenderItem(RenderTreeBuilder builder, SavedVariable item, bool isCurrent)
        {
            bool confirming = _pendingRemoveId == item.Id;

            builder.OpenElement(20, "li");
            builder.AddAttribute(21, "class", "variable-item");

            if (confirming)
            {
                builder.OpenElement(22, "div");
                builder.AddAttribute(23, "class", "tps-delete-confirm");

                builder.OpenElement(24, "span");
                builder.AddAttribute(25, "class", "tps-delete-msg");
                builder.AddContent(26, "Remove ");
                builder.AddContent(27, item.VariableName);
                builder.AddContent(28, "?");
                builder.CloseElement();
                builder.AddMarkupContent(29, "\n                                                ");

                builder.OpenElement(30, "button");
                builder.AddAttribute(31, "class", "tps-confirm-yes");
                // ConfirmRemove clears the prompt before asking the service to remove the item.
                builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConfirmRemove(item.Id)));
                builder.AddContent(33, "Remove");
                builder.CloseElement();
                builder.AddMarkupContent(34, "\n                                                ");

                builder.OpenElement(35, "button");
                builder.AddAttribute(36, "class", "tps-confirm-no");
                // Cancel only clears the pending id; a callback bound to this component re-renders
                // it afterwards, so the normal row returns.
                builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _pendingRemoveId = null; }));
                builder.AddContent(38, "Cancel");
                builder.CloseElement();

                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(39, "span");
                builder.AddAttribute(40, "class", "sv-name");
                builder.AddContent(41, item.VariableName);
                builder.CloseElement();
                builder.AddMarkupContent(42, "\n                                            ");

                builder.OpenElement(43, "span");
                builder.AddAttribute(44, "class", "sv-value");
                // G6 shows at most six significant digits, e.g. 12.3456789 displays as 12.3457.
                builder.AddContent(45, item.Value.ToString("G6"));
                builder.CloseElement();

                // Other vehicles' items can be passed to known variables but not removed.
                if (isCurrent)
                {
                    builder.OpenElement(46, "button");
                    builder.AddAttribute(47, "class", "sv-remove");
                    builder.AddAttribute(48, "aria-label", "Remove " + item.VariableName);
                    // The first click only arms the prompt; nothing is removed until Remove is
                    // pressed.
                    builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _pendingRemoveId = item.Id; }));
                    builder.AddMarkupContent(50, "✕");
                    builder.CloseElement();
                }

                builder.OpenElement(51, "button");
                builder.AddAttribute(52, "class", "sv-open");
                builder.AddAttribute(53, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddToKnownVariables.InvokeAsync(item)));
                builder.AddContent(54, "Add to known variables");
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            // These events may be raised outside the renderer's context, so both handlers
            // re-render through InvokeAsync.
            savedVariables.OnChange += Refresh;
            savedVariables.OnVariableRemoved += OnRemoved;
        }

        private void Refresh() => InvokeAsync(StateHasChanged);

        /// <summary>
        /// Clearing the pending id first means the prompt is gone on the re-render that OnRemoved
        /// triggers.
        /// </summary>
        private void ConfirmRemove(Guid id)
        {
            _pendingRemoveId = null;
            savedVariables.Remove(id);
        }

        /// <summary>
        /// Copies the service's list onto the current vehicle and schedules a save of the project,
        /// so the stored formulas match the panel; with no current vehicle it only re-renders.
        /// </summary>
        private void OnRemoved()
        {
            if (vehicleService.CurrentVehicle != null)
            {
                vehicleService.AttachFormulas(savedVariables.GetVariables());
                if (projService.Current != null)
                    persistence.ScheduleSave(projService.Current);
            }
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Unsubscribing stops the service from holding this component and calling into it after it
        /// leaves the page.
        /// </summary>
        public void Dispose()
        {
            savedVariables.OnChange -= Refresh;
            savedVariables.OnVariableRemoved -= OnRemoved;
        }
    }
}
