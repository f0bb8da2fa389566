using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.LorsaLio.Uia
{
    /// <summary>
    /// Implemented in a *UiaSupport.dll beside this library: tells UiaAccessibleFactory which
    /// accessible type wraps each role, and which control class names stand for which role.
    /// </summary>
    public interface IUiaAccessibleProvider
    {
        IEnumerable<(AccessibleRole, Type)> GetRoleToTypeMap();

        IEnumerable<(string, AccessibleRole)> GetTypeToRoleMap();
    }
}
