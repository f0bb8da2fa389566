// Stand-in for the CAD host's API: the list of command categories.
namespace Inventor
{
    using System.Collections.Generic;

    public class CommandCategoriesObject : CommandCategories
    {
        private readonly List<CommandCategory> m_categories = new List<CommandCategory>();

        public int Count => m_categories.Count;

        public CommandCategory Add(string DisplayName, string InternalName, object ClientId = null)
        {
            // This stub ignores ClientId, which the host uses to tie the category to an add-in.
            var category = new CommandCategoryObject(DisplayName, InternalName);
            m_categories.Add(category);
            return category;
        }
    }
}
