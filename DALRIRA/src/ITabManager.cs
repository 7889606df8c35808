/*
 * Declares tab management for TabPage objects: add, remove, activate, list, open linked child tabs
 * with RenderFragment content, and raise an update event.
 */
using DALRIRA.Shared;

namespace DALRIRA;

public interface ITabManager
{
    event Action OnTabsUpdated;

    bool HasVisibleContent();

    void AddTab(TabPage tabPage);

    TabPage GetActivePage();

    IEnumerable<TabPage> GetTabs();

    void ActivatePage(TabPage page);

    void RemoveTab(TabPage page);

    void AddLinkedTab(TabPage parent, string title, Microsoft.AspNetCore.Components.RenderFragment content);

}
