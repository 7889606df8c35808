/*
 * Declares tab management over TabPage items: add, link, activate, remove and list tabs, plus an
 * OnTabsUpdated event for subscribers.
 */
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;

namespace DALRIRA
{
    public interface ITabManager
    {
        event Action OnTabsUpdated;

        bool HasVisibleContent();
        void AddTab(TabPage tabPage);
        TabPage GetActivePage();
        IEnumerable<TabPage> GetTabs();
        void ActivatePage(TabPage page);
        void RemoveTab(TabPage page);
        void AddLinkedTab(TabPage parent, string title, RenderFragment content);
    }
}
