/*
 * Draws the tab strip and the content area for the tabs held by ITabManager. Each tab's title link
 * activates its page and its X link removes it; both calls go straight to the manager. The
 * component re-renders whenever the manager raises OnTabsUpdated. Below the strip, only the active
 * page's ChildContent is rendered.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Shared
{
    public class TabControl : ComponentBase, IDisposable
    {
        /// <summary>
        /// Running z-index counter that CheckIndex adjusts for each tab before that tab's style is
        /// written.
        /// </summary>
        private int index = 99;
        [Inject]
        private ITabManager TabManager { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "tab-control");
            foreach (var tabPage in TabManager.GetTabs())
            {
                CheckIndex(tabPage);
                __builder.OpenElement(2, "p");
                // For example, the active top-level tab gets "tab active " and an inactive child
                // tab gets "tab  child".
                __builder.AddAttribute(3, "class", "tab " + (tabPage == TabManager.GetActivePage() ? "active" : "") + " " + (tabPage.IsChild ? "child" : ""));
                __builder.AddAttribute(4, "style", "z-index: " + index.ToString());

                __builder.OpenElement(5, "a");
                __builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => TabManager.ActivatePage(tabPage)));
                __builder.AddAttribute(7, "class", "btn tab-link");
                __builder.AddContent(8, tabPage.Title);
                __builder.CloseElement();

                __builder.AddMarkupContent(9, "\r\n            ");
                __builder.OpenElement(10, "a");
                __builder.AddAttribute(11, "class", "tab-close-btn");
                __builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CloseTab(tabPage)));
                __builder.AddContent(13, "X");
                __builder.CloseElement();

                __builder.CloseElement();
            }
            __builder.CloseElement();

            __builder.AddMarkupContent(14, "\r\n\r\n");
            __builder.OpenElement(15, "div");
            __builder.AddAttribute(16, "class", "tab-content");
            // Content is shown only when the manager reports visible content and has an active
            // page; otherwise the placeholder is rendered.
            if (TabManager.HasVisibleContent() && TabManager.GetActivePage() != null)
            {
                __builder.OpenElement(17, "div");
                // Keying by the page makes Blazor rebuild the content subtree when the active page
                // changes, instead of diffing one page's components into another's.
                __builder.SetKey(TabManager.GetActivePage());
                __builder.AddContent(18, TabManager.GetActivePage().ChildContent);
                __builder.CloseElement();
            }
            else
            {
                __builder.AddMarkupContent(19, "<p>No tabs </p>");
            }
            __builder.CloseElement();
        }

        /// <summary>
        /// Top-level tabs raise the counter and child tabs lower it. Starting from 99, a top-level
        /// tab gets 100, then two children get 99 and 98.
        /// </summary>
        private void CheckIndex(TabPage page)
        {
            if (page.IsChild)
                index -= 1;
            else
                index += 1;
        }

        private void CloseTab(TabPage page)
        {
            TabManager.RemoveTab(page);
        }

        /// <summary>
        /// Paired with the unsubscription in Dispose, so the manager stops re-rendering this
        /// component once it is removed.
        /// </summary>
        protected override void OnInitialized()
        {
            TabManager.OnTabsUpdated += StateHasChanged;
        }
        public void Dispose()
        {
            TabManager.OnTabsUpdated -= StateHasChanged;
        }
    }
}
