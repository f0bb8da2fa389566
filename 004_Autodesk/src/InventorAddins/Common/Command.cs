using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Autodesk.iLogic.Common;
using Autodesk.iLogic.Common.Utility;
using Inventor;

namespace Autodesk.InventorAddins.Common;

/// <summary>
/// One instance of such a command class is instantiated every time the user executes the command.
/// </summary>
[CLSCompliant(false)]
public abstract class Command
{
	#region Static members

	/// <summary>
	/// Holds the currently active command
	/// </summary>
	private static Command ActiveCommand;
	#endregion

	#region Constructors
	/// <summary>
	/// Every command holds a pointer of the Inventor application object after it's been created.
	/// </summary>
	/// <param name="application">Inventor application object.</param>
	protected Command(Inventor.Application application)
	{
		m_thisApplication = application;
	}
	#endregion

	#region CommandInformations

	/// <summary>
	/// Reference to the used factory
	/// </summary>
	internal CommandFactory Factory { get; set; }

	/// <summary>
	/// When an exception occurs during Execute() it is stored here.
	/// Used to provide information to interested callers besides
	/// not throwing the exception further up.
	/// </summary>
	protected Exception CommandExecutionException { get; set; }

	/// <summary>
	/// Returns internal identification of the command id.
	/// </summary>
	public string CommandId
	{
		get
		{
			// Matches CommandFactory.InventorInternalName.
			return "iLogic." + this.Factory.InternalName;
		}
	}

	/// <summary>
	/// Returns displayable text of the command.
	/// </summary>
	public string CommandDisplayName
	{
		get
		{
			return this.Factory.DisplayName;
		}
	}

	/// <summary>
	/// Returns True if a command is currently active
	/// </summary>
	public static bool IsCommandActive
	{
		get
		{
			return ActiveCommand != null;
		}
	}

	/// <summary>
	/// Return the active command.
	/// If null, it might mean that no command is currently active.
	/// </summary>
	public static Command TheActiveCommand
	{
		get
		{
			return ActiveCommand;
		}
	}

	/// <summary>
	/// Provides access to the button definition that was active when the command was executed
	/// </summary>
	protected ButtonDefinition ActiveButtonDefinition { get; set; }
	
	#endregion

	#region IAddinCommand members

	/// <summary>
	/// Execute this command. In this sample a button click leads to an execution of the command.
	/// This method is usually invoked by Inventor when the user commands to execute the command. 
	/// </summary>
	public void Execute()
	{
		// Runs with no button definition, so ActiveButtonDefinition stays null.
		Execute(null);
	}

	/// <summary>
	/// Execute this command for specified button. In this sample a button click leads to an execution of the command.
	/// This method is usually invoked by Inventor when the user commands to execute the command. 
	/// </summary>
	public void Execute(ButtonDefinition buttonDefinition)
	{
		// An unavailable command returns without changing ActiveCommand.
		if (!Factory.CommandIsAvailable)
		{
			return;
		}
		// Only one active command is tracked; a nested Execute replaces it and clears it to null
		// when it finishes.
		ActiveCommand = this;
		try
		{
			ActiveButtonDefinition = buttonDefinition;
			OnExecuteCommand();
		}
		catch (CommandAbortedException abortException)
		{
			// Aborts show a message, cancels are silent, and all other exceptions end here too, so
			// Execute doesn't throw from OnExecuteCommand.
			MessageBox.Show("Command aborted: " + abortException.Message, Factory.DisplayName,
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		catch (CommandCanceledException)
		{
		}
		catch (System.Exception ex)
		{
			CommandExecutionException = ex;
		}
		finally
		{
			// Runs after every outcome, so IsCommandActive is false afterwards and
			// CommandExecutionException is readable only during execution.
			ActiveCommand = null;
			ActiveButtonDefinition = null;
			if (CommandExecutionException != null)
			{
				CommandExecutionException = null;
			}
		}
	}

	/// <summary>
	/// Leads to terminate a command if it's active.
	/// </summary>
	public void Terminate()
	{
		// Calls the override even when this command isn't active.
		OnTerminateCommand();
	}

	/// <summary>
	/// Returns Inventor application of this addin.
	/// </summary>
	protected Inventor.Application ThisApplication
	{
		get
		{
			return m_thisApplication;
		}
	}

	/// <summary>
	/// Causes the command-related help documentation to be opened
	/// in a help browser window. 
	/// </summary>
	/// <summary>
	/// The command has a help topic of its own (true unless its constructor says otherwise).
	/// </summary>
	protected bool HasHelp { get; set; } = true;

	public void ShowHelp()
	{
		ShowHelp(null);
	}

	/// <summary>
	/// Causes the command-related help documentation to be opened
	/// in a help browser window. 
	/// </summary>
	/// <param name="parent">Parent wnidow of the help dialog.</param>
	public void ShowHelp(Control parent)
	{
		if (!HasHelp)
		{
			return;
		}
		// Factory must be set, as CreateCommand does.
		HelpUtility.ShowHelpTopic(this.ThisApplication.HelpManager,
			iLogicDirectories.HelpPath, Factory.HelpId, parent);
	}
	#endregion

	#region Protected Methods

	/// <summary>
	/// Do not override this method if your command have only
	/// one execute phase.
	/// 
	/// Implement this method if your command maybe long-lasting so that
	/// maybe a Terminate method is thrown before your command is done
	/// (e.g. loading a lot of data)
	///
	/// This method will be called from Execute Method to implement
	/// the actual functionality of this command.
	/// </summary>
	protected abstract void OnExecuteCommand();

	/// <summary>
	/// Provides ability to request a command to terminate itself before it finishes.
	/// </summary>
	protected abstract void OnTerminateCommand();
	#endregion

	#region Variables

	private readonly Inventor.Application m_thisApplication;

	#endregion
}
