using DataProvider.Contracts;
using DataProvider.Services;

namespace DALRIRA.Tests.DataProvider;

/// <summary>
/// The fixed data the project wizard offers: built-in templates and the vehicle specs read from the
/// sample CSV shipped in the database's format.
/// </summary>
public class LookupTests
{
    [Fact]
    public void Built_in_templates_cover_the_incident_types()
    {
        var templates = new ProjectTemplateService().GetTemplates();

        Assert.Equal(["rear-end", "head-on", "angle", "sideswipe", "pedestrian", "motorcycle", "rollover", "single-vehicle"], templates.Select(t => t.Id));
        Assert.All(templates, t => Assert.InRange(t.DefaultVehicleCount, 1, 2));
        Assert.All(templates, t => Assert.NotEmpty(t.RecommendedCalculators));
    }

    [Fact]
    public void A_year_make_and_model_lead_to_the_vehicle_spec()
    {
        IVehicleSpecsService specs = new VehicleSpecsService();

        Assert.Contains("Ford", specs.GetMakes(2016));
        Assert.Equal(["Escape", "F-150"], specs.GetModels(2016, "Ford"));
        var spec = specs.GetSpec(2016, "ford", "f-150");
        Assert.NotNull(spec);
        Assert.Equal(("Ford", "F-150", 2015, 2020, "4942", "145.0", "4WD"), (spec.Manufacturer, spec.Model, spec.StartYear, spec.EndYear, spec.CurbWeight, spec.Wheelbase, spec.DriveWheels));
    }

    /// <summary>Year ranges are inclusive at both ends; an unknown make gives nothing.</summary>
    [Theory]
    [InlineData(2013, "Ford", "Escape")]
    [InlineData(2019, "Ford", "Escape,F-150")]
    [InlineData(2020, "Ford", "F-150")]
    [InlineData(2021, "Ford", "")]
    [InlineData(2016, "Yugo", "")]
    public void Models_follow_the_year_range(int year, string make, string models)
    {
        IVehicleSpecsService specs = new VehicleSpecsService();

        Assert.Equal(models.Split(',', StringSplitOptions.RemoveEmptyEntries), specs.GetModels(year, make));
        Assert.Equal(models != "", specs.GetMakes(year).Contains(make));
        Assert.Null(specs.GetSpec(year, make, "GV"));
    }
}
