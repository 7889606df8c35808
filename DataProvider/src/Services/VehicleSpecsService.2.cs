using DataProvider.Contracts;
using DataProvider.Models;

namespace DataProvider.Services;

/// <summary>
/// Vehicle-spec lookup. Thin wrapper over the static <see cref="VehicleSpecsDatabase"/>
/// so the core can consume it through <see cref="IVehicleSpecsService"/>.
/// </summary>
public class VehicleSpecsService : IVehicleSpecsService
{
    /// <summary>
    /// Every call goes straight to the shared static table, so instances hold no state and all of
    /// them see the same data.
    /// </summary>
    public List<string> GetMakes(int year) => VehicleSpecsDatabase.GetMakes(year);
    public List<string> GetModels(int year, string make) => VehicleSpecsDatabase.GetModels(year, make);
    public VehicleLiteSpec? GetSpec(int year, string make, string model) => VehicleSpecsDatabase.GetSpec(year, make, model);
}
