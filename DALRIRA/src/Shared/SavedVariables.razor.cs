/*
 * Renders a panel of saved solutions for the current project, grouped first by vehicle and then by
 * calculator name. From the panel the user can pick a value up to paste elsewhere, remove one from
 * the current vehicle after a confirm step, or reopen it in a new calculator tab. The current
 * vehicle's list comes live from SavedVariablesService, while other vehicles' lists are rebuilt
 * from their stored formulas on every render. Service events trigger re-rendering, and on add or
 * remove they reattach the current list to the vehicle and schedule a save. OnInitialized
 * subscribes the handlers and Dispose removes the same ones and stops the flash timer.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider.Models;
using DataProvider.Services;
using System.Linq;
using System.Timers;

namespace DALRIRA.Shared
{
    public class SavedVariables : ComponentBase, IDisposable
    {
        [Inject] private ProjectPersistenceService persistence { get; set; } = default!;
        [Inject] private ProjectsService projService { get; set; } = default!;
        [Inject] private TabService TabService { get; set; } = default!;
        [Inject] private VehicleService vehicleService { get; set; } = default!;
        [Inject] private VariableDragService dragService { get; set; } = default!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = default!;

        // ── Flash message state ──────────────────────────────────────────────
        private string? _flashMessage;
        /// <summary>
        /// At most one timer is live at a time, because ShowFlash stops and disposes the previous
        /// one before it creates the next.
        /// </summary>
        private System.Timers.Timer? _flashTimer;

        // ── Rendering ────────────────────────────────────────────────────────

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed per call site, not per loop pass, because Blazor's diff
            // matches on them. Items repeated in the loops below therefore reuse the same numbers.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "saved-variables-panel");
            builder.AddMarkupContent(2, "<div class=\"saved-variables-title\">Saved Solutions</div>");

            // The warning matches OnAdded, which returns early without a current vehicle, so new
            // saves are not attached to any vehicle.
            if (vehicleService.CurrentVehicle is null)
            {
                builder.AddMarkupContent(3, "<div class=\"alert alert-warning py-1 px-2 mb-2\" style=\"font-size:0.7rem;\" role=\"status\" aria-live=\"polite\">\r\n            No vehicle selected &mdash; saved solutions will not be attached to a vehicle.\r\n        </div>");
            }

            // The badge stays until the 2000 ms timer started in ShowFlash clears _flashMessage.
            if (_flashMessage != null)
            {
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "sv-flash-badge");
                builder.AddAttribute(6, "role", "status");
                builder.AddAttribute(7, "aria-live", "polite");
                builder.AddContent(8, _flashMessage);
                builder.CloseElement();
            }

            // A null project is treated like one with no vehicles, so only the empty message is
            // shown.
            var vehicles = projService.Current?.Vehicles ?? new List<VehicleState>();
            if (!vehicles.Any())
            {
                builder.AddMarkupContent(9, "<p class=\"saved-empty\">No saved solutions yet.</p>");
            }
            else
            {
                foreach (var vehicle in vehicles)
                {
                    bool isCurrent = vehicleService.CurrentVehicle?.Id == vehicle.Id;
                    // For the current vehicle the list is read from the service, so it reflects
                    // live edits. For other vehicles each stored formula is mapped to a
                    // SavedVariable whose id is built from the vehicle id and the formula's
                    // zero-based index, for example index 2 for the third formula.
                    var items = isCurrent
                        ? savedVariables.GetVariables().ToList()
                        : vehicle.Formulas
                            .Select((f, idx) => SavedVariablesService.ToSavedVariable(f, SavedVariablesService.DeriveStableId(vehicle.Id, idx)))
                            .ToList();
                    // The number is the vehicle's 1-based position in the list. Trim drops the
                    // trailing space when the model is empty.
                    string header = $"Vehicle {vehicles.IndexOf(vehicle) + 1}: {vehicle.Year} {vehicle.Make} {vehicle.Model}".Trim();
                    // Items with a null calculator name form their own group, and the default
                    // string ordering sorts that group first.
                    var groups = items.GroupBy(x => x.CalculatorName).OrderBy(g => g.Key).ToList();

                    builder.OpenElement(10, "div");
                    builder.AddAttribute(11, "class", "saved-vehicle-group");

                    builder.OpenElement(12, "div");
                    builder.AddAttribute(13, "class", "saved-vehicle-header " + (isCurrent ? "is-current" : ""));
                    builder.AddContent(14, header);
                    if (isCurrent)
                    {
                        builder.AddMarkupContent(15, "<span class=\"saved-vehicle-current-badge\">Current</span>");
                    }
                    builder.CloseElement();

                    // A vehicle can exist with no formulas, so the empty message is repeated per
                    // vehicle.
                    if (!groups.Any())
                    {
                        builder.AddMarkupContent(16, "<p class=\"saved-empty\">No saved solutions yet.</p>");
                    }
                    else
                    {
                        foreach (var group in groups)
                        {
                            builder.OpenElement(17, "div");
                            builder.AddAttribute(18, "class", "saved-group");

                            builder.OpenElement(19, "div");
                            builder.AddAttribute(20, "class", "saved-group-header");
                            builder.AddContent(21, group.Key);
                            builder.CloseElement();
                            builder.AddMarkupContent(22, "\r\n                            ");

                            builder.OpenElement(23, "ul");
                            builder.AddAttribute(24, "class", "saved-group-items");

                            foreach (var item in group)
                            {
                                // The drag key is the item's id as a string, the same key that
                                // OnDragStart and OnItemKeyDown pass to the drag service, so only
                                // the dragged item is highlighted.
                                bool isActive = dragService.IsDragging && dragService.CurrentKey == item.Id.ToString();
                                // While this item's removal is pending, its name and value row is
                                // replaced by the inline confirm box below.
                                bool isPendingRemove = _pendingRemoveId == item.Id;

                                builder.OpenElement(25, "li");
                                builder.AddAttribute(26, "class", "variable-item " + (isActive ? "variable-item-active" : ""));
                                builder.AddAttribute(27, "tabindex", "0");
                                builder.AddAttribute(28, "role", "button");
                                builder.AddAttribute(29, "aria-pressed", isActive ? "true" : "false");
                                // The label describes the keyboard flow implemented in
                                // OnItemKeyDown, where Enter picks the value up and pressing it
                                // again on the same item drops it.
                                builder.AddAttribute(30, "aria-label", $"{item.VariableName}, value {item.Value}. Press Enter to pick up, then Enter on a field to apply it.");
                                builder.AddAttribute(31, "onmousedown", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnDragStart(item)));
                                // Releasing the mouse over the same item ends the drag, so a plain
                                // click on an item leaves nothing picked up.
                                builder.AddAttribute(32, "onmouseup", EventCallback.Factory.Create<MouseEventArgs>(this, () => dragService.EndDrag()));
                                builder.AddAttribute(33, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e => OnItemKeyDown(e, item)));

                                if (isPendingRemove)
                                {
                                    builder.OpenElement(34, "div");
                                    builder.AddAttribute(35, "class", "tps-delete-confirm");
                                    builder.AddEventStopPropagationAttribute(36, "onclick", true);
                                    // This stops Enter or Space on the confirm buttons from
                                    // bubbling to the list item's key handler, which would
                                    // otherwise start or end a drag.
                                    builder.AddEventStopPropagationAttribute(37, "onkeydown", true);

                                    builder.OpenElement(38, "span");
                                    builder.AddAttribute(39, "class", "tps-delete-msg");
                                    builder.AddContent(40, "Remove ");
                                    builder.AddContent(41, item.VariableName);
                                    builder.AddContent(42, "?");
                                    builder.CloseElement();
                                    builder.AddMarkupContent(43, "\r\n                                                ");

                                    builder.OpenElement(44, "button");
                                    builder.AddAttribute(45, "class", "tps-confirm-yes");
                                    builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConfirmRemove(item.Id)));
                                    builder.AddContent(47, "Remove");
                                    builder.CloseElement();
                                    builder.AddMarkupContent(48, "\r\n                                                ");

                                    builder.OpenElement(49, "button");
                                    builder.AddAttribute(50, "class", "tps-confirm-no");
                                    // Cancel only clears the pending id, and the next render
                                    // restores the normal row.
                                    builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _pendingRemoveId = null; }));
                                    builder.AddContent(52, "Cancel");
                                    builder.CloseElement();

                                    builder.CloseElement();
                                }
                                else
                                {
                                    builder.OpenElement(53, "span");
                                    builder.AddAttribute(54, "class", "sv-name");
                                    builder.AddContent(55, item.VariableName);
                                    builder.CloseElement();
                                    builder.AddMarkupContent(56, "\r\n                                            ");

                                    builder.OpenElement(57, "span");
                                    builder.AddAttribute(58, "class", "sv-value");
                                    builder.AddContent(59, item.Value);
                                    builder.CloseElement();

                                    // Removal goes through the service that holds only the current
                                    // vehicle's list, so other vehicles' items get no remove
                                    // button.
                                    if (isCurrent)
                                    {
                                        builder.OpenElement(60, "button");
                                        builder.AddAttribute(61, "class", "sv-remove");
                                        builder.AddAttribute(62, "aria-label", "Remove " + item.VariableName);
                                        // The first click only arms the confirm box. ConfirmRemove
                                        // does the actual removal.
                                        builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _pendingRemoveId = item.Id; }));
                                        builder.AddEventStopPropagationAttribute(64, "onclick", true);
                                        // Without this, pressing Enter on the button would also
                                        // toggle a drag on the surrounding item.
                                        builder.AddEventStopPropagationAttribute(65, "onkeydown", true);
                                        builder.AddMarkupContent(66, "×");
                                        builder.CloseElement();
                                    }

                                    // The button appears only for calculator names registered in
                                    // CalculatorRegistry. A null name is looked up as an empty
                                    // string.
                                    if (CalculatorRegistry.ByTitle.ContainsKey(item.CalculatorName ?? ""))
                                    {
                                        builder.OpenElement(67, "button");
                                        builder.AddAttribute(68, "class", "sv-open");
                                        builder.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenFormula(item, vehicle)));
                                        builder.AddEventStopPropagationAttribute(70, "onclick", true);
                                        builder.AddEventStopPropagationAttribute(71, "onkeydown", true);
                                        builder.AddContent(72, "Open Formula");
                                        builder.CloseElement();
                                    }
                                }

                                builder.CloseElement();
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

        // ── Lifecycle ────────────────────────────────────────────────────────

        protected override void OnInitialized()
        {
            // Service events may be raised outside this component's dispatcher, which is why
            // Refresh and the other handlers render through InvokeAsync.
            savedVariables.OnChange          += Refresh;
            savedVariables.OnVariableAdded   += OnAdded;
            savedVariables.OnVariableRemoved += OnRemoved;
            dragService.OnChange             += Refresh;
        }

        /// <summary>
        /// StateHasChanged runs through the component's dispatcher. The returned task is not
        /// awaited.
        /// </summary>
        private void Refresh() => InvokeAsync(StateHasChanged);

        // ── Event handlers ───────────────────────────────────────────────────

        private void OnAdded(SavedVariable item)
        {
            // Without a current vehicle nothing is attached, nothing is saved and no flash is
            // shown.
            if (vehicleService.CurrentVehicle is null) return;
            // The whole current list is passed, not just the added item, and then a save is
            // scheduled instead of written at once.
            vehicleService.AttachFormulas(savedVariables.GetVariables());
            persistence.ScheduleSave(projService.Current);
            ShowFlash($"✓ Attached to {vehicleService.CurrentVehicle.Year} {vehicleService.CurrentVehicle.Make} {vehicleService.CurrentVehicle.Model}");
        }

        /// <summary>
        /// Unlike OnAdded, this still redraws when no vehicle is current, so the removed item
        /// disappears either way.
        /// </summary>
        private void OnRemoved()
        {
            if (vehicleService.CurrentVehicle is not null)
            {
                vehicleService.AttachFormulas(savedVariables.GetVariables());
                persistence.ScheduleSave(projService.Current);
            }
            InvokeAsync(StateHasChanged);
        }

        private void ShowFlash(string message)
        {
            // The old timer is stopped first so it cannot clear the new message early. For
            // example, with two adds 1.5 s apart, the badge stays until 2 s after the second add.
            _flashTimer?.Stop();
            _flashTimer?.Dispose();
            _flashMessage = message;
            InvokeAsync(StateHasChanged);

            // With AutoReset off, the timer fires once. Elapsed runs outside the render
            // dispatcher, hence InvokeAsync.
            _flashTimer = new System.Timers.Timer(2000) { AutoReset = false };
            _flashTimer.Elapsed += (_, _) =>
            {
                _flashMessage = null;
                InvokeAsync(StateHasChanged);
            };
            _flashTimer.Start();
        }

        // ── Delete confirmation ───────────────────────────────────────────────

        private Guid? _pendingRemoveId;

        private void ConfirmRemove(Guid id)
        {
            // Clearing the pending id before removal means the next render shows ordinary rows.
            _pendingRemoveId = null;
            savedVariables.Remove(id);
        }

        // ── Cleanup ──────────────────────────────────────────────────────────

        public void Dispose()
        {
            // Removes exactly the handlers added in OnInitialized, so the services stop calling
            // into this component once it is gone.
            savedVariables.OnChange          -= Refresh;
            savedVariables.OnVariableAdded   -= OnAdded;
            savedVariables.OnVariableRemoved -= OnRemoved;
            dragService.OnChange             -= Refresh;
            // Stops a pending flash so its Elapsed handler does not request a render after
            // disposal.
            _flashTimer?.Stop();
            _flashTimer?.Dispose();
        }

        // ── Drag-to-paste ────────────────────────────────────────────────────

        private void OnDragStart(SavedVariable item)
            => dragService.StartDrag(item.Id.ToString(), item.Value);

        private void OnItemKeyDown(KeyboardEventArgs e, SavedVariable item)
        {
            // Only Enter and Space act. Any other key leaves the drag state unchanged.
            if (e.Key != "Enter" && e.Key != " ") return;
            // Pressing the key on the item already being dragged drops it. Pressing it on any
            // other item picks that item up.
            if (dragService.IsDragging &&
                dragService.CurrentKey == item.Id.ToString())
            {
                dragService.EndDrag();
            }
            else
            {
                dragService.StartDrag(item.Id.ToString(), item.Value);
            }
        }

        private void OpenFormula(SavedVariable item, VehicleState vehicle)
        {
            // Opening an item from another vehicle first makes that vehicle current. It then
            // records it as last selected and saves immediately rather than on a schedule.
            if (vehicleService.CurrentVehicle?.Id != vehicle.Id)
            {
                vehicleService.SwitchCurrentVehicle(vehicle, savedVariables);
                if (projService.Current is not null)
                {
                    persistence.SetLastSelectedVehicle(projService.Current.ProjectId, vehicle.Id);
                    persistence.SaveImmediate(projService.Current);
                }
            }

            // If the name is not registered the method returns, but the vehicle switch above has
            // already happened.
            if (!CalculatorRegistry.ByTitle.TryGetValue(item.CalculatorName ?? "", out var calcType))
                return;

            RenderFragment content = builder =>
            {
                // The calculator gets no parameters. A copy of its saved state goes to the tab
                // instead, so the new tab and the saved item never edit the same objects.
                builder.OpenComponent(0, calcType);
                builder.CloseComponent();
            };
            // The tab is titled with the calculator name, or "Calculator" when the name is null.
            TabService.CreateTab(item.CalculatorName ?? "Calculator", content, SavedVariablesService.CopyTabState(item.TabState));
        }
    }
}
