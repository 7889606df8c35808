/*
 * Contract for listing vehicle makes and models for a year, and for fetching one model's lite
 * spec, which may be null.
 */
using System.Collections.Generic;
using DataProvider.Models;

namespace DataProvider.Contracts;

public interface IVehicleSpecsService
{
    List<string> GetMakes(int year);
    List<string> GetModels(int year, string make);
    VehicleLiteSpec? GetSpec(int year, string make, string model);
}
