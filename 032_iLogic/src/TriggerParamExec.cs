/*
 * Makes sure the document has a unitless user parameter named iTrigger0 and, when asked, changes
 * its value so that rules triggered by it run. The change and the run happen inside an activated
 * user-input command, with a TriggeredRuleEval set as iLogicCentral's current evaluator. The value
 * change itself happens inside a ModelStatesGlobalScope.
 */
using System;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.RuleStorage;
using Autodesk.iLogic.Runtime;
using Inventor;
using Parameter = Inventor.Parameter;

namespace iLogic;

public static class TriggerParamExec
{
	public static void AddOrIncrementTrigger(Document doc, bool doIncrement)
	{
		if ((object)doc != null)
		{
			TriggerWithParameter(doc, "iTrigger0", doIncrement);
		}
	}

	private static void TriggerWithParameter(Document doc, string triggerName, bool doIncrement)
	{
		StandardAddInServer instance = StandardAddInServer.Instance;
		Parameters val = CadDocUtil.DocGetParams(doc);
		if (val == null)
		{
			// Without a parameter collection, nothing is created or run.
			return;
		}
		Parameter p = null;
		try
		{
			// A missing name throws ArgumentException, which is caught so the parameter is created
			// below with value 0.
			p = val[triggerName];
		}
		catch (ArgumentException)
		{
		}
		if (p == null)
		{
			p = (Parameter)(object)val.UserParameters.AddByValue(triggerName, 0.0, "ul");
		}
		// With doIncrement false, the call only ensures the parameter exists.
		if (p != null && doIncrement)
		{
			instance.MyUserInputEvts.ActivateCommand();
			TriggeredRuleEval triggeredRuleEval = new TriggeredRuleEval(doc);
			iLogicCentral.Instance.CurrentRuleAndTriggered = triggeredRuleEval;
			try
			{
				using (new ModelStatesGlobalScope(doc))
				{
					switch (ParamUtil.GetDataType(p))
					{
					case ParameterDataType.VtText:
					{
						string text = p.Value.ToString();
						// Text flips between "1" and "0", and any text other than "1" becomes "1".
						if (text == "1")
						{
							p.Value = "0";
						}
						else
						{
							p.Value = "1";
						}
						break;
					}
					case ParameterDataType.VtBool:
						p.Value = !(bool)p.Value;
						break;
					default:
					{
						CadParamWithName param = CadParamWithNameFactory.CreateCadParamWithName(p, string.Empty);
						double num = param.GetValueForRule(doc).DoubleValue;
						num += 1.0;
						// Keeps the value bounded: 9999 becomes 10000 and is kept, while 10000
						// becomes 10001 and is reset to 0.
						if (num > 10000.0)
						{
							num = 0.0;
						}
						param.ChangeParamIf(new DoubleParamValue(num), doc);
						break;
					}
					}
				}
				// Runs after the model-states scope has closed.
				triggeredRuleEval.RunAllTriggered();
			}
			finally
			{
				// Runs even when the change or a triggered rule throws, so the current evaluator
				// is always cleared and the command activated above is always ended.
				triggeredRuleEval.Dispose();
				iLogicCentral.Instance.CurrentRuleAndTriggered = null;
				instance.MyUserInputEvts.TerminateCommand();
			}
		}
	}
}
