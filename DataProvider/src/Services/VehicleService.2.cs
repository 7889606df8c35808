/*
 * Keeps vehicles in a dictionary keyed by vehicle ID and tracks a current vehicle.
 * OnChangeCurrentVehicle fires when CurrentVehicle is set to a different value or a stored vehicle
 * is deleted. AttachFormulas rebuilds the current vehicle's formula list from saved variables via
 * FormulaIdMap; nothing here writes to disk.
 */
using DataProvider.Models;

namespace DataProvider.Services;

public class VehicleService
{
    private readonly Dictionary<Guid, VehicleState> _vehicleStorage;

    public event Action? OnChangeCurrentVehicle;

    private VehicleState _currentVehicle = null!;
    public VehicleState CurrentVehicle
    {
        get => _currentVehicle;
        set
        {
            if (_currentVehicle != value)
            {
                _currentVehicle = value;
                NotifyCurrentVehicleStateChanged();
            }
        }
    }

    public VehicleService()
    {
        _vehicleStorage = new Dictionary<Guid, VehicleState>();
    }

    public Dictionary<Guid, VehicleState> GetVehicles() => _vehicleStorage;

    public void CreateVehicle(VehicleState vehicle)
    {
        // Dictionary.Add throws ArgumentException when a vehicle with the same Id is already
        // stored.
        _vehicleStorage.Add(vehicle.Id, vehicle);
    }

    public void DeleteVehicle(VehicleState vehicle)
    {
        if (_vehicleStorage.ContainsKey(vehicle.Id))
        {
            _vehicleStorage.Remove(vehicle.Id);

            if (CurrentVehicle?.Id == vehicle.Id)
                _currentVehicle = null!;

            NotifyCurrentVehicleStateChanged();
        }
    }

    public void AttachFormulas(IEnumerable<SavedVariable> vars)
    {
        if (_currentVehicle == null) return;
        // Replaces the whole list, so formulas absent from vars are dropped; with no current
        // vehicle the call returns early and changes nothing.
        _currentVehicle.Formulas = vars.Select(v => FormulaIdMap.ToVehicleFormula(v)).ToList();
    }

    private void NotifyCurrentVehicleStateChanged() => OnChangeCurrentVehicle?.Invoke();
}
