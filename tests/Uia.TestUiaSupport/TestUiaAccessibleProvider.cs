using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.LorsaLio;
using Autodesk.LorsaLio.Uia;

namespace Uia.TestUiaSupport
{
    public class TestUiaAccessibleProvider : IUiaAccessibleProvider
    {
        public IEnumerable<(AccessibleRole, Type)> GetRoleToTypeMap()
        {
            yield return (AccessibleRole.PushButton, typeof(TestButtonAccessible));
        }

        public IEnumerable<(string, AccessibleRole)> GetTypeToRoleMap()
        {
            yield return ("Label", AccessibleRole.PushButton);
        }
    }

    public class TestButtonAccessible : UiaAccessibleObjectBase
    {
        public TestButtonAccessible(Control owner, UiaAccessibleObjectBase parent)
            : base(owner, parent)
        {
        }
    }
}
