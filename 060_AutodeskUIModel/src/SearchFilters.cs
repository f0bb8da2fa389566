/*
 * Supports text search over UI model items. ProvideSearchContent gathers an item's searchable
 * strings into a SearchableContent. Labels whose template type resolves to EmptyLabel are left
 * out. A filter such as SearchTextFilter then sorts that content into matched, not matched, or not
 * applicable.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows;
using System.Linq;
using System.Windows.Controls;

namespace Autodesk.UIModel
{
    public enum SearchResult { eMatched, eNotMatched, eNotApplicable };
    public interface ISearchFilter
    {
        SearchResult Qualify(SearchableContent searchContent);
    }
    public static class Search_Extentions
    {
        public static SearchableContent ProvideSearchContent(this UIMItem uItem)
        {
            SearchableContent searchContent = new SearchableContent();

            bool requiredSearchContent = true;
            ResourceDictionary resourceDictionary = Module.TemplateResources;
            
            // label item considered as an decoration and therefore does not need to normally appear in search results
            if (uItem.Template != UITemplate.NoTemplate)
            {
                var templateName = uItem.Template.ToString();
                // The UITemplate value's name doubles as the resource key in the shared template
                // dictionary.
                DataTemplate dataTemplate = resourceDictionary[templateName] as DataTemplate;
                
                UIMTemplate.TemplateType templateType;
                // A TemplateType stored on the item wins; only when it is missing is the type
                // registered on the data template used.
                if (!uItem.GetType(out templateType)) UIMTemplate.GetLabelType(dataTemplate, out templateType);
                
                
                // Only EmptyLabel suppresses the item's text; any other resolved type, including
                // the NoLabel default, keeps it searchable.
                if (templateType == UIMTemplate.TemplateType.EmptyLabel) requiredSearchContent = false;                
            }
            // On the other hand, if label item has a text, we need to check that too
            
            if (requiredSearchContent && uItem.Text != null) searchContent.contents.Add(uItem.Text);

            return searchContent;
        }
       
    }
    public class SearchableContent
    {
        /// <summary>
        /// Starts as an empty list, so an item with no text yields content that simply matches
        /// nothing.
        /// </summary>
        public IList<string> contents { get; set; } = new List<string>();

    }
    public class SearchTextFilter : ISearchFilter
    {
        public SearchTextFilter(string searchText)
        {
            searchkey = searchText;
        }
        public string searchkey { get; set; } = string.Empty;
        public SearchResult Qualify(SearchableContent searchContent)
        {
            // An empty key or missing content gives eNotApplicable, a result kept separate from a
            // failed match.
            if (string.IsNullOrEmpty(searchkey) || searchContent == null) return SearchResult.eNotApplicable;

            // The first entry that contains the key returns eMatched, and null entries are
            // skipped. For example, the key "len" matches "Length".
            foreach(var searchText in searchContent.contents)
            {
                // Case is ignored when qualifying
                if (searchText != null && searchText.Contains(searchkey, StringComparison.OrdinalIgnoreCase)) return SearchResult.eMatched;
            }
            // Also reached when contents is empty.
            return SearchResult.eNotMatched;
        }
    }      
}
