/*
 * Renders a formula title with a star button that adds or removes the active tab's page from
 * favorites. The favorite key is the active page's title, or the Title parameter when no page is
 * active. The component subscribes to the favorites-changed event when initialized, so the star's
 * class and tooltip re-render after any toggle, and it unsubscribes on Dispose.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider.Services;

namespace DALRIRA.Shared;

public class FormulaHeading : ComponentBase, IDisposable
{
    [Parameter] public string Title { get; set; } = "";
    [Inject] private IFavoritesService FavoritesService { get; set; } = default!;
    [Inject] private ITabManager TabManager { get; set; } = default!;

    /// <summary>
    /// Read at render time and again on click, so the toggled entry follows whichever tab is active
    /// at the moment of the click.
    /// </summary>
    private string TabTitle => TabManager.GetActivePage()?.Title ?? Title ?? string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var isFavorite = FavoritesService.IsFavorite(TabTitle);

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "heading p-4");
        builder.OpenElement(2, "h3");
        builder.AddContent(3, Title);
        builder.AddMarkupContent(4, "\n        ");
        builder.OpenElement(5, "button");
        // The is-starred class is the only visual difference between the two states, apart from
        // the tooltip.
        builder.AddAttribute(6, "class", "formula-star-btn " + (isFavorite ? "is-starred" : ""));
        builder.AddAttribute(7, "onclick",
            EventCallback.Factory.Create<MouseEventArgs>(this, async () => await FavoritesService.ToggleAsync(TabTitle)));
        builder.AddAttribute(8, "title", isFavorite ? "Remove from favorites" : "Add to favorites");
        builder.AddMarkupContent(9, "\n            &#9733;\n        ");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // Without this subscription, a toggle made by another component would leave this star
        // stale until an unrelated re-render.
        FavoritesService.OnFavoritesChanged += StateHasChanged;
    }

    /// <summary>
    /// Removing the handler keeps the service from holding this disposed component and calling its
    /// StateHasChanged.
    /// </summary>
    public void Dispose()
    {
        FavoritesService.OnFavoritesChanged -= StateHasChanged;
    }
}
