/*
 * Declares three service contracts. One adds, updates and deletes custom project templates by
 * string id. One tracks favorites by title, with async load and toggle and a change event. One
 * only reads project templates.
 */
using System;
using System.Threading.Tasks;

namespace DataProvider.Services
{
    public interface ICustomTemplateService
    {
        System.Collections.Generic.IReadOnlyList<Models.ProjectTemplate> GetCustomTemplates();
        void AddTemplate(Models.ProjectTemplate template);
        void UpdateTemplate(Models.ProjectTemplate template);
        void DeleteTemplate(string id);
    }

    public interface IFavoritesService
    {
        bool IsFavorite(string title);
        Task ToggleAsync(string title);
        System.Collections.Generic.IEnumerable<string> GetAll();
        Task LoadAsync();
        /// <summary>
        /// The handler takes no arguments, so subscribers must call GetAll or IsFavorite to read
        /// the new state.
        /// </summary>
        event Action OnFavoritesChanged;
    }

    public interface IProjectTemplateService
    {
        System.Collections.Generic.IReadOnlyList<Models.ProjectTemplate> GetTemplates();
    }
}
