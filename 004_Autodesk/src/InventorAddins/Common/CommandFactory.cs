using Autodesk.iLogic.Common.Utility;
using Inventor;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Resources;
using System.Runtime.Versioning;

namespace Autodesk.InventorAddins.Common;

/// <summary>
/// A command factory is typical for each Inventor command which is bound to Inventor.
/// It provides the information of this command towards Inventor and generates a command instance
/// which is used to execute the command when the user have requested it.
/// </summary>
[CLSCompliant(false)]
public abstract class CommandFactory
{
	/// <summary>
	/// Resource keys are InternalName plus a suffix, e.g. for internal name X the tooltip key is
	/// "X_Tooltip".
	/// </summary>
	private const string InventorInternalNamePrefix = "iLogic.";
	private const string DisplayNameResSuffix = "_DisplayName";
	private const string DescriptionResSuffix = "_Description";
	private const string TooltipResSuffix = "_Tooltip";
	private const string KeytipResSuffix = "_Keytip";
	private const string DefaultHelpTopic = "/iLogic_Overview.htm";

	/// <summary>
	/// All created command factories by their internal name.
	/// </summary>
	private static Dictionary<string, CommandFactory> CommandFactories = new Dictionary<string, CommandFactory>();

	/// <summary>
	/// Creates an Inventor Command factory.
	/// </summary>
	/// <param name="commandType">Type of actual command which've to be executed.</param>
	protected CommandFactory(Type commandType)
	{
		// CommandType must be set first: InternalName reads the attribute from it during
		// registration.
		this.CommandType = commandType;
		// The command type must carry AddinCommandAttribute, otherwise InternalName throws; a
		// second factory with the same internal name replaces the first.
		CommandFactory.CommandFactories[this.InternalName] = this;
	}

	/// <summary>
	/// Creates an Inventor Command instance.
	/// </summary>
	/// <returns>Newly created command instance.</returns>
	public Command CreateCommand()
	{
		// CommandType needs a public parameterless constructor; Factory is set only after
		// construction, so command constructors can't use it.
		Command command = (Command)Activator.CreateInstance(this.CommandType);
		command.Factory = this;

		return command;
	}

	/// <summary>
	/// Gets an instance of a command factory.
	/// </summary>
	/// <param name="internalName">Internal name of the command factory.</param>
	/// <returns>Instance of the command factory or null when not found.</returns>
	public static CommandFactory GetCommandFactory(string internalName)
	{
		CommandFactory factory;
		// Unknown names return null; a null name throws from TryGetValue.
		if (CommandFactory.CommandFactories.TryGetValue(internalName, out factory))
		{
			return factory;
		}

		return null;
	}

	/// <summary>
	/// Creates an Inventor Command instance.
	/// </summary>
	/// <returns>Newly created command instance or null when not possible to be created.</returns>
	public static Command CreateCommand(string internalName)
	{
		CommandFactory factory = GetCommandFactory(internalName);
		if (factory == null)
		{
			return null;
		}

		return factory.CreateCommand();
	}

	/// <summary>
	/// Returns the actual command type.
	/// </summary>
	private Type CommandType { get; set; }
	/// <summary>
	/// Holds the Resource Manager for Command Texts which is used by Factory and its created Command instances.
	/// </summary>
	public ResourceManager CommandResourceManager { get; set; }
	/// <summary>
	/// Holds the Resource Manager for Commands Icons which is used by Factory and its created Command instances.
	/// </summary>
	public ResourceManager IconResourceManager { get; set; }

	#region General Informations

	/// <summary>
	/// The command's internal name as used in Inventor.
	/// </summary>
	public string InternalName
	{
		get
		{
			return this.AddinCommandAttribute.InternalName;
		}
	}

	public string InventorInternalName
	{
		get
		{
			// Same form as Command.CommandId.
			return CommandFactory.InventorInternalNamePrefix + this.InternalName;
		}
	}

	private string GetString(string suffix)
	{
		// CommandResourceManager must be set before any text property is read.
		return this.CommandResourceManager.GetString(this.InternalName + suffix);
	}

	/// <summary>
	/// The command's displayable name.
	/// </summary>
	public string DisplayName
	{
		get
		{
			return this.GetString(CommandFactory.DisplayNameResSuffix);
		}
	}

	/// <summary>
	/// The command's description of what it does.
	/// </summary>
	public string Description
	{
		get
		{
			// Description and tooltip fall back to the display name; KeyTip has no fallback.
			return this.GetString(CommandFactory.DescriptionResSuffix)??this.DisplayName;
		}
	}

	/// <summary>
	/// The command's tooltip text.
	/// </summary>
	public string TooltipText
	{
		get
		{
			return this.GetString(CommandFactory.TooltipResSuffix) ?? this.DisplayName;
		}
	}

	/// <summary>
	/// Sets a key tip that should be shown as hot key in the user interface.
	/// </summary>
	public String KeyTip
	{
		get
		{
			return this.GetString(CommandFactory.KeytipResSuffix);
		}
	}

	/// <summary>
	/// The command's icon.
	/// </summary>
	public Icon Icon
	{
		get
		{
			String iconName = this.AddinCommandAttribute.IconRes;
			if (!String.IsNullOrEmpty(iconName))
			{
				// Null when the resource is missing or isn't an Icon; IconResourceManager must be
				// set once IconRes is given.
				return this.IconResourceManager.GetObject(iconName) as Icon;
			}
			return null;
		}
	}

	/// <summary>
	/// The command's standard (16x16) icon.
	/// </summary>
	public Icon Icon16
	{
		get
		{
			String iconName = this.AddinCommandAttribute.IconRes;
			if (!String.IsNullOrEmpty(iconName))
			{
				return this.IconResourceManager.GetObject(iconName  + "_16") as Icon;
			}
			return null;
		}
	}

	/// <summary>
	/// The command's large (32x32) icon.
	/// </summary>
	public Icon Icon32
	{
		get
		{
			String iconName = this.AddinCommandAttribute.IconRes;
			if (!String.IsNullOrEmpty(iconName))
			{
				return this.IconResourceManager.GetObject(iconName + "_32") as Icon;
			}
			return null;
		}
	}

	/// <summary>
	/// The command's help context id.
	/// </summary>
	internal string HelpId
	{
		get
		{
			// Commands without a HelpId open the general overview topic.
			var helpId = this.AddinCommandAttribute.HelpId;
			if (!string.IsNullOrEmpty(helpId))
			{
				return helpId;
			}
			return CommandFactory.DefaultHelpTopic;
		}
	}

	/// <summary>
	/// Returns the Inventor command type for the command.
	/// </summary>
	public CommandTypesEnum InventorCommandType
	{
		get
		{
			return this.AddinCommandAttribute.CommandType;
		}
	}

	/// <summary>
	/// If this command should be available in Run-Time mode only.
	/// </summary>
	public bool RuntimeOnly
	{
		get
		{
			return this.AddinCommandAttribute.RuntimeOnly;
		}
	}

	/// <summary>
	/// Returns the AddinCommandAttribute which is assigned to the command type.
	/// </summary>
	private AddinCommandAttribute AddinCommandAttribute
	{
		get
		{
			// The attribute is looked up again on every access, including inherited ones.
			object[] objAttr = this.CommandType.GetCustomAttributes(typeof(AddinCommandAttribute), true);
			if (objAttr.Length == 0)
			{
				return null;
			}

			AddinCommandAttribute result = (AddinCommandAttribute)objAttr[0];
			return result;
		}
	}
	#endregion

	#region Handle Command State(s)

	/// <summary>
	/// Override this to indicate when the command should be available. When this method
	/// returns false the command is totally hidden from the user.
	/// </summary>
	public virtual bool CommandIsAvailable
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Override this to indicate when the command should be enabled. When the command is not 
	/// enabled it will be shown as grayed out.
	/// </summary>
	public virtual bool CommandIsEnabled
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// The last known enabled state of the command.
	/// </summary>
	private bool m_enabled = true;

	/// <summary>
	/// Leads to determine command updating. This method activates
	/// the command update method of an inherited command implementation.
	/// </summary>
	public void UpdateCommandState()
	{
		var newEnabled = this.CommandIsEnabled;

		// Notifies on every change and on every call while disabled; true→true is the only silent
		// case.
		if (m_enabled != newEnabled ||
			!newEnabled/* Always notify if disabled */)
		{
			m_enabled = newEnabled;
			OnCommandEnabledChanged();
		}
	}
	#endregion

	#region Events

	/// <summary>
	/// Event that is fired when the command state changes. This will trigger
	/// the host application to update the displayed elements so if your
	/// command state changes you need to fire this event for the changes
	/// to take effect.
	/// </summary>
	public event EventHandler<CommandEnabledEventArgs> CommandEnabledChanged;

	/// <summary>
	/// Typically called when the state of the command changes due to
	/// some outside event (such as a selection change). This event
	/// triggers the host application to update any state it needs to
	/// based on the changes. You should call this method anytime the 
	/// state of your command changes.
	/// </summary>
	protected void OnCommandEnabledChanged()
	{
		// Carries the stored state, so OnCommandEnabledChanged alone re-announces the last known
		// value.
		this.CommandEnabledChanged?.Invoke(this, new CommandEnabledEventArgs(m_enabled));

	}
	#endregion
}
