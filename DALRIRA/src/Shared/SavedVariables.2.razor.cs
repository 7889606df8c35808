/*
 * Renders the saved-solutions panel, grouped by calculator name, and keeps it in step with the
 * shared saved-variables, drag and vehicle services. The list is read fresh from
 * SavedVariablesService on every render. Re-renders are triggered by that service's events and the
 * drag service's OnChange, each routed through InvokeAsync so the render runs on the renderer's
 * dispatcher. Adding or removing an item while a vehicle is selected re-attaches the whole list to
 * that vehicle and schedules a project save. Pressing an item hands its value to
 * VariableDragService, and Open Solution recreates the calculator in a new tab with the item's
 * stored tab state.
 */
using DataProvider.Models;
using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Shared
{
    public class SavedVariables : ComponentBase, IDisposable
    {
        [Inject]
        private ProjectPersistenceService persistence
        {
            get; set;
        }
        [Inject]
        private ProjectsService projService
        {
            get; set;
        }
        [Inject]
        private TabService TabService { get; set; }
        [Inject]
        private VehicleService vehicleService { get; set; }
        [Inject]
        private VariableDragService dragService { get; set; }
        [Inject]
        private SavedVariablesService savedVariables { get; set; }

        /// <summary>
        /// Text of the transient confirmation badge; null means no badge is rendered.
        /// </summary>
        private string? _flashMessage;
        /// <summary>
        /// Timer that clears the badge. Only the latest one is kept, because ShowFlash stops and
        /// disposes any earlier one before creating another.
        /// </summary>
        private System.Timers.Timer? _flashTimer;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "saved-variables-panel");
            __builder.AddMarkupContent(2, "<div class=\"saved-variables-title\">Saved Solutions</div>");
            // This warning matches OnAdded and OnRemoved, which skip attaching and saving when no
            // vehicle is selected.
            if (vehicleService.CurrentVehicle == null)
            {
                __builder.AddMarkupContent(3, "<div class=\"alert alert-warning py-1 px-2 mb-2\" style=\"font-size:0.7rem;\">\r\n            No vehicle selected &mdash; saved solutions will not be attached to a vehicle.\r\n        </div>");
            }

            if (_flashMessage != null)
            {
                __builder.OpenElement(4, "div");
                __builder.AddAttribute(5, "class", "sv-flash-badge");
                __builder.AddContent(6, _flashMessage);
                __builder.CloseElement();
            }

            // Items keep their list order within each group. Groups are sorted with the default
            // string comparer, so a null calculator name sorts first and its header renders empty.
            var groups = savedVariables.GetVariables()
                .GroupBy(v => v.CalculatorName)
                .OrderBy(g => g.Key)
                .ToList();

            if (!groups.Any())
            {
                __builder.AddMarkupContent(7, "<p class=\"saved-empty\">No saved solutions yet.</p>");
            }
            else
            {
                foreach (var group in groups)
                {
                    // Sequence numbers stay fixed per source position even inside loops, because
                    // Blazor's diffing matches elements by these numbers.
                    __builder.OpenElement(8, "div");
                    __builder.AddAttribute(9, "class", "saved-group");

                    __builder.OpenElement(10, "div");
                    __builder.AddAttribute(11, "class", "saved-group-header");
                    __builder.AddContent(12, group.Key);
                    __builder.CloseElement();

                    __builder.AddMarkupContent(13, "\r\n                ");
                    __builder.OpenElement(14, "ul");
                    __builder.AddAttribute(15, "class", "saved-group-items");

                    foreach (var item in group)
                    {
                        // The drag key is compared with Id.ToString(), the same string OnDragStart
                        // passes to StartDrag, so only the item currently being dragged gets the
                        // active class.
                        var isActive = dragService.IsDragging && dragService.CurrentKey == item.Id.ToString();

                        __builder.OpenElement(16, "li");
                        __builder.AddAttribute(17, "class", "variable-item " + (isActive ? "variable-item-active" : ""));
                        // Pressing on an item starts a drag carrying its value; releasing over the
                        // same item ends it.
                        __builder.AddAttribute(18, "onmousedown", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnDragStart(item)));
                        __builder.AddAttribute(19, "onmouseup", EventCallback.Factory.Create<MouseEventArgs>(this, () => dragService.EndDrag()));

                        __builder.OpenElement(20, "span");
                        __builder.AddAttribute(21, "class", "sv-name");
                        __builder.AddContent(22, item.VariableName);
                        __builder.CloseElement();

                        __builder.AddMarkupContent(23, "\r\n                            ");
                        __builder.OpenElement(24, "span");
                        __builder.AddAttribute(25, "class", "sv-value");
                        __builder.AddContent(26, item.Value);
                        __builder.CloseElement();

                        __builder.AddMarkupContent(27, "\r\n                            ");
                        __builder.OpenElement(28, "button");
                        __builder.AddAttribute(29, "class", "sv-remove");
                        __builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => savedVariables.Remove(item.Id)));
                        // Keeps the click from bubbling up to the list item and its ancestors.
                        __builder.AddEventStopPropagationAttribute(31, "onclick", true);
                        __builder.AddMarkupContent(32, "×");
                        __builder.CloseElement();

                        // A null calculator name is looked up as the empty string. The button
                        // appears only when the registry knows the calculator, and OpenSolution
                        // repeats the lookup.
                        if (CalculatorRegistry.ByTitle.ContainsKey(item.CalculatorName ?? ""))
                        {
                            __builder.OpenElement(33, "button");
                            __builder.AddAttribute(34, "class", "sv-open");
                            __builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenSolution(item)));
                            __builder.AddEventStopPropagationAttribute(36, "onclick", true);
                            __builder.AddContent(37, "Open Solution");
                            __builder.CloseElement();
                        }

                        __builder.CloseElement();
                    }

                    __builder.CloseElement();
                    __builder.CloseElement();
                }
            }

            __builder.CloseElement();
        }

        /// <summary>
        /// Every subscription here has a matching unsubscription in Dispose, which must stay in
        /// sync with this list.
        /// </summary>
        protected override void OnInitialized()
        {
            savedVariables.OnChange += Refresh;
            savedVariables.OnVariableAdded += OnAdded;
            savedVariables.OnVariableRemoved += OnRemoved;
            dragService.OnChange += Refresh;
        }

        private void Refresh()
        {
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Attaches the full current list to the vehicle, not just the added item, then schedules a
        /// save of the current project. With no vehicle selected it does nothing, and it only
        /// re-renders through ShowFlash.
        /// </summary>
        private void OnAdded(SavedVariable item)
        {
            if (vehicleService.CurrentVehicle != null)
            {
                vehicleService.AttachFormulas(savedVariables.GetVariables());
                persistence.ScheduleSave(projService.Current);
                ShowFlash($"✓ Attached to {vehicleService.CurrentVehicle.Year} {vehicleService.CurrentVehicle.Make} {vehicleService.CurrentVehicle.Model}");
            }
        }

        /// <summary>
        /// Same re-attach and save as OnAdded, but it re-renders even when no vehicle is selected.
        /// </summary>
        private void OnRemoved()
        {
            if (vehicleService.CurrentVehicle != null)
            {
                vehicleService.AttachFormulas(savedVariables.GetVariables());
                persistence.ScheduleSave(projService.Current);
            }

            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Replacing the old timer means an earlier flash can't clear a newer one early. For
        /// example, a flash at 0 s and another at 1.5 s keep the badge visible until 3.5 s.
        /// </summary>
        private void ShowFlash(string message)
        {
            _flashTimer?.Stop();
            _flashTimer?.Dispose();
            _flashMessage = message;
            InvokeAsync(StateHasChanged);
            // With AutoReset off, the timer fires once after 2000 ms. Elapsed runs on a
            // thread-pool thread, hence InvokeAsync when clearing the badge.
            _flashTimer = new System.Timers.Timer(2000) { AutoReset = false };
            _flashTimer.Elapsed += (_, _) =>
            {
                _flashMessage = null;
                InvokeAsync(StateHasChanged);
            };
            _flashTimer.Start();
        }

        /// <summary>
        /// Unhooks this component from the services' events so they no longer call into it after
        /// removal, and stops any pending badge timer.
        /// </summary>
        public void Dispose()
        {
            savedVariables.OnChange -= Refresh;
            savedVariables.OnVariableAdded -= OnAdded;
            savedVariables.OnVariableRemoved -= OnRemoved;
            dragService.OnChange -= Refresh;
            _flashTimer?.Stop();
            _flashTimer?.Dispose();
        }

        private void OnDragStart(SavedVariable item)
        {
            dragService.StartDrag(item.Id.ToString(), item.Value);
        }

        /// <summary>
        /// Returns silently when the calculator name is unknown to CalculatorRegistry.ByTitle.
        /// </summary>
        private void OpenSolution(SavedVariable item)
        {
            if (!CalculatorRegistry.ByTitle.TryGetValue(item.CalculatorName ?? "", out var calcType))
            {
                return;
            }

            // The fragment instantiates the calculator type with no parameters; the item's
            // TabState is passed to CreateTab alongside it.
            RenderFragment fragment = builder =>
            {
                builder.OpenComponent(0, calcType);
                builder.CloseComponent();
            };
            TabService.CreateTab(item.CalculatorName ?? "Calculator", fragment, item.TabState);
        }
    }
}
