/*
 * Builds a tab page from a title and content and copies any initial state entries into its
 * TabState. It then hands the page to the tab manager and makes it active.
 */
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;

namespace DALRIRA;


public class TabService
{
    private ITabManager tabManager;
    public TabService(ITabManager tabManager)
    {
        this.tabManager = tabManager;
    }

    public void CreateTab(string title, RenderFragment content, Dictionary<string, object>? initialState = null)
    {
        var tabPage = new TabPage
        {
            Title = title,
            ChildContent = content
        };

        if (initialState != null)
        {
            foreach (var kvp in initialState)
            {
                // Assigning through the indexer overwrites an existing key instead of throwing.
                tabPage.TabState[kvp.Key] = kvp.Value;
            }
        }
        
        tabManager.AddTab(tabPage);
        // Activating after the add makes the new tab active even when another tab was already
        // active.
        tabManager.ActivatePage(tabPage);
    }
}
