/*
 * Code-behind for a Blazor page where the user enters key/value rows, which are turned into a
 * dictionary of known decimal values kept in an injected FormulaSuggestionState; the formula
 * service then lists the formulas that can run from those values. Editing or removing a row
 * rebuilds the known values, discards earlier results and recomputes that list. Calculating a
 * formula or importing a saved variable adds values to the dictionary, so more formulas can open
 * up. Results can be saved back to the current vehicle and persisted, and the vehicle-change
 * subscription made in OnInitialized is removed in Dispose.
 */
using DataProvider.Models;
using DataProvider.Models.FormulaSuggestion;
using DataProvider.Services;
using DALRIRA.Features.FormulaSuggestion;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALRIRA.Pages
{
    public partial class FormulaSuggestion : ComponentBase, IDisposable
    {
        [Inject] private ProjectPersistenceService     persistence         { get; set; }
        [Inject] private SavedVariablesService         savedVariables      { get; set; }
        [Inject] private VehicleService                vehicleService      { get; set; }
        [Inject] private ProjectsService               ProjService         { get; set; }
        [Inject] private FormulaSuggestionState        State               { get; set; }
        [Inject] private IFormulaSuggestionService     FormulaService      { get; set; }

        /// <summary>
        /// Starts empty so it can be read before OnInitialized replaces it with the service's full
        /// variable list.
        /// </summary>
        private IReadOnlyList<FormulaVariable> _allVariables = Array.Empty<FormulaVariable>();
        /// <summary>
        /// Index of a row awaiting confirmed deletion; ConfirmRemoveRow resets it to null before
        /// removing the row.
        /// </summary>
        private int? _pendingDeleteIdx;

        protected override void OnInitialized()
        {
            _allVariables = FormulaService.GetAllVariables();

            // Re-render whenever the active vehicle changes.
            vehicleService.OnChangeCurrentVehicle += StateHasChanged;
        }

        public void Dispose()
        {
            // Without this, the vehicle service would keep calling StateHasChanged on a component
            // that has been disposed.
            vehicleService.OnChangeCurrentVehicle -= StateHasChanged;
        }

        private void AddRow()
        {
            // A blank row has no key, so RebuildKnownValues would skip it; no rebuild is needed
            // here.
            State.Rows.Add(new FormulaSuggestionState.InputRow("", ""));
        }

        private void ConfirmRemoveRow(int idx)
        {
            _pendingDeleteIdx = null;
            RemoveRow(idx);
        }

        private void RemoveRow(int idx)
        {
            // RemoveAt shifts the indexes of later rows, but the rebuild clears
            // ExpandedDerivations, so no stale index survives.
            State.Rows.RemoveAt(idx);
            RebuildKnownValues();
        }

        private void OnKeyChanged(int idx, string newKey)
        {
            // Rows are records, so the list entry is replaced with an edited copy rather than
            // changed in place.
            State.Rows[idx] = State.Rows[idx] with { Key = newKey };
            RebuildKnownValues();
        }

        private void OnValueChanged(int idx, string raw)
        {
            State.Rows[idx] = State.Rows[idx] with { DisplayValue = raw };
            RebuildKnownValues();
        }

        private void RebuildKnownValues()
        {
            // Blank keys and values that don't parse are skipped, and the last valid row wins for
            // a repeated key: rows ("a","1"), ("a","2"), ("b","x"), ("","3") give {a: 2}.
            State.KnownValues = State.Rows
                .Where(r => !string.IsNullOrWhiteSpace(r.Key) &&
                            decimal.TryParse(r.DisplayValue, out _))
                .GroupBy(r => r.Key)
                .ToDictionary(
                    g => g.Key,
                    g => decimal.Parse(g.Last().DisplayValue));

            // Earlier results came from the old inputs, so they are dropped. Because KnownValues
            // was replaced wholesale, outputs and imported saved variables added to it before are
            // gone as well.
            State.CalculatedResults.Clear();
            State.ExpandedDerivations.Clear();
            State.CalcError = null;
            Recompute();
        }

        private void Recompute()
        {
            // With no known values the service is not called and the list is empty.
            State.Available = State.KnownValues.Count > 0
                ? FormulaService.GetAvailableFormulasWithChainCounts(State.KnownValues).ToList()
                : new List<(FormulaDefinition Formula, int ChainCount)>();
        }

        private void ToggleDerivation(int idx)
        {
            // HashSet.Add returns false when the index is already present, which toggles it off.
            if (!State.ExpandedDerivations.Add(idx))
                State.ExpandedDerivations.Remove(idx);
        }

        private void CalculateFormula(FormulaDefinition definition)
        {
            State.CalcError = null;
            try
            {
                // If Calculate throws, only CalcError changes and the earlier results stay as they
                // were.
                var computed = FormulaService.Calculate(definition, State.KnownValues);
                State.CalculatedResults.Add(computed);
                // The output overwrites any existing value under the same key, including one typed
                // into a row. Recompute is called instead of RebuildKnownValues, so the results
                // gathered so far are kept.
                State.KnownValues[computed.OutputVariableKey] = computed.Result;
                Recompute();
            }
            catch (Exception ex)
            {
                State.CalcError = ex.Message;
            }
        }

        private void SelectCurrentVehicle(ChangeEventArgs e)
        {
            // A value that is not a GUID, such as an empty selection, clears the current vehicle
            // and stores null as the project's last selection.
            if (!Guid.TryParse(e.Value?.ToString(), out var parsedId))
            {
                vehicleService.SwitchCurrentVehicle(null, savedVariables);
                if (ProjService.Current != null)
                {
                    persistence.SetLastSelectedVehicle(ProjService.Current.ProjectId, null);
                    persistence.SaveImmediate(ProjService.Current);
                }
                StateHasChanged();
                return;
            }

            var vehicle = ProjService.Current?.Vehicles.FirstOrDefault(v => v.Id == parsedId);
            // An id missing from the current project's vehicles changes nothing.
            if (vehicle == null) return;

            vehicleService.SwitchCurrentVehicle(vehicle, savedVariables);
            if (ProjService.Current != null)
            {
                persistence.SetLastSelectedVehicle(ProjService.Current.ProjectId, parsedId);
                persistence.SaveImmediate(ProjService.Current);
            }
            StateHasChanged();
        }

        /// <summary>
        /// Adds (or updates) a saved variable as a known input so formulas that
        /// need it become available in Formula Suggestion.
        /// </summary>
        private void AddToKnownVariables(SavedVariable item)
        {
            // The "N" format gives 32 hex digits with no hyphens, so each saved variable gets its
            // own key; a variable already shown among the results is not added twice.
            var savedKey = $"SAVED_{item.Id:N}";

            // If already calculated, don't duplicate.
            if (State.CalculatedResults.Any(r => r.OutputVariableKey == savedKey))
                return;

            // Populate/update input rows from the saved variable.
            var inputKeyValues = SavedVariableKeyMapper.MapInputValues(item.CalculatorName, item.InputValues);
            // Each mapped input updates the row that has its key, otherwise fills the first
            // blank-key row, otherwise appends a new row. KnownValues is written directly rather
            // than rebuilt, so existing results survive.
            foreach (var (inputKey, val) in inputKeyValues)
            {
                var existingIdx = State.Rows.FindIndex(r => r.Key == inputKey);
                if (existingIdx >= 0)
                {
                    State.Rows[existingIdx] = State.Rows[existingIdx] with { DisplayValue = val.ToString() };
                }
                else
                {
                    var emptyIdx = State.Rows.FindIndex(r => string.IsNullOrWhiteSpace(r.Key));
                    if (emptyIdx >= 0)
                        State.Rows[emptyIdx] = new FormulaSuggestionState.InputRow(inputKey, val.ToString());
                    else
                        State.Rows.Add(new FormulaSuggestionState.InputRow(inputKey, val.ToString()));
                }
                State.KnownValues[inputKey] = val;
            }

            // A null step list becomes empty, and steps are numbered from 1 in their stored order.
            var pemdasSteps = (item.Steps ?? new List<DataProvider.Models.FormulaStep>())
                .Select((s, i) => new PemdasStep(i + 1, s.Label, s.Content))
                .ToList();

            // Set only for a calculator name found in the registry; SaveVariable uses it to choose
            // bracket-token input mapping and tab state.
            var tabTitle = item.CalculatorName != null && CalculatorRegistry.ByTitle.ContainsKey(item.CalculatorName)
                ? item.CalculatorName
                : null;

            State.CalculatedResults.Add(new CalculatedFormula
            {
                FormulaName = item.CalculatorName ?? "Saved Variable",
                OutputVariableKey = savedKey,
                OutputDisplayName = item.VariableName ?? "Saved Value",
                OutputUnit = "",
                InputsUsed = inputKeyValues,
                Result = item.Value,
                PemdasSteps = pemdasSteps,
                CalculatorTitle = tabTitle,
            });

            // The value goes in under the unique saved key and, when the mapper returns one, under
            // an engine variable alias so formulas that need it become available.
            State.KnownValues[savedKey] = item.Value;

            var alias = SavedVariableKeyMapper.MapOutputKey(item.CalculatorName);
            if (alias != null)
                State.KnownValues[alias] = item.Value;

            State.CalcError = null;
            Recompute();
            StateHasChanged();
        }

        /// <summary>
        /// Persists the selected calculated result as a SavedVariable on the
        /// current vehicle.
        /// </summary>
        private void SaveVariable(CalculatedFormula result)
        {
            // Without a current vehicle there is nowhere to save the result, so nothing happens.
            if (vehicleService.CurrentVehicle == null)
                return;

            var calcTitle = result.CalculatorTitle;
            // Results with no registered calculator are saved under their formula name.
            var displayName = calcTitle ?? result.FormulaName;

            // Map engine variable keys back to the calculator's bracket-token
            // names.
            var inputValues = calcTitle != null
                ? CalculatorVariableBindings.ToBracketTokenInputValues(calcTitle, result.InputsUsed)
                : result.InputsUsed.ToDictionary(kv => kv.Key, kv => kv.Value.ToString());

            // Converts the result's steps back into the stored step model, keeping label and
            // content.
            var steps = result.PemdasSteps
                             .Select(s => new DataProvider.Models.FormulaStep
                             {
                                 Label   = s.Label,
                                 Content = s.Content
                             })
                             .ToList();

            // Pre-build the TabState dict via the linker.
            var tabState = calcTitle != null
                ? CalculatorLinker.BuildTabState(
                    calcTitle,
                    result.OutputVariableKey,
                    result.InputsUsed,
                    result.Result)
                : null;

            // tabState is null and the input keys are kept as they are whenever calcTitle is null.
            savedVariables.Add(
                displayName,
                result.OutputDisplayName,
                result.Result,
                tabState,
                inputValues,
                steps);

            // Immediately refresh formulas on cards
            vehicleService.AttachFormulas(savedVariables.GetVariables());

            // This uses ScheduleSave, while vehicle selection uses SaveImmediate.
            if (ProjService.Current != null)
                persistence.ScheduleSave(ProjService.Current);
        }
    }
}
