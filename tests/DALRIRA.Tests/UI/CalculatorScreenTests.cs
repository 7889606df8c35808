/*
 * Drives the calculators page and the formula suggestion page through bUnit, clicking and typing
 * as a user would. It covers opening menu links into tabs, starring a calculator, saving and
 * reopening a variable, following a friction sub-tab after a surface is removed, and chaining
 * formulas with their provenance. The private helpers find elements by CSS selector and visible
 * text, so each step depends on the labels the pages render. Tests that save or read variables
 * first open a project and make its vehicle current, using OpenProject and Button from ScreenTests
 * through the static using.
 */
using Bunit;
using DALRIRA.Pages;
using DataProvider.Models;
using DataProvider.Services;
using static DALRIRA.Tests.UI.ScreenTests;

namespace DALRIRA.Tests.UI;

/// <summary>The calculators page (menu, tabs, saved solutions) and the formula suggestion page.</summary>
public class CalculatorScreenTests
{
    [Fact]
    public void Menu_links_open_tabs_and_closing_one_activates_the_other()
    {
        // Each test builds its own AppTestContext and disposes it at the end.
        using var ctx = new AppTestContext();
        var page = ctx.Render<CalculatorsPage>();

        Open(page, "Speed with KE and Weight");
        Open(page, "Velocity with KE and Weight");
        // Tabs are listed in the order they were opened, and the one opened last becomes active.
        Assert.Equal(new[] { "Speed with KE and Weight", "Velocity with KE and Weight" }, page.FindAll(".tab-link").Select(t => t.TextContent));
        Assert.Equal("Velocity with KE and Weight", page.Find(".tab.active .tab-link").TextContent);
        Assert.Contains("Velocity with KE and Weight", page.Find("[role=tabpanel] h3").TextContent);

        // Closing the active tab moves activation to the remaining tab, and the panel heading
        // follows it.
        page.Find("a[aria-label='Close tab Velocity with KE and Weight']").Click();

        Assert.Equal("Speed with KE and Weight", page.Find(".tab.active .tab-link").TextContent);
        Assert.Contains("Speed with KE and Weight", page.Find("[role=tabpanel] h3").TextContent);
    }

    [Fact]
    public async Task Star_adds_the_calculator_to_favourites()
    {
        using var ctx = new AppTestContext();
        var page = ctx.Render<CalculatorsPage>();
        Open(page, "Speed Combined");

        // The toggle saves the favourites file before its handler completes.
        await page.Find(".formula-star-btn").ClickAsync(new());
        // Expands the favourites menu section so its links are rendered for the check below.
        page.Find(".nav-fav-parent").Click();

        // Both the service and the rendered favourites menu must show the calculator.
        Assert.True(ctx.Get<IFavoritesService>().IsFavorite("Speed Combined"));
        Assert.Contains(page.FindAll("#navsubmenu-favorites .nav-link"), l => l.TextContent == "Speed Combined");
    }

    [Fact]
    public void Saved_variable_is_listed_reopens_its_calculator_and_is_removed_after_asking()
    {
        using var ctx = new AppTestContext();
        var vehicle = new VehicleState { Year = "2018", Make = "Ford", Model = "Escape" };
        // The vehicle sits in an opened project and is made current, which is the state in which
        // its Formulas are later reloaded.
        OpenProject(ctx, vehicle);
        ctx.Get<VehicleService>().CurrentVehicle = vehicle;
        var page = ctx.Render<CalculatorsPage>();
        // Distance to Stop lives under the distance section, so that section's parent link is
        // named instead of the first one.
        Open(page, "Distance to Stop", "[aria-controls=navsubmenu-distance]");
        // Field 1 takes the friction 0.75 and field 0 the speed 45.
        page.FindAll("input[inputmode=decimal]")[1].Input("0.75");
        page.FindAll("input[inputmode=decimal]")[0].Input("45");
        Button(page, "button", "Save Variable").Click();

        // d = S² / (30 f) = 2025 / 22.5
        Assert.Equal("Distance to Stop", page.Find(".saved-group-header").TextContent);
        // The value 2025 / 22.5 = 90 is shown without decimals.
        Assert.Equal("90", page.Find(".sv-value").TextContent);
        // The tab edited after saving: the saved item keeps the inputs it was saved with.
        page.FindAll("input[inputmode=decimal]")[0].Input("60");
        page.Find(".sv-open").Click();
        Assert.Equal("Distance to Stop", page.Find(".tab.active .tab-link").TextContent);
        // Values are read in field order, speed then friction, from the value attributes.
        Assert.Equal(new[] { "45", "0.75" }, page.FindAll("input[inputmode=decimal]").Select(i => i.GetAttribute("value")));
        // The reopened tab edited: it holds its own copy, so the saved item still opens with 45.
        page.FindAll("input[inputmode=decimal]")[0].Input("50");
        page.Find(".sv-open").Click();
        Assert.Equal(new[] { "45", "0.75" }, page.FindAll("input[inputmode=decimal]").Select(i => i.GetAttribute("value")));
        // Rebuilt from the vehicle's stored formulas, as a vehicle switch or the start does.
        ctx.Get<SavedVariablesService>().Load(vehicle.Formulas);
        page.Find(".sv-open").Click();
        Assert.Equal(new[] { "45", "0.75" }, page.FindAll("input[inputmode=decimal]").Select(i => i.GetAttribute("value")));

        // Removal asks first, and the prompt names the variable by its short name.
        page.Find(".sv-remove").Click();
        Assert.Equal("Remove Distance?", page.Find(".tps-delete-msg").TextContent);
        page.Find(".tps-confirm-yes").Click();
        Assert.Empty(page.FindAll(".variable-item"));
        // Both the rendered list and the service must be empty after the confirm.
        Assert.Empty(ctx.Get<SavedVariablesService>().GetVariables());
    }

    /// <summary>
    /// A friction tab keeps writing into its own surface after the user goes back to the parent
    /// tab and deletes an earlier surface.
    /// </summary>
    [Fact]
    public void Friction_tab_follows_its_surface_when_an_earlier_surface_is_deleted()
    {
        using var ctx = new AppTestContext();
        var page = ctx.Render<CalculatorsPage>();
        Open(page, "Speed Combined");
        // Fills the first surface's fields from index 2 down to 0, with 0.5 going into field 2.
        foreach (var (i, text) in new[] { (2, "0.5"), (1, "1"), (0, "10") })
            page.FindAll("[role=tabpanel] input[inputmode=decimal]")[i].Input(text);
        // Two more surfaces make three. The last Calculate link then opens the friction tab titled
        // for Surface 3.
        Button(page, "button", "+ Add Another Surface").Click();
        Button(page, "button", "+ Add Another Surface").Click();
        page.FindAll("a.btn").Where(a => a.TextContent == "Calculate Coefficient of Friction").Last().Click();

        Button(page, ".tab-link", "Speed Combined").Click();
        // The first remove button deletes a surface before Surface 3, so the surface the tab
        // belongs to moves up a place.
        page.FindAll(".btn-remove-row")[0].Click();
        page.Find(".tps-confirm-yes").Click();
        Button(page, ".tab-link", "Coefficient of Friction (Surface 3)").Click();
        // f = f × n = 0.75 × 1
        page.FindAll("[role=tabpanel] input[inputmode=decimal]")[1].Input("1");
        page.FindAll("[role=tabpanel] input[inputmode=decimal]")[0].Input("0.75");
        // Use Solution writes the tab's result back into the parent tab's surface.
        Button(page, "button", "Use Solution").Click();

        Button(page, ".tab-link", "Speed Combined").Click();
        var cofs = page.FindAll("[role=tabpanel] input[aria-label='Coefficient of Friction (decimal)']");
        // Two surfaces remain. One keeps 0.5, and the tab's own surface gets 0.75, which shows the
        // tab tracked its surface rather than its old position.
        Assert.Equal(new[] { "0.5", "0.75" }, cofs.Select(i => i.GetAttribute("value")));
    }

    [Fact]
    public void Formula_suggestion_chains_two_formulas_and_shows_steps_and_provenance()
    {
        using var ctx = new AppTestContext();
        var page = ctx.Render<FormulaSuggestion>();
        // Adds one variable row per pair, picking the key in the newest select and typing the
        // value into the newest input.
        Enter(page, ("DISTANCE", "100"), ("COF", "0.7"));

        Calculate(page, "Speed from Sliding Stop");
        // The conversion runs on the SPEED value the first calculation produced.
        Calculate(page, "Convert Speed to Velocity (mph - ft/s)");

        // S = √(30 × 100 × 0.7) = √2100, cut to 45.82; V = 45.82 × 88/60 = 67.2026…, cut to 67.20
        var card = page.FindAll(".fs-result-card")[1];
        Assert.Equal("Velocity = 67.2 ft/s", card.QuerySelector(".fs-result-value")!.TextContent);
        // The step line shows the factor 88/60 cut to 1.466.
        Assert.Contains(card.QuerySelectorAll(".formula-box"), s => s.TextContent == "V = 45.82 × 1.466");
        card.QuerySelector(".fs-derivation-toggle")!.Click();
        var tree = page.FindAll(".fs-result-card")[1].QuerySelector(".prov-tree")!;
        Assert.Contains("from Speed from Sliding Stop", tree.TextContent);
        // Exactly two items must sit at the second nesting level of the derivation tree.
        Assert.Equal(2, tree.QuerySelectorAll(".prov-list .prov-list .prov-item").Length);
    }

    [Fact]
    public void Provenance_names_no_formula_for_an_input_a_later_value_overwrote()
    {
        using var ctx = new AppTestContext();
        var vehicle = new VehicleState();
        OpenProject(ctx, vehicle);
        ctx.Get<VehicleService>().CurrentVehicle = vehicle;
        // Stores a saved speed of 35 on the current vehicle, so the page's saved-variables panel
        // lists it.
        ctx.Get<SavedVariablesService>().Add("Speed Sliding To Stop", "Speed", 35m);
        var page = ctx.Render<FormulaSuggestion>();
        Enter(page, ("DISTANCE", "100"), ("COF", "0.7"));

        // The saved speed, added after the calculated 45.82, overwrites SPEED with 35.
        Calculate(page, "Speed from Sliding Stop");
        // Opening the saved entry puts 35 into SPEED on this page.
        page.Find(".saved-variables-panel .sv-open").Click();
        Calculate(page, "Convert Speed to Velocity (mph - ft/s)");

        // The derivation of the card at index 2 is the one produced by the conversion in this
        // sequence.
        page.FindAll(".fs-result-card")[2].QuerySelector(".fs-derivation-toggle")!.Click();
        var tree = page.FindAll(".fs-result-card")[2].QuerySelector(".prov-tree")!;
        Assert.Contains("= 35", tree.TextContent);
        // With SPEED taken from a saved entry, no item in the tree names a source formula.
        Assert.Empty(tree.QuerySelectorAll(".prov-source"));
    }

    /// <summary>
    /// Each pair adds a row and fills the last one, so rows follow the argument order.
    /// </summary>
    private static void Enter(IRenderedComponent<FormulaSuggestion> page, params (string Key, string Value)[] variables)
    {
        foreach (var (key, value) in variables)
        {
            page.Find(".fs-add-btn").Click();
            page.FindAll("select.fs-variable-select").Last().Change(key);
            page.FindAll(".fs-value-input").Last().Input(value);
        }
    }

    /// <summary>Opens the link from its menu section, the first one unless another is named.</summary>
    private static void Open<T>(IRenderedComponent<T> page, string title, string section = "") where T : Microsoft.AspNetCore.Components.IComponent
    {
        // Excludes the favourites parent. With an empty section this matches the first section
        // link, and otherwise the section selector is appended to narrow it.
        var parent = page.Find("a.nav-link.parent:not(.nav-fav-parent)" + section);
        // Clicks only when the section is collapsed, since a click on an open section would close
        // it.
        if (parent.GetAttribute("aria-expanded") == "false") parent.Click();
        // Matches the trimmed link text exactly and throws if no link has that title.
        page.FindAll("a.nav-link").First(a => a.TextContent.Trim() == title).Click();
    }

    /// <summary>
    /// Picks the first card whose name matches exactly. The null-forgiving lookups throw if the
    /// card or its button is absent.
    /// </summary>
    private static void Calculate(IRenderedComponent<FormulaSuggestion> page, string formula) =>
        page.FindAll(".fs-formula-card").First(c => c.QuerySelector(".fs-formula-name")!.TextContent == formula)
            .QuerySelector(".fs-calc-btn")!.Click();
}
