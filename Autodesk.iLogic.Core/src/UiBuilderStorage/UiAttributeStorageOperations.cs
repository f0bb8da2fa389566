namespace Autodesk.iLogic.Core.UiBuilderStorage
{
    using System;
    using System.Collections.Generic;
    using Autodesk.iLogic.UiBuilderCore.Data;
    using Inventor;

    /// <summary>What changes all the forms of a document at once: a renamed parameter or rule is renamed in each form.</summary>
    public static class UiAttributeStorageOperations
    {
        public static bool HasAnyForms(Document doc) => doc != null && new UiAttributeStorage(doc).ContainsForms;

        public static void RenameParameter(Document doc, string oldName, string newName) =>
            RenameInForms(doc, form => form.RenameParameter(oldName, newName));

        /// <summary>The ids of the forms that named the rule.</summary>
        public static ICollection<Guid> RenameRule(Document doc, string oldName, string newName) =>
            RenameInForms(doc, form => form.RenameRule(oldName, newName));

        private static ICollection<Guid> RenameInForms(Document doc, Func<FormSpecification, bool> rename)
        {
            var changed = new List<Guid>();
            var storage = new UiAttributeStorage(doc);
            foreach (string name in storage.FormNames)
            {
                FormSpecification form = storage.LoadFormSpecification(name);
                if (form != null && rename(form))
                {
                    storage.SaveFormSpecification(form);
                    changed.Add(form.Guid);
                }
            }
            return changed;
        }
    }
}
