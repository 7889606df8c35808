using DataProvider.Models;
using Microsoft.AspNetCore.Components;

namespace DALRIRA.Shared.WizardSteps
{
    /// <summary>
    /// Guided per-person entry step. Consumes vehicle state from the previous step and
    /// creates one person per charted occupant slot (OccupantCount per vehicle).
    /// Supports optional skip.
    /// </summary>
    public partial class PeopleCreationStep
    {
        [Parameter] public EventCallback OnSkip { get; set; }
        [Parameter] public EventCallback OnComplete { get; set; }

        /// <summary>Staged people — parameter so people persist across edits.</summary>
        [Parameter] public List<PeopleState> StagedPeople { get; set; } = new();

        /// <summary>Staged vehicles from the previous step — used to drive the per-occupant slots.</summary>
        [Parameter] public List<VehicleState> StagedVehicles { get; set; } = new();

        // One slot per charted occupant (OccupantCount per vehicle), each tagged with its vehicle index for labeling.
        private record PersonSlot(VehicleState Vehicle, int VehicleIndex, int SlotNumber);
        private List<PersonSlot> _personSlots = new();

        // Walks through _personSlots one person at a time.
        private int _currentSlotIndex = 0;

        private int _subStep = 0;
        private bool _showingOptions = false;

        // Contact fields
        private string? _firstName, _lastName, _personType;
        private int _age, _weight, _zip;
        private string? _address, _city, _county, _state;
        // Incident fields
        private bool _injury, _seatbeltUsed;
        private string? _typeOfInjury, _descriptionOfInjury, _impairment, _seatPosition;

        // True while the current sub-step corresponds to a real charted occupant slot with a vehicle to label.
        private bool InSlot => _personSlots.Count > 0 && _currentSlotIndex < _personSlots.Count;
        private PersonSlot? ActiveSlot => InSlot ? _personSlots[_currentSlotIndex] : null;

        protected override void OnParametersSet()
        {
            // Rebuilt on every parameter set without resetting _currentSlotIndex. Vehicles with
            // OccupantCount 2 and 1 give slots (1,1), (1,2), (2,1), where VehicleIndex is 1-based.
            // An OccupantCount of zero adds no slots, and a negative one makes Enumerable.Range
            // throw.
            _personSlots = (StagedVehicles ?? Enumerable.Empty<VehicleState>())
                .SelectMany((v, i) => Enumerable.Range(1, v.OccupantCount).Select(n => new PersonSlot(v, i + 1, n)))
                .ToList();
        }

        private void SavePerson()
        {
            var person = new PeopleState
            {
                FirstName = _firstName, LastName = _lastName,
                Age = _age, Weight = _weight, PersonType = _personType,
                Address = _address, City = _city, County = _county, State = _state, Zip = _zip,
                Injury = _injury, TypeOfInjury = _typeOfInjury,
                DescriptionOfInjury = _descriptionOfInjury,
                SeatbeltUsed = _seatbeltUsed, Impairment = _impairment,
                SeatPosition = _seatPosition,
                ParentVehicle = _currentSlotIndex < _personSlots.Count
                    ? _personSlots[_currentSlotIndex].Vehicle.Id
                    : Guid.Empty
            };

            StagedPeople.Add(person);
            // _subStep only numbers the "Add Person N" heading.
            _subStep++;
            _currentSlotIndex++;

            // When we've walked every occupant slot, always surface the options
            // screen so the user sees the "done" state with back + complete affordances.
            if (_personSlots.Count > 0 ? _currentSlotIndex >= _personSlots.Count : _personSlots.Count == 0)
            {
                _showingOptions = true;
            }
            else
            {
                ResetForm();
            }
        }

        private void AddAnother()
        {
            _showingOptions = false;
            ResetForm();
        }

        private async Task Complete() => await OnComplete.InvokeAsync();

        private void GoBack()
        {
            if (StagedPeople.Count > 0)
            {
                // Only the last staged person is removed, and the form is cleared rather than
                // refilled with that person's values.
                StagedPeople.RemoveAt(StagedPeople.Count - 1);
                if (_subStep > 0) _subStep--;
                // The slot index is kept at zero or above.
                if (_currentSlotIndex > 0) _currentSlotIndex--;
            }
            _showingOptions = false;
            ResetForm();
        }

        private async Task DoneOrSkip()
        {
            // "Done" completes when anyone is staged; otherwise the step is skipped.
            if (StagedPeople.Count > 0) await OnComplete.InvokeAsync();
            else await OnSkip.InvokeAsync();
        }

        private void ResetForm()
        {
            (_firstName, _lastName) = (null, null);
            // Zero stands for an unfilled number, since the inputs bind to int.
            _age = _weight = _zip = 0;
            _personType = null;
            (_address, _city, _county, _state) = (null, null, null, null);
            _injury = _seatbeltUsed = false;
            (_typeOfInjury, _descriptionOfInjury, _impairment) = (null, null, null);
            _seatPosition = null;
        }

        private void OnSeatPositionChanged(ChangeEventArgs e) => _seatPosition = e.Value?.ToString();

        private string VehicleLabel(VehicleState v, int index)
        {
            var parts = new[] { v.Year, v.Make, v.Model }
                .Where(s => !string.IsNullOrWhiteSpace(s));
            var label = string.Join(" ", parts);
            // Blank parts are dropped, so "2018", "", "Civic" gives "2018 Civic". If all parts are
            // blank, index 2 gives "Vehicle 2".
            return string.IsNullOrWhiteSpace(label) ? $"Vehicle {index}" : label;
        }
    }
}
