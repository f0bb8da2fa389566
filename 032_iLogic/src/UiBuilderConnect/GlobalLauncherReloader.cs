/*
 * Brings the launcher form's buttons in line with the forms held in file storage, then hands the
 * storage to a reload callback. Reload gathers every form button in the launcher by walking nested
 * containers. It removes buttons whose form is no longer stored and adds a button for each stored
 * form that lacks one. Names are matched without regard to case.
 */
using Autodesk.iLogic.Core.UiBuilderStorage;
using Autodesk.iLogic.UiBuilder;
using Autodesk.iLogic.UiBuilderCore.Storage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace iLogic.UiBuilderConnect
{
    internal class GlobalLauncherReloader
    {
        UiFileStorage fileStorage = null;
        FormImplementation launcherSpec = null;
        Action<UiStorage> launcherReloader = null;

        internal GlobalLauncherReloader(UiFileStorage fileStorage, FormImplementation launcherSpec, Action<UiStorage> launcherReloader)
        {
            this.fileStorage = fileStorage;
            this.launcherSpec = launcherSpec;
            this.launcherReloader = launcherReloader;
        }

        internal void Reload()
        {
            var formButtonsInLauncher = GetFormButtonsInLauncher();
            var uiFormNames = fileStorage.FormNames;
            int changes = 0;
            foreach (var formButtonName in formButtonsInLauncher.Keys)
            {
                // For example, with stored forms "Main" and "Settings" and buttons "main" and
                // "Old", only "Old" is removed here.
                if (!uiFormNames.Contains(formButtonName, StringComparer.OrdinalIgnoreCase))
                {
                    launcherSpec.Remove(formButtonsInLauncher[formButtonName]);
                    changes++;
                }
            }
            foreach (var uiFormName in uiFormNames)
            {
                if (!formButtonsInLauncher.ContainsKey(uiFormName))
                {
                    // In the same example, only "Settings" gets a new button, because the key
                    // lookup also ignores case.
                    launcherSpec.Add(new FormButtonControl() { Name = uiFormName });
                    changes++;
                }
            }
            // The callback runs on every call, even when no button was added or removed.
            launcherReloader.Invoke(fileStorage);
        }

        //helper methodes:

        private void FindButtonsInGroup(Dictionary<string, FormButtonControl> formButtonsInLauncher, UiElement spec)
        {
            var formButtonControl = spec as FormButtonControl;
            // A button is a leaf, so the search stops there; a second button with the same name,
            // ignoring case, makes Add throw.
            if (formButtonControl != null) { formButtonsInLauncher.Add(formButtonControl.Name, formButtonControl); return; }
            var groupElement = spec as UiElementContainer;
            if (groupElement != null) foreach (var childElement in groupElement.Items) { FindButtonsInGroup(formButtonsInLauncher, childElement); }
        }

        private IDictionary<string, FormButtonControl> GetFormButtonsInLauncher()
        {
            // This comparer is what makes the ContainsKey check in Reload ignore case.
            Dictionary<string, FormButtonControl> formButtonsInLauncher = new Dictionary<string, FormButtonControl> (StringComparer.OrdinalIgnoreCase);
            foreach (var spec in launcherSpec.Items)
            {
                FindButtonsInGroup(formButtonsInLauncher, spec);
            }
            return formButtonsInLauncher;
        }
    }
}
