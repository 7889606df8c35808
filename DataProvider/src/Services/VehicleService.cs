/*
 * Keeps vehicles in memory keyed by Id and tracks one current vehicle, raising
 * OnChangeCurrentVehicle when it changes or when a vehicle is deleted. SwitchCurrentVehicle moves
 * formulas between vehicles and a SavedVariablesService. First the outgoing vehicle's variables
 * are copied into its Formulas. The service is then cleared and loaded from the incoming vehicle's
 * Formulas.
 */
using DataProvider.Models;
using System.Linq;

namespace DataProvider.Services;

public class VehicleService
{
  private readonly Dictionary<Guid, VehicleState> _vehicleStorage;
  private VehicleState? _currentVehicle;

  public event Action? OnChangeCurrentVehicle;
  public VehicleState? CurrentVehicle
  {
    get
    {
      return _currentVehicle;
    }

    set
    {
      // Assigning the current value again raises no event.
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

  public Dictionary<Guid, VehicleState> GetVehicles()
  {
    // Returns the stored dictionary itself, so changes made by callers change this service's
    // storage.
    return _vehicleStorage;
  }

  public void CreateVehicle(VehicleState vehicle)
  {
    // Dictionary.Add throws ArgumentException if a vehicle with the same Id is already stored.
    _vehicleStorage.Add(vehicle.Id, vehicle);
  }

  public void DeleteVehicle(VehicleState vehicle)
  {
    if(_vehicleStorage.ContainsKey(vehicle.Id))
    {
      _vehicleStorage.Remove(vehicle.Id);
      
      if(CurrentVehicle?.Id == vehicle.Id)
      {
      	// Writes the field and not the property, so only the single notification below fires. It
      	// fires on every successful delete, even when the current vehicle did not change.
      	_currentVehicle = null;
      }
      NotifyCurrentVehicleStateChanged();
    }
  }

  // Sync current vehicle state with the stored version of the state
  public void AttachFormulas(IEnumerable<SavedVariable> vars)
  {
    if (_currentVehicle == null) return;
    // Replaces the whole Formulas list with one converted entry per variable, in the variables'
    // order.
    _currentVehicle.Formulas = vars.Select(v => FormulaIdMap.ToVehicleFormula(v)).ToList();
  }

  public void SwitchCurrentVehicle(VehicleState? newVehicle, SavedVariablesService savedVariables)
  {
    // Save the previous vehicle's state
    // Will modify current vehicle state
    if (_currentVehicle != null)
    {
      AttachFormulas(savedVariables.GetVariables());
    }

    // Clean saved variables storage
    savedVariables.Clear();
    
    // Switch vehicle to new
    CurrentVehicle = newVehicle;

    // Sync SavedVariables with stored state
    if (newVehicle != null && newVehicle.Formulas.Count > 0)
    {
      // A vehicle without formulas leaves the service empty after the Clear above.
      savedVariables.Load(newVehicle.Formulas);
    }
  }

  private void NotifyCurrentVehicleStateChanged() => OnChangeCurrentVehicle?.Invoke();
}
