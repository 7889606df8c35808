using Bunit;
using DALRIRA.Pages.Calculators;
using DataProvider.Services;
using Microsoft.AspNetCore.Components.Web;
using static DALRIRA.Tests.UI.CalculatorPageTests;

namespace DALRIRA.Tests.UI;

/// <summary>
/// The calculator pages the row test cannot drive (inputs that compute on key-up), the error paths
/// reached through a select or an added surface, and the friction child tab.
/// </summary>
public class ExistingPageTests
{
    [Fact]
    public void Skid_testing_computes_on_key_up_and_saves()
    {
        using var ctx = new AppTestContext();
        var cut = OpenInTab(ctx, typeof(CoFSkid), "Skid Testing");

        foreach (var (i, text) in new[] { (0, "30"), (1, "40") })
        {
            cut.FindAll("input[inputmode=decimal]")[i].Input(text);
            cut.FindAll("input[inputmode=decimal]")[i].TriggerEvent("onkeyup", new KeyboardEventArgs());
        }

        // f = s² / (30 × d) = 900 / 1200
        Assert.Contains("f = 0.75", Text(cut));
        cut.FindAll("button").First(b => b.TextContent == "Save Variable").Click();
        Assert.Equal(0.75m, Assert.Single(ctx.Get<SavedVariablesService>().GetVariables()).Value);

        // A pasted value brings no key-up: f = 900 / 900
        cut.FindAll("input[inputmode=decimal]")[1].Input("30");
        Assert.Contains("f = 1", Text(cut));
    }

    [Theory]
    [InlineData(typeof(SpeedAir), "Speed Airborne")]
    [InlineData(typeof(SpeedFall), "Speed Fall")]
    [InlineData(typeof(VelocityFall), "Velocity Fall")]
    public void Airborne_page_rejects_a_downhill_takeoff_that_lands_higher(Type page, string title)
    {
        using var ctx = new AppTestContext();
        var cut = OpenInTab(ctx, page, title);

        cut.Find("select[aria-labelledby*=landing]").Change("false");
        cut.Find("select[aria-labelledby*=takeoff]").Change("false");

        Assert.Contains("not physically possible", cut.Find(".calc-error-banner").TextContent);
    }

    [Fact]
    public void Speed_combined_names_the_surface_whose_radicand_is_negative()
    {
        using var ctx = new AppTestContext();
        var cut = OpenInTab(ctx, typeof(SpeedCombined), "Speed Combined");
        TypeInputs(cut, 10m, 1m, 0.5m);

        cut.FindAll("button").First(b => b.TextContent.Contains("Add Another Surface")).Click();
        cut.FindAll("input[inputmode=decimal]")[4].Input("-1");
        cut.FindAll("input[inputmode=decimal]")[3].Input("10");

        // s1 = √(100 + 15) = 10.72, then 10.72² − 30 × 10 × 1 < 0
        Assert.Contains("Surface 2: cannot take the square root", cut.Find(".calc-error-banner").TextContent);
    }

    /// <summary>
    /// The CoFMain tab a page opens as its linked child hands its result back through
    /// CoefficientOfFrictionChanged, and the parent recomputes with it.
    /// </summary>
    [Fact]
    public void CoF_child_tab_writes_its_result_back_into_the_parent()
    {
        using var ctx = new AppTestContext();
        var parent = OpenInTab(ctx, typeof(DistanceSwerve), "Distance to Swerve");
        parent.FindAll("a").First(a => a.TextContent == "Calculate Coefficient of Friction").Click();

        var child = ctx.Get<ITabManager>().GetActivePage();
        Assert.Equal("Distance to Swerve", child.ParentPage?.Title);
        var cof = ctx.Render(child.ChildContent);
        // f = f × n = 0.75 × 1
        cof.FindAll("input[inputmode=decimal]")[1].Input("1");
        cof.FindAll("input[inputmode=decimal]")[0].Input("0.75");
        cof.FindAll("button").First(b => b.TextContent == "Use Solution").Click();

        Assert.Equal("0.75", parent.FindAll("input[inputmode=decimal]")[1].GetAttribute("value"));
        parent.FindAll("input[inputmode=decimal]")[0].Input("30");
        // d = s² / (30 × f) = 900 / 22.5
        Assert.Contains("d = 40", Text(parent));

        // Closing the parent while its child is active closes both, and no removed tab stays active.
        ctx.Get<ITabManager>().RemoveTab(child.ParentPage!);
        Assert.Null(ctx.Get<ITabManager>().GetActivePage());
    }
}
