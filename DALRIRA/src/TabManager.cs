/*
 * Keeps the app's list of open tabs and which one is active. TabManager holds pages in display
 * order, inserting a linked child directly after its parent and removing a page together with all
 * its descendants. It raises OnTabsUpdated after adds and removals so listeners can re-render.
 * TabService builds a TabPage from a title, content and optional state, activates it, then adds it
 * through ITabManager.
 */
using Microsoft.AspNetCore.Components;
using DALRIRA.Shared;

namespace DALRIRA
{
    public class TabManager : ITabManager
    {
        private List<TabPage> _pages = new();
        private TabPage? activePage;

        public event Action? OnTabsUpdated;

        public bool HasVisibleContent()
        {
            return _pages.Any();
        }

        public void AddTab(TabPage page)
        {
            _pages.Add(page);
            if (activePage == null)
            {
                activePage = page;
            }

            OnTabsUpdated?.Invoke();
        }

        public void AddLinkedTab(TabPage parent, string title, RenderFragment content)
        {
            var childPage = new TabPage
            {
                Title = title,
                ChildContent = content,
                ParentPage = parent
            };

            parent.ChildPages.Add(childPage);
            childPage.IsChild = true;
            var idx = _pages.IndexOf(parent);

            // For pages [A, B], a child of A yields [A, child, B]. A later child of A goes before
            // earlier ones. If the parent is not listed, IndexOf gives -1 and the child lands at
            // index 0.
            _pages.Insert(idx + 1, childPage);

            ActivatePage(childPage);
            OnTabsUpdated?.Invoke();
        }

        public IEnumerable<TabPage> GetTabs() => _pages;

        /// <summary>
        /// This raises no event, so callers must raise OnTabsUpdated themselves or follow with a
        /// call that does.
        /// </summary>
        public void ActivatePage(TabPage page)
        {
            activePage = page;
        }

        public void RemoveTab(TabPage page)
        {
            if (_pages.Contains(page))
            {

                // Descendants are removed first, depth first, before the page itself.
                RemoveAllChildPages(page.ChildPages, page);

                _pages.Remove(page);
                page.ParentPage?.ChildPages.Remove(page);

                // If the active page was removed, the first remaining page becomes active, or null
                // when none is left. Otherwise, removing a child makes its parent active.
                if (activePage == page || (activePage != null && !_pages.Contains(activePage)))
                {
                    activePage = _pages.FirstOrDefault();
                }
                else if (page.ParentPage != null)
                {
                    activePage = page.ParentPage;
                }
            }
            else
            {
                // An unknown page clears the active page, and the event below still fires.
                activePage = null;
            }

            OnTabsUpdated?.Invoke();
        }

        private void RemoveAllChildPages(List<TabPage> pages, TabPage page)
        {
            if (pages.Count > 0)
            {
                // The loop iterates a copy, because the recursion removes children from the list
                // being walked.
                foreach (TabPage childPage in pages.ToList())
                {
                    RemoveAllChildPages(childPage.ChildPages, childPage);
                }
            }

            // Only child pages are removed here. A root page is removed by RemoveTab itself.
            if (page.ParentPage != null)
            {
                _pages.Remove(page);
                page.ParentPage.ChildPages.Remove(page);
            }
        }

        public TabPage? GetActivePage()
        {
            return activePage;
        }
    }

    public class TabService
    {
        private ITabManager tabManager;

        public TabService(ITabManager tabManager)
        {
            this.tabManager = tabManager;
        }

        public void CreateTab(string title, RenderFragment content, Dictionary<string, object>? initialState = null)
        {
            var tab = new TabPage
            {
                Title = title,
                ChildContent = content
            };

            if (initialState != null)
            {
                foreach (var kvp in initialState)
                {
                    tab.TabState[kvp.Key] = kvp.Value;
                }
            }
            // AddTab activates only the first tab, so every new tab is activated here, before
            // AddTab raises the update event.
            tabManager.ActivatePage(tab);
            tabManager.AddTab(tab);
        }
    }
}
