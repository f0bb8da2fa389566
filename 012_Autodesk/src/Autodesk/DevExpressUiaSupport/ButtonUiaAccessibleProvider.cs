using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.LorsaLio;
using Autodesk.LorsaLio.Uia;

namespace Autodesk.DevExpressUiaSupport;

/// <summary>
/// Maps the push button role to 061's button accessible (its invoke pattern clicks the button): the
/// role that the toolbars' invoke items are created under.
/// </summary>
internal class ButtonUiaAccessibleProvider : IUiaAccessibleProvider
{
	public IEnumerable<(AccessibleRole, Type)> GetRoleToTypeMap()
	{
		yield return (AccessibleRole.PushButton, typeof(ButtonAccessible));
	}

	public IEnumerable<(string, AccessibleRole)> GetTypeToRoleMap()
	{
		yield break;
	}
}
