/*
 * Implements IVehicleSpecsService by passing each call straight to the static
 * VehicleSpecsDatabase, so every instance shares its single lazily loaded data set.
 */
using DataProvider.Contracts;
using DataProvider.Models;

namespace DataProvider.Services;

public class VehicleSpecsService : IVehicleSpecsService
{
  public List<string> GetMakes(int year) => VehicleSpecsDatabase.GetMakes(year);

  public List<string> GetModels(int year, string make) => VehicleSpecsDatabase.GetModels(year, make);

  public VehicleLiteSpec? GetSpec(int year, string make, string model) =>
    VehicleSpecsDatabase.GetSpec(year, make, model);
}
