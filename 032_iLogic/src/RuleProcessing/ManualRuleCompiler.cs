using Inventor;
using Autodesk.iLogic.Core;


namespace iLogic.RuleProcessing
{
	internal class ManualRuleCompiler
	{
		Document    _doc;

		internal ManualRuleCompiler(Document doc)
		{
			_doc = doc;
		}

		/// <summary>
		/// Any compile errors that occurred during the previous call to CompileRule.
		/// This is ignored if CompileRule returned success.
		/// </summary>
		internal RuleEvalErrorList  CompileErrors{ get; private set; }

		/// <summary>
		/// Compiles the rule.
		/// </summary>
		/// <param name="rule">
		/// The rule to compile.</param>
		/// <returns>
		/// 0 if compile succeeds.  Check CompileErrors when an error code is returned.</returns>
		internal int CompileRule(ILmiRule rule)
		{
			RuleEvalErrorList compileErrors = new RuleEvalErrorList();
			// Replaced before compiling, so CompileErrors belongs to this call even if the compile
			// throws.
			this.CompileErrors = compileErrors;

			RuleEvalContainer   container = new RuleEvalContainer(rule, _doc, compileErrors);


			// The rule is marked as run manually only for the compile. The finally block clears it
			// even when CompileRule throws.
			iLogic.Security.ApprovalDialogController.RuleRunManually = container.Rule;
			RuleEvalStatus status;
			try
            {
				status = container.CompileRule();
			}
			finally
            {
				iLogic.Security.ApprovalDialogController.RuleRunManually = null;
			}

			// On failure, the rule's runtime data and compiled code assembly are cleared, and the
			// nonzero status is returned.
			if (status.status != 0)
			{
				iLogicCentral centralObject = iLogicCentral.Instance;
				RuleEditAndRun.RuleClearRuntimeData(container.Rule, centralObject, true);

				// clear code assemblies so that we don't have partial line complaints endlessly in events
				RuleEditAndRun.ClearCodeAssembly(container.Rule, centralObject);

				return status.status;
			}

			return 0;
		}

		internal static SimplifiedCompileStatus CompileRuleOnDocument(Document doc, ILmiRule rule)
		{
			ManualRuleCompiler compiler = new ManualRuleCompiler(doc);

			// CompileErrors is read after CompileRule, so it holds this compile's list.
			return new SimplifiedCompileStatus(compiler.CompileRule(rule), compiler.CompileErrors);
		}
	}
}
