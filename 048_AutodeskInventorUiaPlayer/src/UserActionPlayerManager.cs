/*
 * Keeps one IUserActionPlayer per AutomationObjectSource, filled once when the singleton is built.
 * The constructor scans the executing assembly for concrete classes marked with UISourceAttribute,
 * creates each through its parameterless constructor and registers it under every source its
 * attributes name. Callers then fetch players with GetPlayer, while RegisterPlayer and
 * UnregisterPlayer can replace or drop entries afterwards.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Windows;

using Autodesk.Inventor.UiaModel;
using Autodesk.Inventor.UiaIDE;

namespace Autodesk.Inventor.UiaPlayer
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	class UISourceAttribute : Attribute
	{
		public UISourceAttribute(AutomationObjectSource source)
		{
			Source = source;
		}

		public AutomationObjectSource Source
		{
			get;
			private set;
		}
	}

	/// <summary>
	/// Singleton map from source to player, filled by reflection the first time Instance is used.
	/// </summary>
	class UserActionPlayerManager
	{
		private Dictionary<AutomationObjectSource, IUserActionPlayer> _Players = new Dictionary<AutomationObjectSource, IUserActionPlayer>();
		private static UserActionPlayerManager _instance = new UserActionPlayerManager();

		private UserActionPlayerManager()
		{
			_RegisterDefaultPlayers();
		}

		public static UserActionPlayerManager Instance
		{
			get
			{
				return _instance;
			}
		}

		public void RegisterPlayer(AutomationObjectSource uiSource, IUserActionPlayer player)
		{
			// Assigning through the indexer overwrites any existing entry, so when two classes
			// claim the same source, whichever is registered last wins.
			_Players[uiSource] = player;
		}

		public void UnregisterPlayer(AutomationObjectSource uiSource)
		{
			_Players.Remove(uiSource);
		}


		public IUserActionPlayer GetPlayer(AutomationObjectSource uiSource)
		{
			IUserActionPlayer player = null;
			// On a miss TryGetValue leaves player null, so an unknown source yields null rather
			// than an exception.
			_Players.TryGetValue(uiSource, out player);
			return player;
		}

		private void _RegisterDefaultPlayers()
		{
			_CollectDefaultPlayers();
		}

		private void _CollectDefaultPlayers()
		{
			// search the executing assembly for user action players that are marked with the custom attribute
			Assembly assembly = Assembly.GetExecutingAssembly();
			Type[] types = assembly.GetTypes();
			foreach (Type t in types)
			{
				if (t.IsClass && !t.IsAbstract)
				{
					object[] attributes = t.GetCustomAttributes(typeof(UISourceAttribute), true);
					if (attributes != null && attributes.Length != 0)
					{
						try
						{
							_CreateInstance(t, attributes);
						}
						catch (Exception ex)
						{
							// Any exception while creating one class is shown and that class is
							// skipped, so the scan still registers the remaining types.
							MessageBox.Show(ex.Message + "\n" + t.ToString());
						}
					}
				}
			}
		}

		private void _CreateInstance(Type classType, object[] attributes)
		{
			// create an instance of the user action player
			ConstructorInfo ctor = classType.GetConstructor(Type.EmptyTypes);
			IUserActionPlayer player = ctor.Invoke(new object[] { }) as IUserActionPlayer;

			if (player == null)
			{
				MessageBox.Show(classType.ToString() + " doesn't implement the IUserActionPlayer interface!!!");
				return;
			}

			// A single instance is shared by every source listed, since AllowMultiple lets one
			// class carry several attributes.
			foreach (object attribute in attributes)
			{
				UISourceAttribute uiSourceAttribute = attribute as UISourceAttribute;
				if (uiSourceAttribute != null)
				{
					RegisterPlayer(uiSourceAttribute.Source, player);
				}
			}
		}

	} // class UserActionPlayerManager
}
