using System.Globalization;
using Bunit;
using DALRIRA.Pages.Calculators;
using DataProvider.Services;
using Bunit.Rendering;
using Microsoft.AspNetCore.Components;

namespace DALRIRA.Tests.UI;

/// <summary>
/// Every calculator page opened in a tab as NavMenu opens it, its inputs typed into its
/// DecimalInput fields (given in field order, typed from the last field to the first, so a divisor
/// is in place before what it divides), its result checked against a value worked out by hand from the
/// formula, then saved through its Save Variable button.
/// </summary>
public class CalculatorPageTests
{
    public static TheoryData<Type, string, decimal[], decimal> Pages => new()
    {
        // d = s² / (30 f) = 900 / 22.5
        { typeof(DistanceSwerve), "Distance to Swerve to Avoid", new[] { 30m, 0.75m }, 40m },
    };

    [Theory, MemberData(nameof(Pages))]
    public void Page_computes_and_saves_its_result(Type page, string title, decimal[] inputs, decimal expected)
    {
        using var ctx = new AppTestContext();
        var cut = OpenInTab(ctx, page, title);

        for (var i = inputs.Length - 1; i >= 0; i--)
            cut.FindAll("input[inputmode=decimal]")[i].Input(inputs[i].ToString(CultureInfo.InvariantCulture));

        Assert.Contains(expected.ToString(CultureInfo.InvariantCulture), Text(cut));
        cut.FindAll("button").First(b => b.TextContent.Contains("Save Variable")).Click();
        var saved = Assert.Single(ctx.Get<SavedVariablesService>().GetVariables());
        Assert.Equal(expected, saved.Value);
        Assert.Equal(title, saved.CalculatorName);
        Assert.NotEmpty(saved.Steps!);
    }

    public static TheoryData<Type, string, decimal[], string> Errors => new()
    {
        { typeof(VelocityKe), "Velocity with KE and Weight", new[] { 100m, 0m }, "Cannot divide by a zero Weight" },
    };

    /// <summary>An input the calc rejects shows the page's message in place of a result.</summary>
    [Theory, MemberData(nameof(Errors))]
    public void Page_shows_its_error_instead_of_a_result(Type page, string title, decimal[] inputs, string message)
    {
        using var ctx = new AppTestContext();
        var cut = OpenInTab(ctx, page, title);

        for (var i = inputs.Length - 1; i >= 0; i--)
            cut.FindAll("input[inputmode=decimal]")[i].Input(inputs[i].ToString(CultureInfo.InvariantCulture));

        Assert.Contains(message, cut.Find(".calc-error-banner").TextContent);
        Assert.DoesNotContain(cut.FindAll("button"), b => b.TextContent.Contains("Save Variable"));
    }

    /// <summary>Creates the tab through TabService, as NavMenu does, and renders its content.</summary>
    internal static IRenderedComponent<ContainerFragment> OpenInTab(AppTestContext ctx, Type page, string title)
    {
        RenderFragment content = b => { b.OpenComponent(0, page); b.CloseComponent(); };
        ctx.Get<TabService>().CreateTab(title, content);
        return ctx.Render(content);
    }

    internal static string Text(IRenderedComponent<ContainerFragment> cut) =>
        string.Join(" ", cut.Nodes.Select(n => n.TextContent));
}
