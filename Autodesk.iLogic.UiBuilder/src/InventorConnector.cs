using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// What forms, the launcher and the form designer ask of the host: the values of a document's
	/// parameters and iProperties, its lists of parameters, properties and rules, running rules, and
	/// showing and closing forms. The add-in implements it for a document and for no document.
	/// </summary>
	public interface InventorConnector
	{
		// Parameters

		bool ParameterExists(string paramName);

		ValueWithOverride<string> GetParameterValue(string paramName);

		ValueWithOverride<double> GetParameterDoubleValue(string paramName);

		ICollection<string> GetMultiValueList(string paramName);

		object FindValueInList(string paramName, ICollection list, bool isOverridden);

		bool ParameterExpressionIsValid(string paramName, string paramValue);

		void SetParameterValue(string paramName, string paramValue);

		void SetValues(IEnumerable<KeyValuePair<string, string>> parameters,
			IEnumerable<KeyValuePair<iPropertyIdentifier, object>> iProperties);

		IList<Parameter> GetParameters(ParameterGroupEnum group);

		// iProperties

		IList<iProperty> GetProperties(iPropertySetEnum set);

		bool PropertyExists(string setName, string propertyName);

		iPropertyIdentifier GetInternalPropertyName(string setName, string propertyName);

		ValueWithOverride<object> GetPropertyValue(string setName, string propertyName);

		void SetPropertyValue(iPropertyIdentifier id, object value);

		DateTime UndefinedDateValue { get; }

		// Rules

		IList<iLogicRule> Rules { get; }

		IList<iLogicExternalRule> ExternalRules { get; }

		int RunRule(string ruleName);

		int RunExternalRule(string relativePath);

		// Forms

		void ShowForm(string formName, bool isGlobal);

		void CloseAllForms();
	}
}
