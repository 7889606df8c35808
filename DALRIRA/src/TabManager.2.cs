/*
 * Keeps an ordered list of tab pages and tracks which one is active, raising OnTabsUpdated after
 * adds and removals so subscribers can refresh. A linked child tab is inserted right after its
 * parent and recorded in the parent's ChildPages. Because of that link, removing a page also
 * removes all of its descendants from both lists. ActivatePage only sets the active page and
 * raises no event.
 */
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Linq;

namespace DALRIRA;
using System;


public class TabManager : ITabManager
{
    public event Action OnTabsUpdated;
    private List<TabPage> _pages = new();
   
    
    
    
    private TabPage activePage;

    public bool HasVisibleContent()
    {
        return _pages.Any();
    }
    public void AddTab(TabPage page)
    {
      
        _pages.Add(page);
        
        // The first page added becomes active, and later adds leave the current active page
        // unchanged.
        if(activePage is null)
        {
            activePage = page;
        }

        OnTabsUpdated?.Invoke();
    }

    public void AddLinkedTab(TabPage parent, string title, RenderFragment content)
    {
        var newPage = new TabPage
        {
            Title = title,
            ChildContent = content,
            ParentPage = parent
        
        };
        parent.ChildPages.Add(newPage);
        
        newPage.IsChild = true;
        
        // If the parent is not in the list, IndexOf returns -1 and the child is inserted at index
        // 0.
        int parentIndex = _pages.IndexOf(parent);
        
        _pages.Insert(parentIndex + 1, newPage);
        
        ActivatePage(newPage);
        
        OnTabsUpdated?.Invoke();
    }

    public IEnumerable<TabPage> GetTabs()
    {
        
        return _pages;
    }

    public void ActivatePage(TabPage page)
    {
        
        
        activePage = page;
    }

    public void RemoveTab(TabPage page)
    {
        if (_pages.Contains(page))
        {
            // Remove child pages
            RemoveAllChildPages(page.ChildPages, page);
           
            // Remove the page itself
            _pages.Remove(page);
            
            // This detaches the page from its parent's child list and does nothing for top-level
            // pages.
            page.ParentPage?.ChildPages.Remove(page);
            
            // Handle active page
            if(activePage == page || (activePage != null && !_pages.Contains(activePage)))
            {
                // Falls back to the first remaining page, or null once the list is empty. This
                // also covers an active page that was among the removed descendants.
                activePage = _pages.FirstOrDefault();
            } else if (page.ParentPage != null)
            {
                // Otherwise, closing a child tab moves focus to its parent.
                activePage = page.ParentPage;
            }
        }

        else
        {
            // Asking to remove a page that is not in the list clears the active page.
            activePage = null;
        }
        
        OnTabsUpdated?.Invoke(); 
    }
    
    
    /// <summary>
    /// The walk is depth-first, so each child's subtree is cleared before the child itself is
    /// removed. ToList copies the list because the recursion removes entries from it while looping.
    /// </summary>
    private void RemoveAllChildPages(List<TabPage> pages, TabPage page)
    {
        
        if(pages.Count > 0)
        {
            foreach (var child in pages.ToList())
            {
                RemoveAllChildPages(child.ChildPages, child);
            }
        }
       
            
        if(page.ParentPage!=null)
        {
            _pages.Remove(page);
            page.ParentPage.ChildPages.Remove(page);
        }
        
        
        
    }

    public TabPage GetActivePage()
    {
        return activePage;
    }

}
