/*
 * Walks the user through entering one person per vehicle occupant, then lets them add more people
 * or finish. Each vehicle's occupant count is expanded into an ordered slot list. A shared index
 * moves through that list as SavePerson appends each filled-in form to StagedPeople, and GoBack
 * removes the latest one. Once every slot is filled, or there are no slots, an options view can
 * add another person or hand control back through the parent's callbacks.
 */
using Microsoft.AspNetCore.Components;
using DataProvider;
using DataProvider.Models;

namespace DALRIRA.Shared.WizardSteps;

public partial class PeopleCreationStep : ComponentBase
{
    [Parameter] public List<PeopleState> StagedPeople { get; set; } = new();
    [Parameter] public List<VehicleState> StagedVehicles { get; set; } = new();
    [Parameter] public EventCallback OnSkip { get; set; }
    [Parameter] public EventCallback OnComplete { get; set; }

    private int _currentSlotIndex;
    private int _subStep;
    private bool _showingOptions;

    // Form fields
    private string _firstName, _lastName, _personType;
    private int _age, _weight, _zip;
    private string _address, _city, _county, _state;
    private bool _injury, _seatbeltUsed;
    private string _typeOfInjury, _descriptionOfInjury, _impairment;
    private string _seatPosition;

    private List<PersonSlot> _personSlots = new();
    private record PersonSlot(VehicleState Vehicle, int VehicleIndex, int SlotNumber);

    /// <summary>
    /// False once the index has passed the last slot, and ActiveSlot is then null.
    /// </summary>
    private bool InSlot => _personSlots.Count > 0 && _currentSlotIndex < _personSlots.Count;
    private PersonSlot ActiveSlot => InSlot ? _personSlots[_currentSlotIndex] : null;

    /// <summary>
    /// Slots are rebuilt on every parameter update, but _currentSlotIndex is kept as it is.
    /// </summary>
    protected override void OnParametersSet()
    {
        // Vehicles with 2 and 1 occupants give three slots: (first vehicle, 1, 1), (first vehicle,
        // 1, 2), (second vehicle, 2, 1). VehicleIndex is 1-based.
        _personSlots = (StagedVehicles ?? Enumerable.Empty<VehicleState>())
            .SelectMany((v, i) => Enumerable.Range(1, v.OccupantCount)
                .Select(n => new PersonSlot(v, i + 1, n)))
            .ToList();
    }

    private void SavePerson()
    {
        var person = new PeopleState
        {
            FirstName = _firstName,
            LastName = _lastName,
            Age = _age,
            Weight = _weight,
            PersonType = _personType,
            Address = _address,
            City = _city,
            County = _county,
            State = _state,
            Zip = _zip,
            Injury = _injury,
            TypeOfInjury = _typeOfInjury,
            DescriptionOfInjury = _descriptionOfInjury,
            SeatbeltUsed = _seatbeltUsed,
            Impairment = _impairment,
            SeatPosition = _seatPosition,
            ParentVehicle = _currentSlotIndex < _personSlots.Count
                ? _personSlots[_currentSlotIndex].Vehicle.Id : Guid.Empty
        };
        StagedPeople.Add(person);
        _subStep++;
        _currentSlotIndex++;

        // The form is left filled while options are shown and is cleared only by AddAnother or
        // GoBack.
        if ((_personSlots.Count > 0 && _currentSlotIndex >= _personSlots.Count)
            || _personSlots.Count == 0)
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

    /// <summary>
    /// Drops the most recently staged person and steps both counters back without going below zero.
    /// The form is cleared rather than refilled with that person's data.
    /// </summary>
    private void GoBack()
    {
        if (StagedPeople.Count > 0)
        {
            StagedPeople.RemoveAt(StagedPeople.Count - 1);
            if (_subStep > 0) _subStep--;
            if (_currentSlotIndex > 0) _currentSlotIndex--;
        }
        _showingOptions = false;
        ResetForm();
    }

    /// <summary>
    /// With nobody staged, the step counts as skipped rather than completed.
    /// </summary>
    private async Task DoneOrSkip()
    {
        if (StagedPeople.Count > 0)
            await OnComplete.InvokeAsync();
        else
            await OnSkip.InvokeAsync();
    }

    private void ResetForm()
    {
        _firstName = _lastName = _personType = null;
        _age = _weight = _zip = 0;
        _address = _city = _county = _state = null;
        _injury = _seatbeltUsed = false;
        _typeOfInjury = _descriptionOfInjury = _impairment = null;
        _seatPosition = null;
    }


    private void OnSeatPositionChanged(ChangeEventArgs e)
    {
        _seatPosition = e.Value?.ToString();
    }

    private string VehicleLabel(VehicleState v, int index)
    {
        // Blank parts are skipped, so Year "2019", a blank Make and Model "Civic" give "2019
        // Civic". If all three are blank, the label falls back to "Vehicle 2" for index 2.
        var parts = new[] { v.Year, v.Make, v.Model }.Where(s => !string.IsNullOrWhiteSpace(s));
        var desc = string.Join(" ", parts);
        return !string.IsNullOrWhiteSpace(desc) ? desc : $"Vehicle {index}";
    }
}
