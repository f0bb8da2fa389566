/*
 * Keeps the stored forms in step with the form buttons on the launcher page and does nothing for
 * any other form. Names are compared case-insensitively: with buttons A and b and stored forms a
 * and C, form C is deleted and a new empty form b is saved.
 */
using Autodesk.iLogic.UiBuilderCore.Data;
using Autodesk.iLogic.UiBuilderCore.Storage;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.iLogic.UiBuilderCore.Utilities
{
	public class FormExistenceSynchronizer
	{
		public static void Synchronize(UiStorage storage, FormSpecification formSpec)
		{
			if (!formSpec.IsLauncherPage)
				return;

			HashSet<string> buttonNames = new HashSet<string>(StringComparer.Create(CultureInfo.InvariantCulture, true));
			formSpec.GetFormButtonNames(null, buttonNames);
			ICollection<string> formNames = storage.FormNames;

			foreach (string oldFormName in formNames.Except(buttonNames, buttonNames.Comparer))
				storage.DeleteFormSpecification(oldFormName);

			foreach (string newFormName in buttonNames.Except(formNames, buttonNames.Comparer))
			{
				FormSpecification newFormSpec = new FormSpecification(newFormName);
				storage.SaveFormSpecification(newFormSpec);
			}
		}
	}
}
