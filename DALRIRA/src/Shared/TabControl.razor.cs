/*
 * Renders the row of open tab headers, a separate ARIA tablist, and the active tab's content, all
 * read from ITabManager on each render. Each header gets ids derived from its position, a z-index
 * that rises for top-level tabs and falls for child tabs, and a close control. Arrow, Home and End
 * keys move between tabs and focus the header through element references captured during
 * rendering. The component re-renders on the manager's OnTabsUpdated event, which it subscribes to
 * in OnInitialized and unsubscribes from in Dispose.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq;
using System.Threading.Tasks;

namespace DALRIRA.Shared
{
    public class TabControl : ComponentBase, IDisposable
    {
        [Inject] private ITabManager TabManager { get; set; } = default!;
        /// <summary>
        /// This is a running z-index, reset to 99 on each render and changed by CheckIndex before
        /// each use. For tabs ordered parent, child, child, parent it gives 100, 99, 98, 99.
        /// </summary>
        private int index = 99;

        /// <summary>
        /// Keyed by TabPage and refilled by the capture on each render. Entries are removed when a
        /// tab is closed.
        /// </summary>
        private Dictionary<TabPage, ElementReference> TabRefs { get; } = new();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "tab-control");

            index = 99;
            int position = 0;
            foreach (var tabPage in TabManager.GetTabs())
            {
                CheckIndex(tabPage);
                bool isActive = tabPage == TabManager.GetActivePage();
                // Ids come from position, not from the tab itself, so closing a tab renumbers
                // every tab after it.
                string tabId = $"tab-{position}";
                string panelId = $"tabpanel-{position}";
                string closeId = $"tab-close-{position}";
                position++;

                builder.OpenElement(2, "div");
                // Keying by TabPage lets Blazor keep each header's DOM element matched to its tab
                // when tabs are added, removed or reordered.
                builder.SetKey(tabPage);
                builder.AddAttribute(3, "class", "tab " + (isActive ? "active" : "") + " " + (tabPage.IsChild ? "child" : ""));
                builder.AddAttribute(4, "style", "z-index: " + index.ToString());

                builder.OpenElement(5, "span");
                builder.AddAttribute(6, "id", tabId);
                builder.AddAttribute(7, "role", "tab");
                builder.AddAttribute(8, "aria-selected", isActive ? "true" : "false");
                // Only the active tab points at a panel, because only the active page's panel is
                // rendered.
                builder.AddAttribute(9, "aria-controls", isActive ? panelId : null);
                builder.AddAttribute(10, "aria-label", tabPage.Title);
                // Only the active tab is in the Tab order. The arrow keys handled in OnTabKeyDown
                // reach the others.
                builder.AddAttribute(11, "tabindex", isActive ? 0 : -1);
                builder.AddAttribute(12, "class", "tab-link");
                builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => TabManager.ActivatePage(tabPage)));
                builder.AddAttribute(14, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e => OnTabKeyDown(e, tabPage)));
                builder.AddElementReferenceCapture(15, el => TabRefs[tabPage] = el);
                builder.AddContent(16, tabPage.Title);
                builder.CloseElement();
                builder.AddMarkupContent(17, "\r\n            ");

                builder.OpenElement(18, "a");
                builder.AddAttribute(19, "id", closeId);
                builder.AddAttribute(20, "class", "tab-close-btn");
                builder.AddAttribute(21, "role", "button");
                builder.AddAttribute(22, "tabindex", "0");
                builder.AddAttribute(23, "aria-label", "Close tab " + tabPage.Title);
                builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CloseTab(tabPage)));
                builder.AddEventStopPropagationAttribute(25, "onclick", true);
                builder.AddAttribute(26, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e => CloseOnSpace(e, tabPage)));
                builder.AddEventStopPropagationAttribute(27, "onkeydown", true);
                builder.AddContent(28, "X");
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.CloseElement();
            builder.AddMarkupContent(29, "\r\n");

            // The tab headers sit in the tab-control div rather than inside this element, so
            // aria-owns lists their ids to attach them to the tablist.
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "role", "tablist");
            builder.AddAttribute(32, "aria-label", "Open calculator tabs");
            builder.AddAttribute(33, "aria-owns", TabIdsAriaOwns());
            builder.CloseElement();
            builder.AddMarkupContent(34, "\r\n\r\n");

            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "tab-content");
            // Content is shown only when the manager reports visible content and there is an
            // active page. Otherwise the placeholder is rendered.
            if (TabManager.HasVisibleContent() && TabManager.GetActivePage() is not null)
            {
                builder.OpenElement(37, "div");
                builder.AddAttribute(38, "role", "tabpanel");
                builder.AddAttribute(39, "id", ActivePanelId());
                builder.AddAttribute(40, "aria-labelledby", ActiveTabId());
                builder.AddAttribute(41, "tabindex", "0");
                // Keying the panel by the active page makes a tab switch replace the panel,
                // instead of reusing one tab's rendered content for another.
                builder.SetKey(TabManager.GetActivePage());
                builder.AddContent(42, TabManager.GetActivePage().ChildContent);
                builder.CloseElement();
            }
            else
            {
                builder.AddMarkupContent(43, "<p>No tabs </p>");
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Checks for if the tab should increment or decrement the z-index
        /// </summary>
        private void CheckIndex(TabPage page)
        {
            // Called once per tab, before that tab's z-index is written.
            if (page.IsChild)
            {
                index--;
            }
            else
            {
                index++;
            }
        }

        private void CloseTab(TabPage page)
        {
            // The manager is updated first, then the captured reference is dropped so no stale
            // element is kept for a closed tab.
            TabManager.RemoveTab(page);
            TabRefs.Remove(page);
        }

        private void CloseOnSpace(KeyboardEventArgs e, TabPage page)
        {
            // Space is accepted by key or by code, and Enter also closes.
            if (e.Key == " " || e.Code == "Space" || e.Key == "Enter")
            {
                CloseTab(page);
            }
        }

        private int ActiveIndex()
        {
            var tabs = TabManager.GetTabs().ToList();
            var active = TabManager.GetActivePage();
            for (int i = 0; i < tabs.Count; i++)
                if (tabs[i] == active) return i;
            // Returns -1 only if the active page is not in the tab list.
            return -1;
        }

        private string ActiveTabId() => $"tab-{ActiveIndex()}";
        private string ActivePanelId() => $"tabpanel-{ActiveIndex()}";
        private string TabIdsAriaOwns()
        {
            int count = TabManager.GetTabs().Count();
            // For three tabs this returns "tab-0 tab-1 tab-2", matching the ids written in
            // BuildRenderTree.
            return string.Join(" ", Enumerable.Range(0, count).Select(i => $"tab-{i}"));
        }

        private async Task OnTabKeyDown(KeyboardEventArgs e, TabPage tabPage)
        {
            var tabs = TabManager.GetTabs().ToList();
            int current = tabs.IndexOf(tabPage);
            if (current == -1) return;

            int target;
            switch (e.Key)
            {
                case "ArrowRight":
                    // Navigation wraps around. With 4 tabs, ArrowRight from index 3 goes to 0, and
                    // ArrowLeft from 0 gives (0 - 1 + 4) % 4 = 3.
                    target = (current + 1) % tabs.Count;
                    break;
                case "ArrowLeft":
                    target = (current - 1 + tabs.Count) % tabs.Count;
                    break;
                case "Home":
                    target = 0;
                    break;
                case "End":
                    target = tabs.Count - 1;
                    break;
                default:
                    return;
            }

            var targetTab = tabs[target];
            TabManager.ActivatePage(targetTab);
            StateHasChanged();
            // Every header is rendered on each pass, so the target's element was already captured
            // on an earlier render and can be focused now.
            if (TabRefs.TryGetValue(targetTab, out var el))
                await el.FocusAsync();
        }

        protected override void OnInitialized()
        {
            // The tab bar re-renders whenever the manager reports a change, and Dispose removes
            // this subscription.
            TabManager.OnTabsUpdated += StateHasChanged;
        }
        
        public void Dispose()
        {
            TabManager.OnTabsUpdated -= StateHasChanged;
        }
    }
}
